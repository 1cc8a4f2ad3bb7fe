/*
 * Animator wrapper for the boss's sofa model. BossOne drives it in step with BossAnimator, using
 * the same IsAttack, IsKill and IsEnd parameters.
 */
using UnityEngine;

public class SofaAnimator : MonoBehaviour {

    private UnityEngine.Animator mAnimator;
    private readonly int DEATH_STATE = UnityEngine.Animator.StringToHash("IsKill");
    private readonly int ATTACK_STATE = UnityEngine.Animator.StringToHash("IsAttack");
    private readonly int END_STATE = UnityEngine.Animator.StringToHash("IsEnd");

    // Use this for initialization
    void Awake () {
        GameObject sofa = gameObject;
        if (sofa) {
            if (null == mAnimator) {
                mAnimator = sofa.GetComponent<UnityEngine.Animator>();
            }
        }
    }

    /// <summary>
    /// Clears the death and end bools before firing the trigger, so the attack starts with both
    /// flags off.
    /// </summary>
    public void SetAttack() {
        SetDead(false);
        SetEnd(false);
        mAnimator.SetTrigger(ATTACK_STATE);
    }

    public void ClearAllStates() {
        mAnimator.ResetTrigger(ATTACK_STATE);
    }

    public void SetDead(bool flag) {
        mAnimator.SetBool(DEATH_STATE, flag);
    }

    public void SetEnd(bool flag) {
        mAnimator.SetBool(END_STATE, flag);
    }

}
