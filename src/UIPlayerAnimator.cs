/*
 * Installs an override controller on this object's Animator in Start. Standby clips whose name
 * contains "Costume" go to the CostumeA0 slot, and the others go to slots of their own name.
 * SetLayerSkate sets the weight of animator layer 1 and the RunType float, and copies the layer
 * weight to the adornment's Animator when one is assigned.
 */
using UnityEngine;

public class UIPlayerAnimator : MonoBehaviour {
	
	const int kAnimationNumber = 2;

    public GameObject adorment;

	Animator mAnimator;

	/// <summary>
	/// Sized to two by default; the inspector can resize it, and empty entries are skipped.
	/// </summary>
	public AnimationClip[] standby = new AnimationClip[kAnimationNumber];
	readonly AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController();

    readonly int SKATE_LAYER = 1;

	void Start () 
	{
		if(null == mAnimator)
		{
			mAnimator = gameObject.GetComponent<Animator>();
			animatorOverrideController.runtimeAnimatorController = mAnimator.runtimeAnimatorController;

			foreach (AnimationClip animationClip in standby)
			{
				if (animationClip)
				{
					if (animationClip.name.Contains("Costume"))
						animatorOverrideController["CostumeA0"] = animationClip;
                    else
                        animatorOverrideController[animationClip.name] = animationClip;
				}
			}

			mAnimator.runtimeAnimatorController = animatorOverrideController;

			// Cancels any pending Invoke of SetCostume on this component.
			CancelInvoke("SetCostume");
		}
		else
		{
			Debug.LogError("Can't find Animator");
        }
	}

    public void SetLayerSkate(float value ,float runTypeValue)
    {
        // Needs Start to have run, since mAnimator is assigned only there; a value of 1 fully
        // weights layer 1, and 0 turns it off.
        mAnimator.SetLayerWeight(SKATE_LAYER, value);
        mAnimator.SetFloat("RunType", runTypeValue);

        if ( adorment )
        {
            Animator ui_adorment_animator = adorment.GetComponent<Animator>();
            // Only the layer weight is mirrored onto the adornment's Animator; RunType is not.
            ui_adorment_animator.SetLayerWeight(SKATE_LAYER,value);
        }
    }
}
