/*
 * Runs a held-trigger flame weapon that sprays configured bullets toward the aim point while a
 * shared fuel volume lasts, and refills that volume after release. OnStartFire turns the spout and
 * audio on. Update then fires at the weapon rate while the trigger is held and fuel remains, and
 * OnFire spawns scattered bullets. OnStopFire stamps the restore clock, and Update uses that clock
 * to add back one unit of volume per refill step.
 */
using UnityEngine;

[AddComponentMenu("Weapon/Flame Thrower")]
public class FlameThrower : Weapon
{
	public GameObject flameSpout;

	public float flashTime = 0.45f;

	public LayerMask hitLayers;

	private Transform d_flameTF;

	public GameObject bulletPrefab;

	public Transform spawnPoint;

	/// <summary>
	/// Starts at -1 so the first shot is not held back by the rate check.
	/// </summary>
	private float d_lastFireTimeDouble = -1f;

	/// <summary>
	/// Time of the last refill step, measured from the moment firing stopped.
	/// </summary>
	private float d_restoreTime;

	public bool flashStopInstantly;

	public bool audioStopInstantly;

	protected override void Start()
	{
		base.Start();
		d_flameTF = flameSpout.transform;
		flameSpout.SetActive(false);
	}

	private void OnEnable()
	{
		InheritOnEnable(true);
		PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(1f);
		// OnEnable can run before Start on the first enable, so the reset happens only once
		// start-up has taken place.
		if (d_started)
		{
			d_fireSwitch = false;
			flameSpout.SetActive(false);
			if (_audio)
			{
				_audio.Stop();
			}
		}
	}

	private void OnDisable()
	{
		InheritOnEnable(false);
	}

	private void Update()
	{
		Vector3 pos;
		bool isMeet;
		bool flag = GSModuleScore.instance.HitDetermine(weaponData.GetBaseData().range, out pos, out isMeet);
		if (flag)
		{
			AimedFrontSight(isMeet);
		}
		if (flag && d_fireSwitch)
		{
			// Rate 10 allows one burst every 0.1 s, and only while VolumeLeft is above zero.
			if (GameDataMng.BattleInfo.VolumeLeft > 0f && Time.time > d_lastFireTimeDouble + 1f / weaponData.GetRate())
			{
				d_flameTF.rotation = Quaternion.FromToRotation(Vector3.forward, pos - d_flameTF.position);
				OnFire(pos);
				d_lastFireTimeDouble = Time.time;
			}
			UpdateWeaponBlend(weaponData.GetWeaponType());
		}
		if (!d_fireSwitch)
		{
			// With duration 5 and volume 10, one unit returns every 0.5 s. Advancing d_restoreTime
			// by one step rather than setting it to now keeps a steady rhythm.
			if (Time.time >= d_restoreTime + weaponData.GetBaseData().duration / weaponData.GetVolume() && GameDataMng.BattleInfo.VolumeLeft < (float)weaponData.GetVolume())
			{
				audioJam.Stop();
				GameDataMng.BattleInfo.VolumeLeft++;
				d_restoreTime += weaponData.GetBaseData().duration / weaponData.GetVolume();
			}
		}
		else if (GameDataMng.BattleInfo.VolumeLeft <= 0f)
		{
			flameSpout.SetActive(false);
		}
	}

	public override void OnFire(Vector3 target)
	{
		for (int i = 0; i < weaponData.GetBaseData().bulletPerShell; i++)
		{
			Quaternion quaternion = Quaternion.FromToRotation(Vector3.forward, target - spawnPoint.position);
			float coneAngle = weaponData.GetBaseData().coneAngle;
			// Each bullet gets its own random pitch and yaw, each within ±coneAngle; coneAngle 5
			// spreads them up to 5° either way.
			Quaternion quaternion2 = Quaternion.Euler(Random.Range(0f - coneAngle, coneAngle), Random.Range(0f - coneAngle, coneAngle), 0f);
			quaternion *= quaternion2;
			GameObject gameObject = Spawner.Spawn(bulletPrefab, spawnPoint.position, quaternion);
			SpawnerPhysicalBullet component = gameObject.GetComponent<SpawnerPhysicalBullet>();
			component.Config(weaponData);
		}
		if (_audio && !audioStopInstantly)
		{
			_audio.Play();
		}
		if (fireAnimate != null)
		{
			fireAnimate();
		}
	}

	public override void OnStartFire()
	{
		// A start request is ignored while the game is paused.
		if (!(Time.timeScale == 0f))
		{
			d_fireSwitch = true;
			flameSpout.SetActive(true);
			if (_audio && !_audio.isPlaying)
			{
				_audio.Play();
			}
			PlayerShoot.instance.SetSpecialWeapon(true);
		}
	}

	public override void OnStopFire()
	{
		d_fireSwitch = false;
		// The refill clock starts at release, so the first unit comes back one step later.
		d_restoreTime = Time.time;
		flameSpout.SetActive(false);
		if (_audio)
		{
			_audio.Stop();
		}
		PlayerShoot.instance.SetSpecialWeapon(false);
	}
}
