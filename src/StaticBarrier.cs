/*
 * A barrier that stays at its bezier point. It appears within displayDistance and applies its
 * enemy action, then runs that action only while it is both within attackAnimate and ahead of the
 * player. It is disposed once it is far enough behind. When killed or bumped, it applies its drop
 * and becomes Dead, and CustomDead destroys it.
 */
using UnityEngine;

[AddComponentMenu("Barrier/Static Barrier")]
public class StaticBarrier : Barrier 
{
    void Awake()
    {
        // This is set in Awake so that it is already true when Start calls InitBarrier.
        calculateBezier = true;
    }

	// Use this for initialization
	void Start () 
    {
        InitBarrier();
        // p_lastVP is set to the path point at this barrier's length.
        p_runnedLength = bezierLength;
        Quaternion rot;
        MapLoop.instance.GetMapPosition(bezierScript, p_runnedLength, out p_lastVP, out rot);
	}

	protected override void CustomInactive(Vector3 toward_barrier)
	{
		if (toward_barrier.magnitude < barrierData.displayDistance)
		{
            DisplayHpBar(false);
            DisplayBody(true, true, true);
            UpdateHpBar();

            if (enemyAction != null)
            {
                enemyAction.Apply(this);
            }

            d_state = BarrierState.Idle;
		}
	}

    protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
    {
        // The dot product is not normalized. With a unit player_forward, the barrier must be more
        // than 60 units behind to be disposed.
        if (Vector3.Dot(player_forward, toward_barrier) < -60f)
        {
            DisplayHpBar(false);
            d_state = BarrierState.Disposed;
            return;
        }
        else if (toward_barrier.magnitude < barrierData.attackAnimate)
        {
            float dot = Vector3.Dot(player_forward, toward_barrier);
            if (dot > 0)
            {
                // This uses the base class health field, not a new lookup.
                if (null != health && !health.IsFirstHit())
                {
                    DisplayHpBar(true);
                    UpdateHpBar();
                }

                if (enemyAction != null)
                {
                    enemyAction.Execute(this);
                }
            }
        }
    }

	protected override void CustomDie()
	{
		if (_animation != null)
		{
			_animation.Play();
		}
		DisplayHpBar(false);
        DisplayBody(false, true, true);
        ApplyDrop();

		d_state = BarrierState.Dead;
	}

    protected override void CustomBump()
    {
        ApplyDrop();
        d_state = BarrierState.Dead;
    }

    protected override void CustomDead()
    {
        Destroy(gameObject);
    }

	protected override void CustomDisposed(Vector3 toward_barrier)
	{
        // The object is removed 0.2 seconds after disposal.
        Destroy(gameObject, 0.2f);
	}

    void OnDisable()
    {
        // Clears kExplosionPrefab whenever the object is disabled.
        kExplosionPrefab = null;
    }
}
