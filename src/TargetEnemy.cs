/*
 * An enemy that walks toward the player while ahead of them, at a speed eased toward
 * barrierData.speed. It keeps to the ground by snapping down to a raycast hit. Once behind the
 * player it is disposed, and CustomDisposed keeps walking it straight ahead.
 */
using UnityEngine;

[AddComponentMenu("Barrier/Target Enemy")]
public class TargetEnemy : Barrier
{
    float d_forwardSpeed;

	public float m_speedSmoothing = 2.0f;

	// Use this for initialization
	void Start()
	{
        InitBarrier();
	}

	void ApplyGravity()
	{
		// Apply gravity to the enemy
		RaycastHit targetHitInfo;
		// The ray is cast down from the HP anchor for up to three times d_height on the ground
		// layer. If nothing is hit, the position stays unchanged.
		if (Physics.Raycast(m_hpPosition.position, Vector3.down, out targetHitInfo, d_height * 3, LayerMasks.LGround.Value))
		{
			_transform.position = targetHitInfo.point;
		}
	}

    protected override void CustomDisposed(Vector3 toward_player)
	{
	    d_forwardSpeed = Mathf.Lerp(d_forwardSpeed, barrierData.speed, m_speedSmoothing * Time.deltaTime);
	    _transform.Translate(0.0f, 0.0f, d_forwardSpeed * Time.deltaTime);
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

        d_forwardSpeed = Mathf.Lerp(d_forwardSpeed, barrierData.speed, m_speedSmoothing * Time.deltaTime);
        Vector3 forward;
        if (dot > 0)
        {
            // Flattening y keeps the steering horizontal. The direction is converted to local
            // space because Translate moves in local space by default.
            toward_barrier.y = 0.0f;
            forward = _transform.InverseTransformDirection(-toward_barrier);
            forward = forward.normalized;
        }
        else
        {
            // Behind the player, the enemy simply walks along its own forward axis.
            forward = Vector3.forward;
        }
        _transform.Translate(forward * d_forwardSpeed * Time.deltaTime);
        ApplyGravity();
        
        if (toward_barrier.magnitude < barrierData.attackAnimate)
	    {
	        // SetAttack is called on every frame the enemy stays within range.
	        if (barrierAnimator != null)
	        {
	            barrierAnimator.SetAttack();
	        }
	    }
    }
}
