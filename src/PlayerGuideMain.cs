/*
 * Shows one step of the new-player tutorial at a time and later tears it down again. Callers reach
 * the single instance through share and call InitData with the guide screen, the event transforms
 * and a GuideManager.GuideType. InitData filters the type, builds a PlayerGuide holder object on
 * first use and hands off to SetNewPlayerData, which picks the hint text and six vectors for that
 * type and may freeze the game. DestroyNewPlayerGuide undoes this: it restores Time.timeScale,
 * fires the stored callback once, reports the step to GuideManager and destroys both objects, so
 * the next share access builds a fresh instance.
 */
using UnityEngine;
using System;

public class PlayerGuideMain : MonoBehaviour
{

	/// <summary>
	/// 共享实例，访问该类的共享入口
	/// </summary>
	protected static PlayerGuideMain mShare = null;
	/// <summary>
	/// PlayerGuide component on newPlayerGuideObj; only createPlayerGuidePre assigns it, so
	/// SetNewPlayerData depends on that having run first.
	/// </summary>
	private PlayerGuide guide;
	public PlayerGuide getGuide {
		get { return guide; }
	}
	protected GameObject newPlayerGuideObj;//创建的的newplayerguide节点

	/// <summary>
	/// Guide screen and event transforms saved by InitData and passed unchanged to every
	/// GuidePlayerStep call.
	/// </summary>
	Transform mParent;
	Transform[] mEventTF;
	/// <summary>
	/// Callback built by InitData and run at most once by DestroyNewPlayerGuide.
	/// </summary>
	System.Action mDestoryAction;
	/// <summary>
	/// True while the current step has frozen the game; DestroyNewPlayerGuide reads it to decide
	/// whether to reset Time.timeScale to 1.
	/// </summary>
	bool GameIsPause;

	/// <summary>
	/// 共享的入口, HUD实例
	/// </summary>
	/// <value>
	/// 共享实例
	/// </value>
	public static PlayerGuideMain share {
		get {
			// Lazily creates a GameObject named UserGuide carrying this component; AddComponent
			// runs Awake, which already stores the new instance in mShare.
			if (mShare == null) {
				GameObject obj = new GameObject ();
				mShare = obj.AddComponent<PlayerGuideMain> ();
				obj.name = "UserGuide";
			}
			return mShare;
		}
	}
	/// <summary>
	/// Any instance that wakes, including one placed in a scene, replaces the shared one.
	/// </summary>
	void Awake ()
	{
		mShare = this;
	}
	/// <summary>
	/// 初始化数据
	/// </summary>
	/// <param name="parent">新手引导界面。</param>
	/// <param name="eventTF">事件引导界面 列表（箭头，手指，文本，箭头）</param>
	/// <param name="type">GuideManager.GuideType</param>
	/// <param name="callback">销毁界面时回调，可为空</param>
	/// <param name="destroySelf">销毁时销毁本界面，可为空</param>
	public bool InitData (Transform parent, Transform[] eventTF, GuideManager.GuideType type, Action callback = null, bool destroySelf = false)
	{
		mParent = parent;
		mEventTF = eventTF;
		// Once the user has finished the guide, only types whose integer value is 9 to 25 can
		// still run: with finishGuide set, type 5 returns false here, while type 12 goes on to
		// GuideManager's own check.
		int t = (int)type;
		if (GameDataMng.UserInfo.finishGuide && (t < 9 || t > 25)) {
			return false;
		}
		// GuideManager decides whether this step is due; a false result returns before any guide
		// object is created.
		bool ret = GuideManager.Share.CheckGuide (type);
		if (!ret)
			return false;
		// The holder object is reused across steps until DestroyNewPlayerGuide destroys it.
		if (newPlayerGuideObj == null) {
			createPlayerGuidePre ();
		}
		if (newPlayerGuideObj != null) {
			// The wrapper runs the caller's callback first and then, if destroySelf was set, tears
			// the guide down for the same type id.
			SetNewPlayerData (type, () => {
				if (callback != null) {
					callback ();
				}
				if (destroySelf) {
					DestroyNewPlayerGuide ((int)type); 
				}
			});
		}
		return true;
	}

	/// <summary>
	/// Stores the type id on the PlayerGuide, keeps the callback for DestroyNewPlayerGuide, then
	/// shows the hint that belongs to the type.
	/// </summary>
	void SetNewPlayerData (GuideManager.GuideType type, Action callback = null)
	{
		guide.id = (int)type;
		mDestoryAction = callback;
		bool isneedSetGuide = true;
		bool isGuidePause = false;//引导是否暂停游戏
		// Menu steps (mode, item, stage and decoration screens) keep the game running; battle,
		// skating and balcony swipe and skill steps set both GameIsPause and isGuidePause. Each
		// step passes its text, the saved transforms and six vectors to GuidePlayerStep.
		switch (type) {
		case GuideManager.GuideType.FirstChooseMode:		
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n选择模式", mParent, mEventTF, 
				new Vector3 (32f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-45f, 285f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-40f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.ChooseInfiniteMode:		
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n选择无尽模式", mParent, mEventTF, 
				new Vector3 (40f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-50f, 180f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-35f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = false;
			break;			
		case GuideManager.GuideType.FirstBuyItem:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n购买战前道具", mParent, mEventTF, 
				new Vector3 (90f, -70f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-65f, -175f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-45f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.StartInfiniteGame:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n开始无尽游戏", mParent, mEventTF, 
				new Vector3 (65f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-90f, 230f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-5f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.FirstBattleMovingLeft:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "向左滑", mParent, mEventTF, 
				new Vector3 (-230f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (230f, 285f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-500f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = true;
			isGuidePause = true;
			break;
		case GuideManager.GuideType.FirstBattleMovingRight:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "向右滑", mParent, mEventTF, 
				new Vector3 (320f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-320f, 285f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-500f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = true;
			isGuidePause = true;
			break;
		case GuideManager.GuideType.FirstBattleControlJump:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "向上滑", mParent, mEventTF, 
				new Vector3 (48f, 250f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-50f, -380f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-500f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = true;
			isGuidePause = true;
			break;
		case GuideManager.GuideType.FirstUseHeavyWeapon:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "使用技能", mParent, mEventTF, 
				new Vector3 (60f, -45f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-62f, 203f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = true;
			isGuidePause = true;
			break;
		case GuideManager.GuideType.MovingLeftInSkating:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "向左滑", mParent, mEventTF, 
				new Vector3 (-230f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (230f, 285f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-500f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = true;
			isGuidePause = true;
			break;
		case GuideManager.GuideType.MovingRightInSkating:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "向右滑", mParent, mEventTF, 
				new Vector3 (320f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-320f, 285f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-500f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = true;
			isGuidePause = true;
			break;
		case GuideManager.GuideType.ControllingJumpInSkating:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "向上滑", mParent, mEventTF, 
				new Vector3 (48f, 250f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-50f, -380f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-500f, 0f, 0f), new Vector3 (5f, 2.5f, 0f));
			GameIsPause = true;
			isGuidePause = true;
			break;
		case GuideManager.GuideType.MovingSlideInSkating:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "向下滑", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 400f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-500f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = true;
			isGuidePause = true;
			break;
		case GuideManager.GuideType.ControllingJumpInBalcony:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "向上滑", mParent, mEventTF, 
				new Vector3 (100f, 250f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-100f, 150f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-500f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = true;
			isGuidePause = true;
			break;
		case GuideManager.GuideType.MovingSlideInBalcony:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "向下滑", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 400f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (-500f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = true;
			isGuidePause = true;
			break;		
		case GuideManager.GuideType.SecondChooseMode:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n选择模式", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 250f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (20f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.ChooseFiniteMode:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n选择闯关模式", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 150f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.ChooseFiniteStage:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n进入准备界面", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 185f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.StartFiniteGame:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n进入闯关游戏并结束引导", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 160f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.DecorationIcon:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n进入饰品信息", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 160f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;		
		case GuideManager.GuideType.EnterDecorationInfo:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n查看饰品", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 160f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;			
		case GuideManager.GuideType.EquipDecoration:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n装备饰品", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 160f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.EnterCharacterUp:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n结束查看", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 160f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.EnterWeapon:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n结束查看", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 160f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.EnterTreasure:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n结束查看", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 160f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		case GuideManager.GuideType.EnterHomepage:
			guide.GuidePlayerStep (guide.id, newPlayerGuideObj, "点击这里\n结束查看", mParent, mEventTF, 
				new Vector3 (105f, -40f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (-105f, 160f, 0f), new Vector3 (1f, 1f, 0f), 
				new Vector3 (0f, 0f, 0f), new Vector3 (2.5f, 2.5f, 0f));
			GameIsPause = false;
			break;
		// end_guide and any unlisted type show nothing and do not assign GameIsPause, so the pause
		// check below sees whatever value the previous step left.
		case GuideManager.GuideType.end_guide:
			isneedSetGuide = false;
			break;
		default:
			isneedSetGuide = false;
			break;
		}
		// Only types that showed a hint mark GuideManager as guiding.
		if (isneedSetGuide) {
			GuideManager.Share.IsGuiding = true;
		}
		if (GameIsPause) {
			// Hands GuidePause to pTween.RealtimeTo with the arguments 0.15, 1.0 and 0; GuidePause
			// writes each value it receives into Time.timeScale, and a value of exactly 0 also
			// turns shooter input on.
			StartCoroutine (pTween.RealtimeTo (0.15f, 1.0f, 0f, GuidePause, null));
			if (isGuidePause) {
				// Silences the current weapon's audio for the paused swipe and skill steps; this
				// needs Arsenal to have a current weapon that carries a Weapon component.
				Arsenal.instance.GetCurrentWeapon ().GetComponent<Weapon> ().PauseAudio ();
			}
		}
	}

	/// <summary>
	/// Builds the separate root object named PlayerGuideMain that carries the PlayerGuide
	/// component.
	/// </summary>
	private void createPlayerGuidePre ()
	{ 
		newPlayerGuideObj = new GameObject ("PlayerGuideMain");
		guide = newPlayerGuideObj.AddComponent<PlayerGuide> ();
	}


	/// <summary>
	/// Destroies the PlayerGuide 
	/// </summary>
	public void DestroyNewPlayerGuide (int id)
	{
		// Unfreezes the game only if a step froze it, and clears the flag so GetGamePause reports
		// false afterwards.
		if (GameIsPause) {
			GameIsPause = false;
			Time.timeScale = 1;
		}

		// The callback is detached before it runs because the InitData wrapper with destroySelf
		// calls back into this method; the nested call then finds no callback and cannot start the
		// chain again.
		System.Action destoryAction = mDestoryAction;
		mDestoryAction = null;
		if (destoryAction != null)
			destoryAction ();
		// Reports the finished step to GuideManager and lets the PlayerGuide leave, but only while
		// the guide component exists.
		if (guide != null) {
			GuideManager.Share.OnCheckGuideFinish (id);
			guide.OnLeave ();
		}
		// Clearing the shared reference makes the next share access build a new host instead of
		// returning this one, which is being destroyed.
		if (mShare != null) {
			mShare = null;
		}
		if (null != newPlayerGuideObj) {
			GameObject.Destroy (newPlayerGuideObj);
		}
		// Destroys the host object that carries this component.
		Destroy (gameObject);
	}

	public void OnLeave ()
	{
	}

	/// <summary>
	/// Lets other code ask whether the current guide step has frozen the game.
	/// </summary>
	public bool GetGamePause ()
	{
		return GameIsPause;
	}

	/// <summary>
	/// Value callback for the tween started in SetNewPlayerData; at exactly 0 it enables
	/// ShooterInput while time is stopped.
	/// </summary>
	static void GuidePause (float t)
	{
		Time.timeScale = t;
		if (t == 0) {
			ShooterInput.Instance.AcceptInput = true;
		}
	}
}
