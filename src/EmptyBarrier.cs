/*
 * Minimal barrier: it appears when the player comes within displayDistance, keeps its HP bar
 * hidden while ahead of the player, switches to Disposed once the dot product is not positive, and
 * is destroyed when Dead. Die and bump do nothing.
 */
using UnityEngine;

public class EmptyBarrier : Barrier 
{

    // Use this for initialization
    void Start()
    {
		InitBarrier ();
    }

    protected override void CustomInactive(Vector3 toward_barrier)
    {
		if(toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning())
        {
			DisplayHpBar(false);
			DisplayBody(true,true,true);
			d_state = BarrierState.Idle;
		}
    }

    protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
    {
		if (Vector3.Dot(player_forward, toward_barrier) > 0)
        {
			DisplayHpBar(false);
		}
        else
        {
			d_state = BarrierState.Disposed;
		}
    }

    protected override void CustomBump()
    {
    }

    protected override void CustomDead()
    {
        Destroy(this.gameObject);
    }

    protected override void CustomDie()
    {
    }
}
