/*
 * On each enable, builds an override controller for the adornment model's Animator. Clips whose
 * name contains "Idle" go to the "Idle" slot, and the others go to slots of their own name. With
 * two or more clips it also fires the IsIdle trigger repeatedly, at an interval taken from an idle
 * clip's length.
 */
using UnityEngine;

public class UIAdornmentAnimator : MonoBehaviour
{
    const string kHeadState = "IsIdle";

    int index = 0;

    public GameObject adornModel;
    public AnimationClip[] clips;       // 0:idle 1:addOn

    private float idleTime = 0.0f;
    private float[] delayTimes = null;

    private Animator animator;
    private AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController();

    void OnEnable()
    {
        if (adornModel != null)
        {
            animator = adornModel.GetComponent<Animator>();
            animatorOverrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
        }

		foreach (AnimationClip clip in clips)
		{
			if (clip)
			{
                if (clip.name.Contains("Idle"))
				    animatorOverrideController["Idle"] = clip;
                else
                    animatorOverrideController[clip.name] = clip;
			}
		}

        // 只有一个或无动作 播放单动作
        if (clips.Length <= 1)
        {
            if (clips.Length == 1)
                animatorOverrideController[clips[index].name] = clips[index];
            animator.runtimeAnimatorController = animatorOverrideController;
        }
        else
        {
            animator.runtimeAnimatorController = animatorOverrideController;
            delayTimes = new float[clips.Length];

            for (int i = 0; i < clips.Length; ++i)
            {
                if (clips[i].name.Contains("Idle"))
                {
                    // If no clip name contains "Idle", idleTime stays at 0.
                    idleTime = clips[0].length;
                }
                delayTimes[i] = clips[i].length;
            }

            // 重复执行动作
            InvokeRepeating("ChangeAnimation", idleTime, idleTime);
        }
    }

    private void ChangeAnimation()
    {
        // Setting the trigger lets the Animator's own transitions decide which state plays next.
        animator.SetTrigger(kHeadState);
    }

}
