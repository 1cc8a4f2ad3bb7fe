/*
 * Base for UI states that keeps a current and a previous state. ChangeToState leaves the current
 * state, remembers it as last and enters the new one. ToStateLast steps back once, but it does not
 * update mStateLast, so a second call leaves and re-enters that same state.
 */
using UnityEngine;
/**
    用于UI系统的状态抽象父类
    支持链表
*/
public abstract class BaseState : MonoBehaviour 
{
    /**
        保存上一个状态 默认为null
    */
	[HideInInspector]
	public BaseState mStateLast = null;
    /**
        保存当前状态 默认为null
    */
	[HideInInspector]
	public BaseState mStateCurrent = null;
    /**
        保存父状态 默认为null
    */
	[HideInInspector]
	public BaseState mStateParent = null;
    /**
        保存子状态 默认为null
    */
	[HideInInspector]
	public BaseState mStateSave = null;
    /**
        进入状态抽象方法
    */
    public abstract void OnEnter();
    /**
        离开状态抽象方法
    */
	public abstract void OnLeave();
    /**
        更新状态抽象方法
    */
	public abstract void OnUpdate();
    /**
        切换状态
        @param BaseState next 下一个状态类
    */
	public virtual void ChangeToState(BaseState next)
	{
        //判断是否是相同状态
		if (next == mStateCurrent)
			return;

        //判断当前状态是否是空，如果不是离开  当前状态
        if (mStateCurrent != null)
            mStateCurrent.OnLeave();
        //如果没有下一步状态，则将当前状态置为空
        if (next == null)
        {
            // mStateLast is kept as it was, but ToStateLast returns early while the current state
            // is null, so it cannot step back from here.
            mStateCurrent = null;
            return;
        }
        //将maStateLast赋值为mStateCurrent，
        mStateLast = mStateCurrent;
        //赋值mStateCurrent为下一个状态类
        mStateCurrent = next;
        //进入新的当前状态
        mStateCurrent.OnEnter();
	}

    /**
        回到上一个状态
    */
	public void ToStateLast()
	{
        if (mStateCurrent == null)
            return;

        mStateCurrent.OnLeave();

        // If no previous state was recorded, current becomes null and nothing is entered.
        mStateCurrent = mStateLast;

        if (mStateCurrent != null)
            mStateCurrent.OnEnter();
	}
}
