/*
 * An enemy that starts its fore animation and switches to Run once it is ahead of the player.
 * While running, it follows its bezier path for height, steers horizontally toward the player at
 * an eased speed, and attacks within attackAnimate. When it falls behind the player in either
 * state, it hides its HP bar and is disposed.
 */
using UnityEngine;

[AddComponentMenu("Barrier/Jump Enemy")]
public class JumpEnemy : ForwardEnemy
{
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
			// A single frame ahead of the player is enough to leave Idle.
			barrierAnimator.PlayForeAnimator();
            d_state = BarrierState.Run;
		}
		else
		{
			DisplayHpBar(false);
			d_state = BarrierState.Disposed;
		}
	}
	
	protected override void CustomRun(Vector3 player_forward, Vector3 toward_barrier)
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

	    // While the animator reports IsInto, the enemy neither moves nor attacks this frame.
	    if (barrierAnimator.IsInto()) 
	    { 
	    	return;
	    }
	    // The speed eases toward barrierData.speed. Example: with a factor of 0.1 per frame and a
	    // target of 10, the speed goes 0, then 1, then 1.9.
	    d_forwardSpeed = Mathf.Lerp(d_forwardSpeed, barrierData.speed, m_speedSmoothing * Time.deltaTime);
	    p_runnedLength += d_forwardSpeed * Time.deltaTime;
	    Vector3 position;
	    Quaternion rotation;
	    MapLoop.instance.GetMapPosition(bezierScript, p_runnedLength, out position, out rotation);
	    _transform.rotation = rotation;
        // A negative speed turns the enemy 180 degrees about its up axis.
        if (barrierData.speed < 0)
        {
            _transform.rotation *= Quaternion.AngleAxis(180.0f, _transform.up);
        }

	    // The path supplies only the vertical change. It is already a per-frame delta, so it is
	    // not scaled by deltaTime.
	    Vector3 deltaOffset = position - p_lastVP;
	    p_lastVP = position;
	    Vector3 itEnd = ShootManager.instance.playerTransform.position - _transform.position;
	    float distance = itEnd.magnitude;
	    // The direction to the player, scaled by the eased speed, gives the horizontal movement.
	    float deltaX = itEnd.x / distance * d_forwardSpeed;
	    float deltaZ = itEnd.z / distance * d_forwardSpeed;
	    _transform.Translate(deltaX * Time.deltaTime, deltaOffset.y, deltaZ * Time.deltaTime);
		
		if (toward_barrier.magnitude < barrierData.attackAnimate)
        {                        
            if (barrierAnimator != null && !barrierAnimator.IsAttacking())
            {
                if (attackEffect != null)
                {
                    if (_enemyKill != null)
                    {
						_enemyKill.volume = GameDataMng.UserSetting.AudioVolume;
                        _enemyKill.Play();
                    }
                    
                    // Switching the effect off and then on restarts it.
                    attackEffect.SetActive(false);
                    attackEffect.SetActive(true);
                }

                barrierAnimator.SetAttack();
            }
        }
	}
}
