/*
 * A stationary enemy. It shows its HP bar while ahead of the player, and within attackAnimate it
 * attacks with an effect and a sound. On death it plays a death clip and counts a daily mission
 * before the base death handling runs.
 */
using UnityEngine;

[AddComponentMenu("Barrier/Static Enemy")]
public class StaticEnemy : Barrier {
    public GameObject attackEffect;//攻击的效果

    AudioSource _enemyKill;
    AudioSource _enemyDead;

	// Use this for initialization
	void Start()
    {
        InitBarrier();
        // This first AudioSource is the attack sound. CustomDie adds a separate source for the
        // death clip.
        _enemyKill = gameObject.GetComponent<AudioSource>();
	}

	protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
	{
		float dot = Vector3.Dot(player_forward, toward_barrier);
		if (dot > 0)
		{
			if (null != gameObject.GetComponent<Health>())
			{
				Health health = gameObject.GetComponent<Health>();
				if (!health.IsFirstHit())
				{
					DisplayHpBar(true);
					UpdateHpBar();
				}
			}
		}
		else
		{
			DisplayHpBar(false);
			d_state = BarrierState.Disposed;
		}
		
		if (toward_barrier.magnitude < barrierData.attackAnimate)
		{
			// A new attack, with its effect and sound, starts only when the animator is not
			// already attacking.
			if (barrierAnimator != null && !barrierAnimator.IsAttacking())
			{
				if (attackEffect != null)
                {
                    if (_enemyKill != null)
                    {
						// The attack sound plays at half the user's volume setting.
						_enemyKill.volume = GameDataMng.UserSetting.AudioVolume * 0.5f;
                        _enemyKill.Play();
                    }
                    
					attackEffect.SetActive(false);
					attackEffect.SetActive(true);
				}

				barrierAnimator.SetAttack();
			}
		}			
	}

    protected override void CustomDie()
    {
        // Each call adds a new AudioSource for the death clip.
        _enemyDead =gameObject.AddComponent<AudioSource>();
        AudioClip clip = Resources.Load("Audios/FrSold_1_Dide") as AudioClip;
        _enemyDead.clip = clip;
		_enemyDead.volume = GameDataMng.UserSetting.AudioVolume * 0.5f;
        _enemyDead.Play();
        GameRuntimeData.SetDailyMission("Soldier", 1);
        base.CustomDie();
    }
}
