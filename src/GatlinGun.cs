/*
 * Runs a held-trigger heavy gun that sweeps a wide capsule toward the aim point at the weapon rate
 * and damages every health it crosses. Per-hit damage comes from the selected role's heavy-weapon
 * damage, scaled by the harm rate, not from the weapon's own damage. OnStartFire and OnStopFire
 * toggle the beam effect, the audio and the special-weapon state. Update fires only while aim
 * detection succeeds and the trigger is held.
 */
using UnityEngine;

[AddComponentMenu("Weapon/Gatlin Gun")]
public class GatlinGun : Weapon
{
	public GameObject effectBeam;

	public LayerMask hitLayers;

	private Transform d_laserTF;

	private float d_lastFireTime = -1f;

	private float extraWeaponDamage;

	protected override void Start()
	{
		base.Start();
		// Setting this here lets later OnEnable calls reset the beam; on the first enable Start
		// has not yet run.
		d_started = true;
		d_laserTF = effectBeam.transform;
		effectBeam.SetActive(false);
		int roleSelected = GameDataMng.UserInfo.RoleSelected;
		RoleInfo oneRoleInfo = UserInfoUtil.GetOneRoleInfo(roleSelected);
		// The role selected in the saved user info supplies the damage value used on each hit.
		extraWeaponDamage = oneRoleInfo.GetHeavyWeaponDamage();
	}

	private void OnEnable()
	{
		InheritOnEnable(true);
		PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(1f);
		if (d_started)
		{
			d_fireSwitch = false;
			effectBeam.SetActive(false);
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
			// Rate 20 gives one sweep every 0.05 s.
			if (Time.time > d_lastFireTime + 1f / weaponData.GetRate())
			{
				OnFire(pos);
				d_lastFireTime = Time.time;
			}
			UpdateWeaponBlend(weaponData.GetWeaponType());
		}
	}

	public override void OnFire(Vector3 target)
	{
		// The rotation turns the beam's forward onto the line to the target, so rotation * forward
		// points at the target.
		Quaternion rotation = Quaternion.FromToRotation(d_laserTF.forward, target - d_laserTF.position);
		Vector3 position = d_laserTF.position;
		Vector3 point = position + Vector3.up * 2f;
		Vector3 direction = rotation * d_laserTF.forward;
		// The capsule runs 2 units upward from the beam origin, has a radius of 2 and sweeps 100
		// units, so many colliders can be hit at once.
		RaycastHit[] array = Physics.CapsuleCastAll(position, point, 2f, direction, 100f, hitLayers.value);
		foreach (RaycastHit raycastHit in array)
		{
			if (raycastHit.transform)
			{
				Barrier barrier = raycastHit.transform.parent ? raycastHit.transform.parent.GetComponent<Barrier>() : null;
				float num = extraWeaponDamage;
				if (barrier == null)
				{
					barrier = raycastHit.transform.GetComponent<Barrier>();
				}
				num *= Utility.HarmRate();
				// A fresh WeaponData carries only the computed damage into OnDamage.
				WeaponData weaponData = new WeaponData();
				weaponData.damage = num;
				// Health is looked for on the hit transform first, then on its parent if there is
				// one.
				Health component = raycastHit.transform.GetComponent<Health>() ??
				                   (raycastHit.transform.parent ? raycastHit.transform.parent.GetComponent<Health>() : null);
				if (component)
				{
					component.OnDamage(weaponData, -d_laserTF.forward, raycastHit.point);
				}
			}
		}
	}

	public override void OnStartFire()
	{
		if (!(Time.timeScale == 0f))
		{
			d_fireSwitch = true;
			effectBeam.SetActive(true);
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
		effectBeam.SetActive(false);
		if (_audio)
		{
			_audio.Stop();
		}
		PlayerShoot.instance.SetSpecialWeapon(false);
	}
}
