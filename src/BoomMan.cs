/*
 * An exploding barrier that tests each frame whether it is still in front of the player, and
 * otherwise marks itself Disposed and hides its health bar. From idle it moves to Run. While
 * running it follows the map path only for height, moves straight toward the player on X and Z,
 * and explodes and destroys itself once within attack range.
 */
using UnityEngine;

[AddComponentMenu("Barrier/Boom Man")]
public class BoomMan : ExplodeEnemy
{
    protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
    {
        // A positive dot product means the barrier lies within 90 degrees of the player's facing.
        // Example: forward (0,0,1) and toward (1,0,-1) give -1, which disposes it.
        float dotProduct = Vector3.Dot(player_forward, toward_barrier);
        if (dotProduct > 0)
        {
			if(null!= gameObject.GetComponent<Health>())
			{
				Health mHealth = gameObject.GetComponent<Health>();
				
				// The health bar is shown only when IsFirstHit returns false.
				if(!mHealth.IsFirstHit())
				{
					DisplayHpBar(true);
					UpdateHpBar();
				}
			}
            // The returned length is discarded; this call does not start any animation.
            barrierAnimator.PlayForeAnimator();
            d_state = Barrier.BarrierState.Run;
        }
        else
        {
			DisplayHpBar(false);
            d_state = Barrier.BarrierState.Disposed;
        }
    }

    protected override void CustomRun(Vector3 player_forward, Vector3 toward_barrier)
    {
        float dotProduct = Vector3.Dot(player_forward, toward_barrier);
        if (dotProduct > 0)
        {
			if(null!= gameObject.GetComponent<Health>())
			{
				Health mHealth = gameObject.GetComponent<Health>();
				
				if(!mHealth.IsFirstHit())
				{
					DisplayHpBar(true);
					UpdateHpBar();
				}		
			}
        }
        else
        {
            DisplayHpBar(false);
            d_state = Barrier.BarrierState.Disposed;
        }

        // Movement waits until the introduction ends. The dispose decision above still applies
        // during that time.
        if (barrierAnimator.IsInto()) 
        {
            return;
        }
        // Eases the speed toward its target. Example: speed 0, target 10, smoothing 5 and
        // deltaTime 0.02 give a factor of 0.1, so the speed becomes 1.
        d_forwardSpeed = Mathf.Lerp(d_forwardSpeed, barrierData.speed, m_speedSmoothing * Time.deltaTime);
        p_runnedLength += d_forwardSpeed * Time.deltaTime;

        Vector3 destination_vp;
        Quaternion quaternion;
        MapLoop.instance.GetMapPosition(bezierScript, p_runnedLength, out destination_vp, out quaternion);
        _transform.rotation = quaternion;

        if (barrierData.speed < 0)
        {
            _transform.rotation *= Quaternion.AngleAxis(180, _transform.up);
        }

        // The change between consecutive path points. Only its y is used below, so the path
        // supplies height while X and Z chase the player.
        Vector3 new_point = destination_vp - p_lastVP;
        p_lastVP = destination_vp;
		
		Vector3 direction = ShootManager.instance.playerTransform.position - _transform.position;
		float distance = direction.magnitude;
		// Splits d_forwardSpeed along the X and Z parts of the unit direction. Example: direction
		// (3,0,4) has distance 5, so a speed of 10 gives speedX 6 and speedZ 8.
		float speedX = direction.x / distance * d_forwardSpeed;
		float speedZ = direction.z / distance * d_forwardSpeed;
		
		Vector3 _destination = ShootManager.instance.transform.position;
		// The look target uses the absolute z of the ShootManager's position.
		_destination = new Vector3(_destination.x , _destination.y , Mathf.Abs(_destination.z));
		_transform.LookAt(_destination);
		
		// Translate is done in world space, so the world-direction speeds are not affected by
		// the rotation from LookAt.
		_transform.Translate(speedX * Time.deltaTime, new_point.y, speedZ * Time.deltaTime, Space.World);

        // Within attackAnimate of the player, it explodes, and Destroy removes the object at the
        // end of the frame.
        if (toward_barrier.magnitude < barrierData.attackAnimate)
        {
            Explode();
            Destroy(gameObject);
        }
    }
}
