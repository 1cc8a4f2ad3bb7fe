/*
 * Drives a boss model's Animator. On Awake it copies the model's controller into an
 * AnimatorOverrideController and swaps in the start, idle, attack, death and end clips set in the
 * inspector, keeping the original clip wherever a field is empty. Boss code then sends the attack
 * trigger and the IsKill and IsEnd bools, and reads clip lengths to time its coroutines and object
 * destruction.
 */
using UnityEngine;

public class BossAnimator : MonoBehaviour {

    public AnimationClip m_animStart;
    public AnimationClip m_animIdle;
    public AnimationClip m_animBeHit;  
    public AnimationClip m_animAttack;
    public AnimationClip m_animDie;
    public AnimationClip m_animEnd;

    const string kStartAnimation = "start";
    const string kIdleAnimation = "idle";
    const string kAttackAnimation = "attack";
    const string kDeathAnimation = "Die";
    const string kEndAnimation = "End";

    private UnityEngine.GameObject barrierModel;

    private UnityEngine.Animator mAnimator;

    private readonly UnityEngine.AnimatorOverrideController aoc = new UnityEngine.AnimatorOverrideController();

    /// <summary>
    /// Parameter hashes are computed once; the names must match the parameters of the Animator
    /// controller.
    /// </summary>
    private readonly int DEATH_STATE = UnityEngine.Animator.StringToHash("IsKill");

    private readonly int ATTACK_STATE = UnityEngine.Animator.StringToHash("IsAttack");

    private readonly int END_STATE = UnityEngine.Animator.StringToHash("IsEnd");

    private readonly int IDLE_STATE_NAME = UnityEngine.Animator.StringToHash("Base Layer.idle");

    void Awake()
    {
        barrierModel = gameObject;

        if (barrierModel)
        {
            if (null == mAnimator)
            {
                mAnimator = barrierModel.GetComponent<UnityEngine.Animator>();
                // The override controller wraps the existing controller so that clips can be
                // replaced by name before it is assigned back.
                aoc.runtimeAnimatorController = mAnimator.runtimeAnimatorController;

                SetAnimationClip(kStartAnimation, m_animStart);
                SetAnimationClip(kIdleAnimation, m_animIdle);
                SetAnimationClip(kAttackAnimation, m_animAttack);
                SetAnimationClip(kDeathAnimation, m_animDie);
                SetAnimationClip(kEndAnimation, m_animEnd);

                if (aoc)
                {
                    mAnimator.runtimeAnimatorController = aoc;
                    mAnimator.speed *= 1f;
                }
            }
            if (!mAnimator)
            {
                Debug.LogError("Can't find player's animator component!");
            }
        }
        else
        {
            Debug.LogError("Can't find player's model!");
        }
    }



    /// <summary>
    /// Keys are clip names in the base controller. A null clip leaves that clip unchanged.
    /// </summary>
    void SetAnimationClip(string animationName, AnimationClip clip)
    {
        if (clip)
        {
            aoc[animationName] = clip;
        }
    }

    public void SetAttack()
    {
        mAnimator.SetTrigger(ATTACK_STATE);
    }

    /// <summary>
    /// Clears both bools and any pending attack trigger, so no queued attack, death or end
    /// transition fires afterwards.
    /// </summary>
    public void ClearAllStates()
    {
        SetDead(false);
        SetEnd(false);
        mAnimator.ResetTrigger(ATTACK_STATE);
    }

    /// <summary>
    /// Lengths fall back to 0.8 seconds (1 second for the start clip) when no clip is assigned, so
    /// callers' WaitForSeconds and Destroy delays stay positive.
    /// </summary>
    public float GetAttackLength()
    {
        if (m_animAttack == null) {
            return 0.8f;
        }
        return m_animAttack.length;
    }

    public float GetDeathLength() {
        if (m_animDie == null) {
            return 0.8f;
        }
        return m_animDie.length;
    }

    public float GetEndLength(){
        if(m_animEnd == null){
            return 0.8f;
        }
        return m_animEnd.length;
    }

    public void SetDead(bool flag)
    {
        mAnimator.SetBool(DEATH_STATE, flag);
    }

    public void SetEnd(bool flag)
    {
        mAnimator.SetBool(END_STATE, flag);
    }
    public void PlayIdle()
    {
        // Jumps straight to the idle state by its full path hash, without a transition.
        mAnimator.Play(IDLE_STATE_NAME);
    }


    public float GetStartLength(){
        if(m_animStart == null){
            return 1f;
        }
        return m_animStart.length;
    }


}
