/*
 * Makes an enemy that appears with its colliders already on and only plays an intro animation
 * followed by an idle one. It does this in place of the base enemy's movement and action logic.
 * When the player touches it, one holy shield charge, if any is left, removes the enemy and spares
 * the player the hit.
 */
using UnityEngine;

public class AutoBarrier : Barrier
{
    private bool isOnlyAnimation = false;
    void Start()
    {
        InitBarrier();
    }
    
    protected override void CustomInactive(Vector3 toward_barrier)
    {
        // Unlike the base version, this enables colliders and the model together and moves
        // straight to Idle, with no enemy action or animator checks.
        if (toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning()) 
		{
            DisplayBody(true, true, true);
            DisplayHpBar(false);
            d_state = BarrierState.Idle;
        }
    }
    
    /// <summary>
    /// The base CustomIdle is never called, so this enemy is not removed when behind the player and
    /// its hp bar is not refreshed here.
    /// </summary>
    protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
    {
        if (toward_barrier.magnitude < barrierData.attackAnimate) {
            DisplayHpBar(false);
			DisplayBody(true, true, true);
			if (barrierAnimation != null && !barrierAnimation.isPlaying && isOnlyAnimation == false)
			{
                // Set before playing, so the intro plays at most once per enemy.
                isOnlyAnimation = true;
                barrierAnimation.OnInto();
                if (barrierAnimation.m_animIdle != null)
                {
                    // Waits the length of the intro clip, then switches to the idle clip.
                    StartCoroutine(pTween.Wait(barrierAnimation.m_animInto.length, (float f) =>
                    {
                        barrierAnimation.OnIdle();
                    }));
                }
            }
            
        }        
    }

    protected override void OnAttackTrigger(string tagName, GameObject other)
    {
        // A shield charge is spent and the enemy is bumped away, so the base damage to the player
        // is skipped.
        if (GameRuntimeData.holyShieldTimes > 0)
        {
            GameRuntimeData.holyShieldTimes--;
            PlayerSkill.Share.SapHolyShied();
            OnBump();
        }
        else
        {
            base.OnAttackTrigger(tagName, other);
        }
    }
}
