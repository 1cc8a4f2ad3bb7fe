/*
 * A hitscan gun. While d_fireSwitch is set and HitDetermine reports a target within range, Update
 * fires at most once per 1/rate seconds. Each shot spawns bulletPerShell visual bullets spread
 * within coneAngle. Each bullet's direction is raycast on hitLayers to damage the Health on the
 * hit object or its parent, and the bullet is told how far to travel. Muzzle flashes turn on with
 * each shot and turn off 0.15 seconds later, and the audio volume is scaled from its starting
 * value.
 */
using UnityEngine;

/// <summary>
/// 机枪 交通车辆
/// </summary>

[AddComponentMenu("Weapon/Vehicle Gun")]
public class VehicleGun : Weapon 
{
	public GameObject bulletPrefab; 			
	public Transform spawnPoint;// 子弹出生点，即枪口
	public Transform spawnPointOff;

	public GameObject muzzleFlashFront;

	public GameObject muzzleFlashFrontOff;

	public AudioSource weaponAudio;

	public LayerMask hitLayers;

	/// <summary>
	/// Holds the volume captured in Start, which is the base that SetAudioVolume scales.
	/// </summary>
	private float weaponVolume;		

	public bool audioStopInstantly;

	private float d_lastFireTime = -1;
	private float d_flashTime = 0.15f;		

	protected override void Start()
	{
		base.Start();

		d_started=true;
		if (muzzleFlashFront)
		{
			muzzleFlashFront.SetActive(false);
		}

		if (muzzleFlashFrontOff)
		{
			muzzleFlashFrontOff.SetActive(false);
		}

		if (weaponAudio)
		{
			weaponVolume=weaponAudio.volume;
		}
	}


	public override void SetAudioVolume( float volume)
	{
		if (weaponAudio)
		{
			// Example: a base of 0.8 with a volume of 1.5 clamps to 1 and gives 0.8, while a
			// volume of 0.5 gives 0.4.
			weaponAudio.volume=weaponVolume*Mathf.Clamp(volume, 0f, 1f);
		}
	}

	void OnEnable()
	{	
		InheritOnEnable(true);
		// d_started skips this reset on the first enable, which Unity runs before Start.
		if (d_started)
		{
			d_fireSwitch =false;
			if (muzzleFlashFront)
			{
				muzzleFlashFront.SetActive(false);
			}
			
			if (muzzleFlashFrontOff)
			{
				muzzleFlashFrontOff.SetActive(false);
			}
			
			if (weaponAudio)
			{
				weaponAudio.Stop();
			}
		}
	}

	void OnDisable()
	{
		InheritOnEnable(false);
	}
	
	void Update () 
	{
		// Hiding the flashes comes before the early returns, so they clear even when no target is
		// found.
		if (Time.time > d_lastFireTime + d_flashTime)
		{
			if (muzzleFlashFront)
			{
				muzzleFlashFront.SetActive(false);
			}
			
			if (muzzleFlashFrontOff)
			{
				muzzleFlashFrontOff.SetActive(false);
			}
		}
		
		if (GSModuleScore.instance == null)
		{
			return;
		}
		if (weaponData==null)
		{
			return;
		}
		
		Vector3 _hitPos;
		bool _hitObj;
		bool _shoot=GSModuleScore.instance.HitDetermine(weaponData.GetBaseData().range, out _hitPos, out _hitObj);
		if (_shoot==false)
		{
			return;
		}
		AimedFrontSight(_hitObj);
		
		if (d_fireSwitch == false)
		{
			return;
		}

		// Example: a rate of 10 allows one shot every 0.1 seconds.
		if (Time.time > d_lastFireTime + 1 / weaponData.GetRate())
		{
			OnFire(_hitPos);		
		}
	}
	
	public override void OnFire( Vector3 target)
	{
		BulletData data;
		// One BulletData is reused for every bullet in the shot and refilled before each Config
		// call.
		data = new BulletData();
		for (int i = 0; i < weaponData.GetBaseData().bulletPerShell; ++i)
		{
			Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, target - spawnPoint.position);

			Quaternion coneRandomRotation = Quaternion.Euler(Random.Range(-weaponData.GetBaseData().coneAngle, weaponData.GetBaseData().coneAngle),Random.Range(-weaponData.GetBaseData().coneAngle, weaponData.GetBaseData().coneAngle), 0);
			rotation *= coneRandomRotation;

			GameObject o=Spawner.Spawn(bulletPrefab, spawnPoint.position, rotation); 
			
			SpawnerVirtualBullet bullet = o.GetComponent<SpawnerVirtualBullet>();
			data.range=weaponData.GetBaseData().range;
			data.speed=weaponData.GetBaseData().speed;
			data.damage=weaponData.GetDamage();
			bullet.Config(data);
			
			RaycastHit hitInfo;
			Vector3 dir=rotation*Vector3.forward;
			// The raycast uses the same randomized direction as the visual bullet, so the damage
			// and the visual line agree.
			Physics.Raycast(spawnPoint.position, dir, out hitInfo, weaponData.GetBaseData().range, hitLayers.value);
			if (hitInfo.transform)
			{
				// Health is taken from the hit transform, or else from its parent when it has one.
				Health o_health = hitInfo.transform.GetComponent<Health>() ??
				                  (hitInfo.transform.parent ? hitInfo.transform.parent.GetComponent<Health>() : null);
				if (o_health)
				{
					o_health.OnDamage(weaponData.GetDamage(), -spawnPoint.forward, hitInfo.point);
				}
				
				bullet.dist=hitInfo.distance;
			}
			else
			{
				// With no hit, the bullet is given 1000 as its travel distance.
				bullet.dist=1000;				
			}
		}
		
		// The timestamp is set once per shot, after all bullets are spawned.
		d_lastFireTime = Time.time;
		
		if (muzzleFlashFront)
		{
			muzzleFlashFront.SetActive(true);
		}
		
		if (muzzleFlashFrontOff)
		{
			muzzleFlashFrontOff.SetActive(true);
		}

		if (weaponAudio)
		{
			weaponAudio.Play();
		}

		if(fireAnimate!=null)fireAnimate();
	}

	public override void OnStartFire()
	{
		if (Time.timeScale == 0)
		{
			return;
		}

		d_fireSwitch = true;
	}
	
	public override void OnStopFire()
	{
		d_fireSwitch = false;

		// Audio is cut on release only when audioStopInstantly is set; otherwise the clip plays to
		// its end.
		if (weaponAudio && audioStopInstantly)
		{
			weaponAudio.Stop();
		}
	}
}
