/*
 * A flying barrier whose own Update runs a state machine: climb, hold high, descend, hold low,
 * repeated until death. Each phase advances only while the player is within displayDistance and
 * the game is running. It accumulates countTime and hands the current height to FlyingAction.
 * Start derives climb and descent rates from the height range over the phase times, and CustomDie
 * switches to the dead state, which Update then handles.
 */
using UnityEngine;

public class FlyingClowBarrier : Barrier
{
	//定义当前状态
	private status _status;
	
	//记录总时间
	private float countTime;
	//飞行的范围
	public float maxHeight;
	public float minHeight;
	private float flyHeight; 
	
	
	public float LowToHighTime;
	public float HighToLowTime;
	public float stableFlyHighTime;
	public float stableFlyLowTime;
	
	//计算飞行速度
	private float highRate;
	private float lowRate;
	private FlyingClowAnimator clowAnimator;
	private FlyingAction flyAction;
	// Use this for initialization
	void Start () 
	{  
		InitBarrier();
		DisplayBody(false,true,true);
		flyAction = IdleGameObject.GetComponent<FlyingAction>();
		
		if( LowToHighTime!= 0)
		{
			// Rate is height per second: with a max of 6, a min of 2 and LowToHighTime of 2, it
			// rises 2 units per second. A time of zero gives a rate of 0 instead of dividing by
			// zero.
			highRate=(maxHeight-minHeight)/LowToHighTime;
		}else
		{
			highRate=0;
		}
		
		if( HighToLowTime!= 0)
		{
			lowRate=(maxHeight-minHeight)/HighToLowTime;
		}else
		{
			lowRate=0;
		}
		
		if (flyAction)
		{
			flyAction.Apply(this);
		}
		
		DisplayBody(true,true,true);
		_status = status._flyHigh;
		clowAnimator = m_model.GetComponent<FlyingClowAnimator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		//在游戏结束的时候会调用动画，动画更改高度，为避免bug更改高度
		if(PlayerShoot.instance.isDeadOrEnd())return;
		// A negative normalized z on the player-to-barrier vector puts the barrier behind the
		// player, so it is destroyed after 0.2 seconds.
		Vector3 toward_barrier = _transform.position - ShootManager.instance.playerTransform.position;
		//玩家与障碍物发生交错时，障碍物销毁
		if(toward_barrier.normalized.z<0)
		{
			 GameObject.Destroy(this.gameObject,0.2f);
			 return;
		}
		switch (_status)
        {
		case status._flyHigh:
			FlyFromLowToHigh(toward_barrier);
			break;
		case status._stableFlyHigh:	
			StableFlyHigh(toward_barrier);
			break;
		case status._flyLow:
			FlyFromHighToLow(toward_barrier);
			break;
		case status._stableFlyLow:
			StableFlyLow(toward_barrier);
			break;	
		case status._dead:
			CustomDead();
			break;
		}
	}
	
	//飞行动作  飞行增加
	void FlyFromLowToHigh(Vector3 toward_barrier)
	{
		if(toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning())		
		{
			countTime += Time.deltaTime;
			clowAnimator.SetFlyHighState();
			// flyHeight starts at the float default of 0, so the first climb reaches highRate ×
			// LowToHighTime = max − min (4 with the numbers above) before snapping to maxHeight.
			flyHeight += highRate * Time.deltaTime;
			
			if(flyAction)
			{
				flyAction.ExecuteFlying(this, flyHeight);
			}
			if(countTime >= LowToHighTime)
			{
				countTime = 0.0f;
				_status = status._stableFlyHigh;
				// Snapping to the exact bound removes drift from uneven frame times before the
				// next phase begins.
				flyHeight = maxHeight;
			}
		}
	}
	//飞行动作  飞行减少
	void FlyFromHighToLow(Vector3 toward_barrier)
	{
		if(toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning())
		{
			clowAnimator.SetFlyLowState();
			countTime += Time.deltaTime;
			flyHeight -= lowRate* Time.deltaTime;
			
			if(flyAction)
				flyAction.ExecuteFlying(this,flyHeight);
			
			if(countTime >= HighToLowTime)
			{
				countTime = 0.0f;
				_status = status._stableFlyLow;
				flyHeight = minHeight;
			}
		}
	}
	//稳定高飞
	void StableFlyHigh(Vector3 toward_barrier)
	{
		if(toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning())
		{
			if (flyAction)
				flyAction.ExecuteStableFlying(this,maxHeight);
			countTime += Time.deltaTime;
			if(countTime >= stableFlyHighTime)
			{
				countTime = 0.0f;
				_status = status._flyLow;
				// The animator bools are cleared before the descent, so the high flag is off when
				// SetFlyLowState is set next.
				clowAnimator.ClearAllState();
			}
			
		}
	}
	//稳定低飞
	void StableFlyLow(Vector3 toward_barrier)
	{
		if(toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning())
		{
			if(flyAction)
				flyAction.ExecuteStableFlying(this,minHeight);
			
			countTime += Time.deltaTime;
			
			if(countTime >= stableFlyLowTime)
			{
				countTime = 0.0f;
				_status = status._flyHigh;
				clowAnimator.ClearAllState();
			}
		}
	}
	
	protected override void CustomDie()
	{
		base.CustomDie();
		// After this, Update calls CustomDead on every frame until the object is destroyed after
		// deadTime.
		_status = status._dead;
	}
	//死亡状态，播放死亡动作
	protected override void CustomDead()
	{
		if(clowAnimator)
		{
			clowAnimator.ClearAllState();
			clowAnimator.SetDead();
		}
		DisplayBody(false, true,true);
        DisplayHpBar(false);
		Destroy(this.gameObject,barrierData.deadTime);
	}
	
	private enum status
	{
		_flyHigh,
		_stableFlyHigh,
		_flyLow,
		_stableFlyLow,
		_dead,
	}
}
