/*
 * Sets bools and triggers on the skateboard's Animator through hashes computed once per instance,
 * so names are not rehashed on each call. Jump, high jump and death first turn slide off, and
 * ClearAllStates returns every bool to false and withdraws pending triggers.
 */
using UnityEngine;

/// <summary>
/// Drives the skateboard's Animator alongside the player's, with the same parameter names.
/// </summary>
public class SkateAnimator : MonoBehaviour
{
    private readonly int JUMP_STATE = Animator.StringToHash("IsJump");
    private readonly int JUMPHIGH_STATE = Animator.StringToHash("IsJumpHigh");
    private readonly int RUN_STATE = Animator.StringToHash("IsRun");
    private readonly int LAND_STATE = Animator.StringToHash("IsLand");
    private readonly int LEFT_STATE = Animator.StringToHash("IsRunLeft");
    private readonly int RIGHT_STATE = Animator.StringToHash("IsRunRight");
    private readonly int SLIDE_STATE = Animator.StringToHash("IsSlide");
    private readonly int Death_STATE = Animator.StringToHash("IsKill");
    private readonly int RELIVE_STATE = Animator.StringToHash("IsRelive");
    private const int SKATESLIDE_LAYER = 1;

    private Animator mAnimator;

    void Awake()
    {
        mAnimator = GetComponent<Animator>();
    }

    public void ClearAllStates()
    {
        SetRun(false);
        SetLand(false);
        SetSlide(false);
        mAnimator.SetBool(Death_STATE, false);
        mAnimator.SetBool(RELIVE_STATE, false);
        // A trigger stays set until a transition consumes it, so resetting them keeps a jump or
        // lane change queued before the clear from firing afterwards.
        mAnimator.ResetTrigger(JUMP_STATE);
        mAnimator.ResetTrigger(JUMPHIGH_STATE);
        mAnimator.ResetTrigger(LEFT_STATE);
        mAnimator.ResetTrigger(RIGHT_STATE);
    }

    public void SetJump()
    {
        SetSlide(false);
        mAnimator.SetTrigger(JUMP_STATE);
    }

    public void SetJumpHigh()
    {
        SetSlide(false);
        mAnimator.SetTrigger(JUMPHIGH_STATE);
    }

    public void SetLand(bool value)
    {
        mAnimator.SetBool(LAND_STATE, value);
    }

    public void SetLeft()
    {
        mAnimator.SetTrigger(LEFT_STATE);
    }

    public void SetRight()
    {
        mAnimator.SetTrigger(RIGHT_STATE);
    }

    public void SetRun(bool value)
    {
        mAnimator.SetBool(RUN_STATE, value);
    }

    public void SetSlide(bool value)
    {
        mAnimator.SetBool(SLIDE_STATE, value);
    }

    /// <summary>
    /// Unity takes a layer weight from 0 to 1.
    /// </summary>
    public void SetSkateSlideWeight(float value)
    {
        mAnimator.SetLayerWeight(SKATESLIDE_LAYER, value);
    }

    public void SetDeath()
    {
        SetSlide(false);
        mAnimator.SetBool(Death_STATE, true);
    }

    /// <summary>
    /// Death is cleared before relive is set; relive then stays true until ClearAllStates resets
    /// it, since nothing else here sets it false.
    /// </summary>
    public void SetRelive()
    {
        mAnimator.SetBool(Death_STATE, false);
        mAnimator.SetBool(RELIVE_STATE, true);
    }
}
