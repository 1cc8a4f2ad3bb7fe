/*
 * Drives a fixed turret-style enemy that opens fire once when the player faces it and gives up
 * when the player has passed it. While Idle, CustomIdle checks the player's heading against the
 * direction to the enemy. The first time the enemy is ahead, it starts the FireSerialBullet
 * coroutine. Once the player has passed, it hides the hp bar and switches to Disposed. CustomDie
 * stops that coroutine before the shared death handling in Barrier runs.
 */
using UnityEngine;
using System.Collections;

// This should handle:
// Disposed
// Idling
// Firing
[AddComponentMenu("Barrier/Armed Static Enemy")]
public class ArmedStaticEnemy : Barrier
{
	private AudioSource _enemyDead;
	bool isFight;
	public bool isMissile = true;
	bool isFirst = true;
	void Start()
	{
		InitBarrier();
		_enemyDead = gameObject.GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// A positive dot product means the enemy lies in front of the player's heading. On the first
	/// such frame, isFight turns true and the volley starts. isFirst is then cleared, so later
	/// frames ahead of the player set isFight back to false.
	/// </summary>
	protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
	{
		float dot = Vector3.Dot(player_forward, toward_barrier);
		if (dot > 0.0f) {
			if(gameObject.GetComponent<Health>() != null){
				Health h = gameObject.GetComponent<Health>();
				if(!h.IsFirstHit())
				{
					DisplayHpBar(true);
					UpdateHpBar();
				}
			}
			if (!isFight && isFirst) {
				isFight = true;
			} else {
				isFight = false;
			}
		}
		else {
			DisplayHpBar (false);
			d_state = BarrierState.Disposed;
		}
		if (isFight) {
			isFirst = false;
			StartCoroutine("FireSerialBullet");
		}
	}

	// Fire
    IEnumerator FireSerialBullet ()
	{
		// Fires up to 100 shots. The loop checks every 0.3 s, so a weaponCD below 0.3 s still
		// gives one shot per 0.3 s. startTime begins at 0, so the first shot comes at once once
		// Time.time exceeds weaponCD.
		var round = 100;
		float startTime = 0.0f;
	    
		while(round > 0) 
		{
			if ( Time.time > startTime + barrierData.weaponCD ) {
				if(m_bulletEffect) {
					m_bulletEffect.SetActive(true);
				}
				
				barrierAnimator.SetAttack();
		        GameObject go = Spawner.Spawn(
					bulletName,
		            m_bulletMuzzle.position,
		            m_bulletMuzzle.rotation
				);
				
				WeaponData wd = new WeaponData() 
				{ 
					damage = barrierData.weaponDamage, 
					speed = barrierData.weaponInfo, 
					speedY = barrierData.speedY, // y = g*(t^2)/2
					range = barrierData.weaponDistance 
				};
				if (!Mathf.Approximately(barrierData.g_time, 0.0f)) {
					// With speedY 4 and g_time 2, gravity = 2*4/2 = 4. When g_time is about zero,
					// gravity is left at its default.
					wd.gravity = 2 * wd.speedY / barrierData.g_time;
				}
				
				if (isMissile) {
					SpawnerMissile missile = go.GetComponent<SpawnerMissile>();
					missile.Config(wd);
				} else {
					SpawnerVirtualBullet bullet = go.GetComponent<SpawnerVirtualBullet>();
					bullet.dist = 1000f;
				}
		        
				// rest
				startTime = Time.time;
		        round --;
			}
			
			yield return new WaitForSeconds(0.3f);
			
			// Runs after every wait, whether or not a shot was fired, so the attack pose and
			// muzzle effect last about 0.3 s.
			barrierAnimator.SetIdle();
			if(m_bulletEffect) {
				m_bulletEffect.SetActive(false);
			}
		}
	}

	protected override void CustomDie ()
	{
		if(_enemyDead != null)
		{
			_enemyDead.volume = GameDataMng.UserSetting.AudioVolume * 0.5f;
			_enemyDead.Play();
		}
		// Ends a volley still in progress so a dead enemy stops firing.
		StopAllCoroutines();
		base.CustomDie();
	}
}
