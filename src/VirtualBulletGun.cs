/*
 * Drives a hitscan gun. While the fire switch set by OnStartFire is on, Update paces shots by the
 * weapon's rate, and each shot spawns visual bullets while a raycast applies the damage at once.
 * Releasing the trigger starts a timer that refills GameDataMng.BattleInfo.VolumeLeft one unit at
 * a time. Damage and range are worked out once in Start from weapon data plus decoration bonuses,
 * and each bullet re-derives its range from enhancement state and boss mode.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using Math = System.Math;

[AddComponentMenu("Weapon/Virtual Bullet Gun")]
public class VirtualBulletGun : Weapon
{
	public GameObject bulletPrefab;
	public Transform spawnPoint;
	public GameObject muzzleFlash;
	public LayerMask hitLayers;
	public bool audioStopInstantly = false;

	float damage;
	float attackRange;
	/// <summary>
	/// Sum of the range bonuses, added to the shown bullet range of normal shots only.
	/// </summary>
	float showRangeOffest;
	public GameObject enhancedBulletPrefab;
	/// <summary>
	/// attackRange as computed in Start, restored for normal shots outside boss mode.
	/// </summary>
	float recordOriginalRange;

	public bool flashStopInstantly = false;
	bool d_componentSwitch;
	float d_restoreTime;
	/// <summary>
	/// Time of the last shot, used to switch the muzzle flash off after flashTime seconds.
	/// </summary>
	float d_lastFireTime = -1f;
	float d_lastFireTimeDouble = -1f;
	public float flashTime = 0.45f;
	protected float kBossWeaponRange = 35f;
	float d_lastFireTimeComponent = -1f;
	BulletData bulletData = new BulletData();

	/// <summary>
	/// Spawn offset flipped on each bullet for PumpGun and ShitThrowGun objects, so consecutive
	/// bullets alternate position.
	/// </summary>
	Vector3 testVec = Vector3.zero;

	// Use this for initialization
	protected override void Start()
	{

		// SetDamageAndRangeFromDecoration runs after base.Start and needs weaponData already
		// assigned.
		muzzleFlash.SetActive(false);
		base.Start();
		SetDamageAndRangeFromDecoration();
	}

	void OnEnable()
	{
		InheritOnEnable(true);
		PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight (0f);
		// Only an enable after Start clears the firing state left over from when the weapon was
		// put away.
		if (d_started)
		{
			d_fireSwitch = false;
			muzzleFlash.SetActive(false);
			if (_audio)
			{
				_audio.Stop();
			}
			if (audioJam)
			{
				audioJam.Stop();
			}
		}
	}

	void OnDisable()
	{
		InheritOnEnable(false);
	}

	// Update is called once per frame
	void Update()
	{


		if (Math.Abs(Time.timeScale) <= 0) return;
		if (GSModuleScore.instance== null) return;
		if (weaponData==null)
		{
			return;
		}
		Vector3 target;
		bool aimed;
		// If HitDetermine fails, nothing is aimed, fired or refilled this frame.
		bool gotIt = GSModuleScore.instance.HitDetermine(weaponData.GetBaseData().range, out target, out aimed);
		if (!gotIt) return;

		AimedFrontSight (aimed);

		if (d_fireSwitch)
		{
			if (GameDataMng.BattleInfo.VolumeLeft <= 0)
			{
				if (!audioJam.isPlaying)
				{
					audioJam.Play();
				}
				_audio.Stop();
				muzzleFlash.SetActive(false);
			}
			else
			{
				if (!flashStopInstantly && Time.time > d_lastFireTime + flashTime)
				{
					muzzleFlash.SetActive(false);
				}

				// A component request is consumed this frame even while the component is still
				// cooling down, and in that case it is dropped; frequency 2 allows one component
				// shot per 0.5 s.
				if (d_componentSwitch && componentWeapon != null)
				{
					if (Time.time > d_lastFireTimeComponent + 1 / componentWeapon.weaponData.GetBaseData().frequency)
					{
						componentWeapon.OnFire(target);
						d_lastFireTimeComponent = Time.time;
					}
					
					d_componentSwitch = false;
				}

				// With a rate of 5 this fires at most once per 0.2 s, and never more than once per
				// frame.
				if (Time.time > d_lastFireTimeDouble + 1 / weaponData.GetRate())
				{
					// base. calls Weapon's version, which snaps the blend instead of easing it
					// through the override below.
					base.UpdateWeaponBlend(weaponData.GetWeaponType());
						
					OnFire(target);
					d_lastFireTimeDouble = Time.time;
				}
			}
		}
		else
		{
			// While the trigger is released, one unit returns every duration/volume seconds until
			// full; duration 2 and volume 10 give one unit per 0.2 s, at most one per frame.
			if (Time.time >= d_restoreTime + weaponData.GetBaseData().duration / weaponData.GetVolume()
				&& GameDataMng.BattleInfo.VolumeLeft < weaponData.GetVolume())
			{
				audioJam.Stop();
				GameDataMng.BattleInfo.VolumeLeft ++;
				d_restoreTime += weaponData.GetBaseData().duration / weaponData.GetVolume();
			}
		}
	}

	/// <summary>
	/// Moves the blend 1/rate of the remaining gap; with a rate of 4 each call covers a quarter of
	/// it.
	/// </summary>
	public override void UpdateWeaponBlend(float toValue)
	{
		weaponBlendById = UnityEngine.Mathf.Lerp(mPlayerAnimator.GetWeaponBlend(), toValue, 1 / weaponData.GetRate());
		mPlayerAnimator.SetWeaponBlend (weaponBlendById);
	}

	public override void OnFire(Vector3 target)
	{
		bool isMaxStrength = Arsenal.instance.isWeaponEnhanced;
		if (!isMaxStrength)
		{
			FireOneLine(target, Vector3.zero, Quaternion.identity);
		}
		else
		{
			FireMultipleLine(target);
		}
		d_lastFireTime = Time.time;

		// In this mode the flash stays on while the trigger is held, so toggling it restarts its
		// effect for each shot.
		if (flashStopInstantly)
		{
			muzzleFlash.SetActive(false);
			muzzleFlash.SetActive(true);
		}

		// Without audioStopInstantly a shot starts the sound if it is silent, and OnStopFire
		// leaves it running.
		if (_audio && !audioStopInstantly && !_audio.isPlaying)
		{
			_audio.Play();
		}

		if (fireAnimate != null)
		{
			fireAnimate();
		}
	}

	/// <summary>
	/// Spreads the lines with tmp running from -1 to 1, shifting each by tmp times firingLineSpan
	/// and turning it by tmp times firingLineAngle. Example: 3 lines give tmp -1, 0 and 1, so the
	/// first sits one span to the right and the last one span to the left. A single line gets tmp
	/// 0.
	/// </summary>
	void FireMultipleLine(Vector3 target)
	{
		float tmp = 0;
		float multiAmount = weaponData.GetBaseData().firingLineAmount;
		float multiAngle = weaponData.GetBaseData().firingLineAngle;
		float multiSpan = weaponData.GetBaseData().firingLineSpan;

		for (int i = 0; i < multiAmount; i++)
		{
			tmp = multiAmount <= 1 ? 0: (2 * i / (multiAmount - 1)) - 1;
			FireOneLine(target, tmp * Vector3.left * multiSpan, Quaternion.Euler(0, tmp * multiAngle, 0));
		}
	}
	/// <summary>
	/// Spawns bulletPerShell bullets for one line; each bullet's damage comes from its own raycast,
	/// and the spawned object only learns how far to travel.
	/// </summary>
	void FireOneLine( Vector3 target , Vector3 span , Quaternion angle ) {
		for (int i = 0; i < weaponData.GetBaseData().bulletPerShell; ++i)
		{
			// Identity, then a random pitch and yaw of up to coneAngle degrees each way, then the
			// line's turn.
			Quaternion shootDir = Quaternion.FromToRotation(Vector3.forward, Vector3.forward);
			float coneSize = weaponData.GetBaseData().coneAngle;
			Quaternion coneAngle = Quaternion.Euler(Random.Range(-coneSize, coneSize), Random.Range(-coneSize, coneSize), 0);
			shootDir *= coneAngle;
			shootDir *= angle;

			if (coneSize == 0)
			{
				shootDir = angle;
			}
			
			bool isMaxStrength = Arsenal.instance.isWeaponEnhanced;
            // A name containing MissileLauncher fires straight ahead with no spread or line turn
            // and marks kills as by skill.
            bool ifMissile = false;

			//引导飞弹（MissileLauncher）
			if (gameObject.name.Contains("MissileLauncher"))
			{
				ifMissile = true;
				shootDir = Quaternion.identity;
            	PlayerShoot.instance.GetPlayerAnimator ().SetUpperWeight (1);
             }


			if (gameObject.name.Contains("PumpGun"))
			{
				// The flip state persists between shots, so the offset alternates across the whole
				// firing sequence.
				if (testVec == Vector3.zero)
				{
					testVec = new Vector3(-0.5f, 0, 0);
				}
				else
				{
					testVec = Vector3.zero;
				}
			}

			if (gameObject.name.Contains("ShitThrowGun"))
			{
				if (testVec == Vector3.zero)
				{
					testVec = new Vector3(-0.65f, 0, 0);
				}
				else
				{
					testVec = Vector3.zero;
				}
			}
			GameObject bullet;
			
			if (Arsenal.instance.isWeaponEnhanced && enhancedBulletPrefab != null)
			{
				bullet = Spawner.Spawn(enhancedBulletPrefab,
					spawnPoint.position + span, shootDir);
			}
			else
			{
				bullet = Spawner.Spawn(bulletPrefab,
					spawnPoint.position + span + testVec, shootDir);
			}
			var bs = bullet.GetComponent<SpawnerVirtualBullet>();

			bulletData.speed = weaponData.GetBaseData().speed;
			// Example: damage 10 with an enhance rate of 0.5 gives 15.
			if (isMaxStrength)
			{
				float damageEnhanceRate = weaponData.GetEnhanceDamage();
				bulletData.damage = damage * (1 + damageEnhanceRate);
				bulletData.range = weaponData.GetEnhanceRange();
				if (MapManager.Share.MapWorldType == WorldType.BossMode)
				{
					attackRange = kBossWeaponRange;
				}
				else
				{
					attackRange = bulletData.range;
				}
			}
			else
			{
				bulletData.damage = damage;
				// In boss mode the shown range keeps the bonus, but the raycast reaches only the
				// fixed boss range.
				if (MapManager.Share.MapWorldType == WorldType.BossMode)
				{
					bulletData.range = kBossWeaponRange + showRangeOffest;
					attackRange = kBossWeaponRange;
				}
				else
				{
					bulletData.range = weaponData.GetBaseData().showDistance + showRangeOffest;
					attackRange = recordOriginalRange;
				}
			}
			
			bs.Config(bulletData);
			
			RaycastHit hitInfo;

			Vector3 directRet = shootDir * Vector3.forward;

			// The ray starts one unit back along world -Z from the spawn point, plus the line
			// offset.
			Physics.Raycast(spawnPoint.position + Vector3.back + span, 
			                directRet, out hitInfo, attackRange, hitLayers.value);

			if (hitInfo.transform)
			{

				// Health is looked up on the hit object and then on its parent; Barrier checks the
				// parent first.
				Health h = hitInfo.transform.GetComponent<Health>() ??
				           (hitInfo.transform.parent ? hitInfo.transform.parent.GetComponent<Health>() : null);
				if (h)
				{
                    if (ifMissile == true)
                    {
                        h.GetKilledType = BarrierKilledType.BySkill;
                    }
                    else
                    {
                        h.GetKilledType = BarrierKilledType.ByWeapon;
                    }

                    Barrier barrier = (hitInfo.transform.parent ? hitInfo.transform.parent.GetComponent<Barrier>() : null) ??
                                      hitInfo.transform.GetComponent<Barrier>(); 

                    if (barrier != null)
                    {
                        bulletData.damage *= Utility.HarmRate();
                    }

					h.OnDamage(bulletData.damage, -spawnPoint.forward , hitInfo.point + new Vector3(0, 0.3f, 0));
				}
				// The bullet travels to the hit point, or 1000 units when nothing was hit within
				// range.
				bs.dist = hitInfo.distance;
			}
			else
			{
				bs.dist = 1000;
			}
		}
	}


	/// <summary>
	/// Ignored while paused; Update fires the component at most once per request.
	/// </summary>
	public override void OnComponentFire()
	{
		if (Time.timeScale == 0) return;
		d_componentSwitch = true;
	}

	public override void OnStartFire()
	{
		if (Time.timeScale == 0)
		{
			if (_audio && _audio.isPlaying)
			{
				_audio.Stop();
			}
			return;
		}
		
		d_fireSwitch = true;

		if (flashStopInstantly)
		{
			muzzleFlash.SetActive(true);
		}

		if (_audio && audioStopInstantly)
		{
			if (!_audio.isPlaying)
			{
				_audio.Play();
			}
			audioJam.Stop();
		}

		PlayerShoot.instance.SetSpecialWeapon(false);
	}

	public override void OnStopFire()
	{
		d_fireSwitch = false;
		d_restoreTime = Time.time;

		if (flashStopInstantly)
		{
			muzzleFlash.SetActive(false);
		}
		
		if (_audio && audioStopInstantly)
		{
			_audio.Stop();
			audioJam.Stop();
		}
	}

	/// <summary>
	/// Adds GameScore decoration bonuses: two damage bonuses apply to every weapon, and weapon ids
	/// 0 to 5 each get one more damage bonus and one range bonus. The id comes from Arsenal's
	/// current weapon. Example: range 20 with a bonus of 5 gives attackRange 25 and showRangeOffest
	/// 5.
	/// </summary>
	void SetDamageAndRangeFromDecoration()
	{
		int myCurrentId = Arsenal.instance.GetCurrentWeaponData ().id;
		//伤害
		damage = weaponData.GetDamage ();
		//通用伤害
		if (GameScore.isContainsKey (1006))
		{
			damage += GameScore.GetDecorationValue (1006);
		}
		//通用武器伤害
		if (GameScore.isContainsKey (2003))
		{
			damage += GameScore.GetDecorationValue (2003);
		}

		//手枪伤害
		if (myCurrentId == 0)
		{
			if (GameScore.isContainsKey (1007))
			{
				damage += GameScore.GetDecorationValue (1007);
			}
		}
		//霰弹枪伤害
		else if (myCurrentId == 1)
		{
			if (GameScore.isContainsKey (1008))
			{
				damage += GameScore.GetDecorationValue (1008);
			}
		}
		//步枪伤害
		else if (myCurrentId == 2)
		{
			if (GameScore.isContainsKey (1009))
			{
				damage += GameScore.GetDecorationValue (1009);
			}
		}
		//重机枪伤害
		else if (myCurrentId == 3)
		{
			if (GameScore.isContainsKey (1011))
			{
				damage += GameScore.GetDecorationValue (1011);
			}
		}
		//火箭炮伤害
		else if (myCurrentId == 4)
		{
			if (GameScore.isContainsKey (1010))
			{
				damage += GameScore.GetDecorationValue (1010);
			}
		}
		//火箭筒伤害
		else if (myCurrentId == 5)
		{
			if (GameScore.isContainsKey (1012))
			{
				damage += GameScore.GetDecorationValue (1012);
			}
		}

		//射程
		attackRange = weaponData.GetBaseData ().range;
		//手枪射程
		if (myCurrentId == 0)
		{
			if (GameScore.isContainsKey (1013))
			{
				float myTemp = GameScore.GetDecorationValue (1013);
				attackRange += myTemp;
				showRangeOffest += myTemp;
			}
		}
		//霰弹枪射程
		else if (myCurrentId == 1)
		{
			if (GameScore.isContainsKey (1014))
			{
				float myTemp = GameScore.GetDecorationValue (1014);
				attackRange += myTemp;
				showRangeOffest += myTemp;
			}
		}
		//步枪射程
		else if (myCurrentId == 2)
		{
			if (GameScore.isContainsKey (1015))
			{
				float myTemp = GameScore.GetDecorationValue (1015);
				attackRange += myTemp;
				showRangeOffest += myTemp;
			}
		}
		//重机枪射程
		else if (myCurrentId == 3)
		{
			if (GameScore.isContainsKey (1017))
			{
				float myTemp = GameScore.GetDecorationValue (1017);
				attackRange += myTemp;
				showRangeOffest += myTemp;
			}
		}
		//火箭炮射程
		else if (myCurrentId == 4)
		{
			if (GameScore.isContainsKey (1016))
			{
				float myTemp = GameScore.GetDecorationValue (1016);
				attackRange += myTemp;
				showRangeOffest += myTemp;
			}
		}
		//火箭筒射程
		else if (myCurrentId == 5)
		{
			if (GameScore.isContainsKey (1018))
			{
				float myTemp = GameScore.GetDecorationValue (1018);
				attackRange += myTemp;
				showRangeOffest += myTemp;
			}
		}

		recordOriginalRange = attackRange;
	}
}
