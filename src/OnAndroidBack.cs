/*
 * Handles the Android back key. If any back action has been pushed, the most recent one runs.
 * Otherwise a quit prompt is requested through a Java helper, and a second press within two
 * seconds quits the app.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 安卓手机返回按键事件
/// </summary>
//挂载到游戏载体上
public class OnAndroidBack : MonoBehaviour 
{
	/// <summary>
	/// Static, so pushed actions persist across scenes; PopBackAction on an empty stack throws
	/// InvalidOperationException.
	/// </summary>
	static Stack<Action> backActionStack = new Stack<Action>();
	
	/// <summary>
	/// 给返回按钮添加事件
	/// </summary>
	/// <param name="backAction">Back action.</param>
	public static void PushBackAction(Action backAction){
		backActionStack.Push(backAction);
	}
	
	public static void PopBackAction(){
		backActionStack.Pop();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			//处理游戏内界面的返回
			if(backActionStack.Count != 0){
				// Peek, not Pop: the action stays until its owner pops it, and a null entry still
				// consumes the press.
				Action action = backActionStack.Peek();
				if(action != null){
					action();
				}
				return;
			}
			
			//退出游戏，弹出提示框，如果点击了确定，就退出游戏		
			AndroidJavaClass jc = new AndroidJavaClass("com.lorberen.platform.platHelper");
			jc.CallStatic("QuitGame");
			
			//设置escapeTimes重置方程的值延时时间
			//设置这个重置时间的目的是为避免一次退出游
			//戏出现两次弹出提示框而导致点击一次确定还是弹出一次提示框
			StartCoroutine("resetTimes");
			// The first press raises escapeTimes from 1 to 2. A press before that press's
			// coroutine resets the count two seconds later quits.
			if(escapeTimes>1)
			{
				Application.Quit();
			}
			escapeTimes++;
		}
	}
	
	int escapeTimes=1;
	IEnumerator resetTimes()
	{
		yield return new WaitForSeconds(2);
		escapeTimes = 1;
	}
}
