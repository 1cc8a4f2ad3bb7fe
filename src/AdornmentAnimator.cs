/*
 * Switches the idle flag and the skate-slide layer of the Animator on the player's adornment
 * model, which is found through the PlayerAnimator on the same object. Both setters do nothing
 * while there is no such Animator.
 */
using UnityEngine;

/// <summary>
/// Drives the Animator of the player's adornment (PlayerAnimator.adornmentModel), when there is one.
/// </summary>
public class AdornmentAnimator : MonoBehaviour
{
    private readonly int IDLE_STATE = Animator.StringToHash("IsIdle");
    private const int SKATESLIDE_LAYER = 2;

    private Animator mAnimator;

    /// <summary>
    /// Looks the Animator up only while none is cached, so an adornment model added later is still
    /// found.
    /// </summary>
    private Animator GetAnimator()
    {
        if (mAnimator == null)
        {
            PlayerAnimator playerAnimator = GetComponent<PlayerAnimator>();
            if (playerAnimator != null && playerAnimator.adornmentModel != null)
            {
                mAnimator = playerAnimator.adornmentModel.GetComponent<Animator>();
            }
        }
        return mAnimator;
    }

    public void SetIdle(bool flag)
    {
        if (GetAnimator())
        {
            mAnimator.SetBool(IDLE_STATE, flag);
        }
    }

    public void SetSkateSliderWeight(bool flag)
    {
        if (GetAnimator())
        {
            mAnimator.SetLayerWeight(SKATESLIDE_LAYER, flag ? 1f : 0f);
        }
    }
}
