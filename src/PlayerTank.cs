using UnityEngine;

/// <summary>
/// The tank the player turns into: its Animator plays the lane changes and its gun fires while the
/// form lasts.
/// </summary>
public class PlayerTank : MonoBehaviour
{
    private readonly int LEFT_STATE = Animator.StringToHash("IsRunLeft");
    private readonly int RIGHT_STATE = Animator.StringToHash("IsRunRight");

    private Animator mAnimator;
    private Weapon mWeapon;

    void Awake()
    {
        mAnimator = GetComponent<Animator>();
        mWeapon = GetComponentInChildren<Weapon>();
    }

    public void SetRunLeft()
    {
        mAnimator.SetTrigger(LEFT_STATE);
    }

    public void SetRunRight()
    {
        mAnimator.SetTrigger(RIGHT_STATE);
    }

    public void StartFire()
    {
        if (mWeapon)
        {
            mWeapon.OnStartFire();
        }
    }

    public void StopFire()
    {
        if (mWeapon)
        {
            mWeapon.OnStopFire();
        }
    }
}
