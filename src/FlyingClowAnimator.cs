/*
 * Wraps a flying barrier's Animator: it caches the Animator on enable, speeds it up by
 * animatorRate, and sets or clears three bool parameters whose hashes are computed once.
 */
using UnityEngine;

public class FlyingClowAnimator : MonoBehaviour {
	
	private GameObject barrierModel;
    private Animator mAnimator;
	private readonly int Death_STATE=Animator.StringToHash("IsKill");
	private readonly int FlyHigh_STATE=Animator.StringToHash("IsFlyHigh");
	private readonly int FlyLow_STATE=Animator.StringToHash("IsFlyLow");
	public float animatorRate=1.5f;
	
	void OnEnable()
    {
		barrierModel = this.gameObject;
		// Because of the null check the speed is scaled only on the first enable; 1 × 1.5 gives
		// 1.5, and re-enabling does not compound it.
		if(barrierModel&&mAnimator==null)
		{
			mAnimator=barrierModel.GetComponent<Animator>();
		if(mAnimator)
			{
			mAnimator.speed *= animatorRate;
			}
		}
	}
	
	//设置死亡情况，开启死亡动态
	public void SetDead()
	{
		mAnimator.SetBool(Death_STATE,true);
	}
	
	//设置高飞的状态
	public void SetFlyHighState()
	{
		mAnimator.SetBool(FlyHigh_STATE,true);
	}
	
	public void SetFlyLowState()
	{
		mAnimator.SetBool(FlyLow_STATE,true);
	}
	
	//还原所有状态
	public void ClearAllState()
	{
		mAnimator.SetBool(FlyHigh_STATE,false);
		mAnimator.SetBool(FlyLow_STATE,false);
		mAnimator.SetBool(Death_STATE,false);
	}
}
