/*
 * Tracks the new-player tutorial steps. The Share singleton builds a fixed table of local step
 * configs the first time it is read. Per-step progress records (start, success, num) live in
 * UserInfoUtil's guide list, or in a local list when mDebug is set. Callers ask CheckGuide whether
 * a step may be shown. The input handlers (OnClick, OnSlide, OnPress, OnKeyEvent) then call
 * FinishGuide, which marks the record done, pushes it through UserInfoUtil.UpdateGuideInfo and,
 * for a step flagged as the end of a group, finishes the parent step too, before PlayerGuideMain
 * removes the prompt.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using PathologicalGames;

public class GuideManager   {
	
	/// <summary>
	/// Private, so instances come only from Share; a new manager starts with no guide in progress.
	/// </summary>
	private GuideManager()
	{
		mIsGuiding = false;
		
	}

	/// <summary>
	/// When true, every lookup and change goes to mDebugGuide instead of UserInfoUtil, and
	/// FinishGuide skips UpdateGuideInfo.
	/// </summary>
	bool mDebug = false;
	protected static GuideManager mShare = null;
	
	/// <summary>
	/// These values are the step ids stored in configs and records. Members after Null count up
	/// from 1, so FirstChooseMode is 5, SecondChooseMode is 26 and end_guide is 30.
	/// </summary>
	public enum GuideType : int
	{
		Null = 0,
		GuideFirstBattle,	//首次战斗
		GuideFirstBattleInShoot,	//首次战斗射击部分
		GuideFirstBattleInBalcony,//引导首次战斗平地滑板阳台
		GuideFirstBattleInSkating,	//引导首次战斗平地滑板滑板部分
		FirstChooseMode,	//第一次选择无尽模式
		ChooseInfiniteMode,	//第一次选择无尽模式
		FirstBuyItem,	//第一次买道具
		StartInfiniteGame,  //第一次开始无尽模式
		EnterHomepage,//引导进入主页
		EnterCharacterUp,//引导进入升级界面
		EnterWeapon,//引导进入装备界面
		EnterTreasure,//引导进入武装界面
		DecorationIcon,//进入时装界面猫咪图标
		EnterDecorationInfo,//进入时装详情
		EquipDecoration,//装备时装
		FirstBattleMovingLeft,	//第二轮开始战斗射击部分&平地滑板
		FirstBattleMovingRight,	//第二轮开始战斗射击部分&平地滑板
		FirstBattleControlJump,	//第二轮开始战斗射击部分&平地滑板
		FirstUseHeavyWeapon,	//第二轮开始战斗射击部分&平地滑板
		ControllingJumpInBalcony,//阳台跳跃操作引导
		MovingSlideInBalcony,//阳台滑动引导
		MovingLeftInSkating,//平地滑板左滑引导
		MovingRightInSkating,//平地滑板右滑引导
		ControllingJumpInSkating,//平地滑板跳跃引导
		MovingSlideInSkating,//平地滑板滑铲引导
		SecondChooseMode,  //第二次开始
		ChooseFiniteMode,  //选择有限模式
		ChooseFiniteStage,	//选择有限模式操作
		StartFiniteGame,	//选择有限模式开始游戏
		end_guide,
	}
	
	private bool firstlogin = true;
	
	public static GuideManager Share
	{
		get
		{
			// The first access sets firstlogin from whether any guide records already exist. The
			// count is read before InitGuideDatum, which calls UserInfoUtil.AddGuideInfo for every
			// step.
			if (mShare == null)
				{
					mShare = new GuideManager();
					if(UserInfoUtil.GetGuideInfo().Count > 0){
						mShare.firstlogin = false;
					}else{
						mShare.firstlogin = true;
					}
					mShare.InitGuideDatum();
			}
			return mShare;
		}
		set 
		{ 
			mShare = value; 
		}
	}
	List<Int32> checkFinishIds = new List<Int32>();
	/// <summary>
	/// Registers one step. parentid is the group the step belongs to, which FinishGuide walks up to
	/// when end is 1. sucessid is the single prerequisite that must have succeeded before
	/// CheckGuide allows the step; Null leaves the list empty. max is the number of completions
	/// allowed, and 0 blocks the step. A fresh record with start 1, success 0 and num 0 is also
	/// handed to UserInfoUtil.
	/// </summary>
	void AddGuideData(GuideType id, GuideType parentid, GuideType sucessid, Int32 max, Int32 end)
	{
		stGuide newInfo = new stGuide();
		newInfo.id = (Int32)id;
		newInfo.parentId = (Int32)parentid;
		newInfo.sucessIds = new List<Int32>();
		if ((Int32)sucessid > 0)
			newInfo.sucessIds.Add((Int32)sucessid);
		newInfo.max = max;
		newInfo.end = end;
		mGuideData.Add(newInfo);
		
		Guide newServerInfo = new Guide();
		newServerInfo.id = (Int32)id;
		newServerInfo.start = 1;
		newServerInfo.success = 0;
		newServerInfo.num = 0;
		UserInfoUtil.AddGuideInfo(newServerInfo);
	}
	
	public bool mIsGuiding = false;
	
	//测试使用
	List<Guide> mDebugGuide = new List<Guide>();
	
	List<stGuide> mGuideData = new List<stGuide>();
	
	/// <summary>
	/// Builds 29 step configs. The four top-level groups (GuideFirstBattle and its shoot, balcony
	/// and skating parts) have parent Null. The rest form chains in which each step needs the
	/// previous one to succeed, such as FirstChooseMode, ChooseInfiniteMode, FirstBuyItem,
	/// StartInfiniteGame, with end 1 on the last step. A second call appends duplicates, and
	/// GetLocalGuide then returns the first match.
	/// </summary>
	public void InitGuideDatum()
	{
		AddGuideData(GuideType.GuideFirstBattle, GuideType.Null, GuideType.Null, 1, 0);
		AddGuideData(GuideType.GuideFirstBattleInShoot, GuideType.Null, GuideType.Null, 1, 0);
		AddGuideData(GuideType.GuideFirstBattleInBalcony, GuideType.Null, GuideType.Null, 1, 0);
		AddGuideData(GuideType.GuideFirstBattleInSkating, GuideType.Null, GuideType.Null, 1, 0);
		
		AddGuideData(GuideType.FirstChooseMode, GuideType.GuideFirstBattle, GuideType.Null, 1, 0);
		AddGuideData(GuideType.ChooseInfiniteMode, GuideType.GuideFirstBattle, GuideType.FirstChooseMode, 1, 0);
		AddGuideData(GuideType.FirstBuyItem, GuideType.GuideFirstBattle, GuideType.ChooseInfiniteMode, 1, 0);
		AddGuideData(GuideType.StartInfiniteGame, GuideType.GuideFirstBattle, GuideType.FirstBuyItem, 1, 1);
		
		AddGuideData(GuideType.SecondChooseMode, GuideType.GuideFirstBattle, GuideType.StartInfiniteGame, 1, 0);
		AddGuideData(GuideType.ChooseFiniteMode, GuideType.GuideFirstBattle, GuideType.SecondChooseMode, 1, 0);
		AddGuideData(GuideType.ChooseFiniteStage, GuideType.GuideFirstBattle, GuideType.ChooseFiniteMode, 1, 0);
		AddGuideData(GuideType.StartFiniteGame, GuideType.GuideFirstBattle, GuideType.ChooseFiniteStage, 1, 1);
		
		AddGuideData(GuideType.DecorationIcon, GuideType.GuideFirstBattle, GuideType.Null, 1, 0);
		
		AddGuideData(GuideType.EnterDecorationInfo, GuideType.GuideFirstBattle, GuideType.DecorationIcon, 1, 0);
		AddGuideData(GuideType.EquipDecoration, GuideType.GuideFirstBattle, GuideType.EnterDecorationInfo, 1, 1);
		AddGuideData(GuideType.EnterHomepage, GuideType.GuideFirstBattle, GuideType.Null, 1, 1);
		AddGuideData(GuideType.EnterCharacterUp, GuideType.GuideFirstBattle, GuideType.Null, 1, 1);
		
		AddGuideData(GuideType.EnterWeapon, GuideType.GuideFirstBattle, GuideType.Null, 1, 1);
		AddGuideData(GuideType.EnterTreasure, GuideType.GuideFirstBattle, GuideType.Null, 1, 1);

		AddGuideData(GuideType.FirstBattleMovingLeft, GuideType.GuideFirstBattleInShoot, GuideType.Null, 1, 0);
		AddGuideData(GuideType.FirstBattleMovingRight, GuideType.GuideFirstBattleInShoot, GuideType.FirstBattleMovingLeft, 1, 0);
		AddGuideData(GuideType.FirstBattleControlJump, GuideType.GuideFirstBattleInShoot, GuideType.FirstBattleMovingRight, 1, 0);
		AddGuideData(GuideType.FirstUseHeavyWeapon, GuideType.GuideFirstBattleInShoot, GuideType.FirstBattleControlJump, 1, 1);
		
		AddGuideData(GuideType.MovingLeftInSkating, GuideType.GuideFirstBattleInSkating, GuideType.Null, 1, 0);
		AddGuideData(GuideType.MovingRightInSkating, GuideType.GuideFirstBattleInSkating, GuideType.MovingLeftInSkating, 1, 0);
		AddGuideData(GuideType.ControllingJumpInSkating, GuideType.GuideFirstBattleInSkating, GuideType.MovingRightInSkating, 1, 0);
		AddGuideData(GuideType.MovingSlideInSkating, GuideType.GuideFirstBattleInSkating, GuideType.ControllingJumpInSkating, 1, 1);
		AddGuideData(GuideType.ControllingJumpInBalcony, GuideType.GuideFirstBattleInBalcony, GuideType.Null, 1, 0);
		AddGuideData(GuideType.MovingSlideInBalcony, GuideType.GuideFirstBattleInBalcony, GuideType.ControllingJumpInBalcony, 1, 1);
		
		
		// These numbers follow the enum's numbering: 5 to 8 are the infinite-mode chain, 26 to 29
		// the finite-mode chain, 13 to 15 the decoration steps, 16 to 25 the battle control steps,
		// and 30 is end_guide.
		checkFinishIds.Add(5);//首次战斗
		checkFinishIds.Add(6);
		checkFinishIds.Add(7);
		checkFinishIds.Add(8);
		
		checkFinishIds.Add(26);//第二次战斗
		checkFinishIds.Add(27);
		checkFinishIds.Add(28);
		checkFinishIds.Add(29);
		
		checkFinishIds.Add(13);//时装
		checkFinishIds.Add(14);
		checkFinishIds.Add(15);

		checkFinishIds.Add(9);//主页
		
		checkFinishIds.Add(10);//升级
		
		checkFinishIds.Add(11);//装备

		checkFinishIds.Add(12);//武装
		
		
		checkFinishIds.Add(16);//射击部分引导
		checkFinishIds.Add(17);
		checkFinishIds.Add(18);
		checkFinishIds.Add(19);
		
		checkFinishIds.Add(22);//平地滑板引导
		checkFinishIds.Add(23);

		checkFinishIds.Add(24);
		checkFinishIds.Add(25);

		checkFinishIds.Add(20);//阳台引导教程
		checkFinishIds.Add(21);//阳台滑动引导

		checkFinishIds.Add(30);//结束
	}


	public void OnCheckGuideFinish(Int32 id){
		FinishGuide(id);
	}
	
	public Int32 CurType {
		
		get { 
			
			return mCurType; 
		}
		set { 
			
			mCurType = value;
		}
	}
	public bool IsGuiding{
		get{
			return mIsGuiding;
		}
		set{
			mIsGuiding = value;
		}
	}
	public bool isfirstlogin{
		get{
			return firstlogin;
		}
	}
	public void setfirstlogin(bool first){
		firstlogin = first;
	}
	
	/// <summary>
	/// Linear search of the local configs; returns null for an id that was never registered,
	/// including 0.
	/// </summary>
	private stGuide GetLocalGuide(Int32 id)
	{
		stGuide result = null;
		foreach (stGuide info in mGuideData) {
			if (info.id == id) {
				result = info;
				break;
				}
		}
		return result;
	}

	/// <summary>
	/// Returns the progress record for id from the active list, or null if no record exists yet.
	/// </summary>
	public Guide GetServerGuide(Int32 id)
	{
		List<Guide> guideInfo = null;
		if (mDebug)
			guideInfo = mDebugGuide;
		else
			guideInfo = UserInfoUtil.GetGuideInfo();
		
		Guide result = null;
		foreach (Guide info in guideInfo) {
			if (info.id == id) {
				result = info;
				break;
				}
		}
		return result;
	}
	
	
	private void AddServerGuide(Guide result)
	{
		List<Guide> guideInfo = null;
		if (mDebug)
			guideInfo = mDebugGuide;
		else
			guideInfo = UserInfoUtil.GetGuideInfo();
		guideInfo.Add(result);
	}
	
	/// <summary>
	/// Does nothing for an unknown id. Otherwise it creates the record if missing and sets num and
	/// start to 1. success becomes 1 when num reaches max, which always holds for the max values
	/// used here: 1 normally, or 0 after DisableGroupGuide.
	/// </summary>
	private void FinishGuide(Int32 id)
	{
		stGuide cfg = GetLocalGuide(id);
		if (cfg == null)
			return;
		
		Guide info = GetServerGuide(id);
		if (info == null) {
			info = new Guide();
			AddServerGuide(info);
			}
		info.id = id;
		info.num = 1;
		info.start = 1;
		if (info.num >= cfg.max)
			info.success = 1;
		else
			info.success = 0;
		
		// The in-progress flag is cleared even when the step sits in the middle of a chain.
		mIsGuiding = false;
		// A new Guide is built here, so the update carries the values as they stand at this
		// moment.
		if (!mDebug)
			UserInfoUtil.UpdateGuideInfo(new Guide(){id = cfg.id, start = info.start, success = info.success, num = info.num});
		
		// Closes the group. For example, FirstUseHeavyWeapon has end 1, so it also finishes
		// GuideFirstBattleInShoot; that parent has end 0, so the recursion stops there. Top-level
		// steps have parent 0 and never recurse.
		if (cfg.end == 1) {
			Int32 parentid = cfg.parentId;
			if (parentid > 0) {
				FinishGuide(parentid);
			}
		}
	}
	
	/// <summary>
	/// Marks every record in the active list as succeeded in memory; nothing is sent through
	/// UpdateGuideInfo.
	/// </summary>
	public void FinishAllGuide()
	{
		List<Guide> guideInfo = null;
		if (mDebug)
			guideInfo = mDebugGuide;
		else
			guideInfo = UserInfoUtil.GetGuideInfo();
			
		foreach (Guide info in guideInfo) {
			info.num = 1;
			info.start = 1;
			info.success = 1;
			}
	}
	
	
	
	
	
	private Int32 mCurType = 0;
	
	///onslide
	public void OnSlide(GuideType type)
	{
		// Null (0) is ignored; any other step is finished and its prompt removed.
		Int32 type1 = (Int32)type;
		if (type1 > 0) {
			FinishGuide(type1);
			PlayerGuideMain.share.DestroyNewPlayerGuide(type1);
			}
	}
	
	///onclik
	public void OnClick(Int32 id)
	{
		FinishGuide(id);
		PlayerGuideMain.share.DestroyNewPlayerGuide(id);
	}
	
	///onkey
	public void OnKeyEvent(GameObject go, KeyCode key)
	{
		// Only Space or joystick button 0 counts. Get adds a GuideClickEvent when the object lacks
		// one, and its id then defaults to 0. That id matches no config, so FinishGuide does
		// nothing, but DestroyNewPlayerGuide still receives 0.
		if ((key == KeyCode.Space) || (key == KeyCode.JoystickButton0)) {
			GuideClickEvent evnt = GuideClickEvent.Get(go);
			if (evnt != null) {
				Int32 id = evnt.id;
				FinishGuide(id);
				PlayerGuideMain.share.DestroyNewPlayerGuide(id);
				}
			}
	}
	
	///onpress
	public void OnPress(GameObject go, bool state)
	{
		// state is not read, so every call, press or release, finishes the step named by the
		// object's GuideClickEvent.
		GuideClickEvent evnt = GuideClickEvent.Get(go);
		if (evnt != null) {
			Int32 id = evnt.id;
			FinishGuide(id);
			PlayerGuideMain.share.DestroyNewPlayerGuide(id);
			}
	}
	
	/// <summary>
	/// True only if a record exists and its success is above 0; a step with no record reads as not
	/// clicked.
	/// </summary>
	public bool IsClicked(GuideType guideid)
	{
		Int32 id = (Int32)guideid;
		List<Guide> guideInfo = null;
		if (mDebug)
			guideInfo = mDebugGuide;
		else
			guideInfo = UserInfoUtil.GetGuideInfo();
		
		Guide info = null;
		foreach (Guide n in guideInfo) {
			if (n.id == id) {
				info = n;
				break;
				}
		}
		if (info != null && info.success > 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Looks the step up again as parent, then treats every config that shares its parentId as one
	/// group. Each member gets max 0, which makes CheckGuide refuse it, and its record in
	/// GameDataMng.UserInfo.guideInfo is marked succeeded. For example, FirstBattleMovingLeft
	/// disables steps 16 to 19. A top-level step shares parent 0 with the other three groups, so it
	/// disables all four. Returns false only for an unknown id.
	/// </summary>
	public bool DisableGroupGuide(GuideType guideId)
	{
		Int32 id = (Int32)guideId;
		stGuide cfg = GetLocalGuide(id);
		if (cfg == null)
			return false;
		
		stGuide parent = null;
		foreach (stGuide info in mGuideData) {
			if (info.id == id) {
				parent = info;
				break;
				}
		}
		
		if (parent != null){
			foreach (stGuide subInfo in mGuideData) {
				if (subInfo.parentId == parent.parentId){
					subInfo.max = 0;
					Guide serverInfo;
					// TryGetValue leaves serverInfo null when the id has no record, and the check
					// below skips it.
					GameDataMng.UserInfo.guideInfo.TryGetValue(subInfo.id, out serverInfo);
					if (serverInfo != null && serverInfo.success != 1)
						serverInfo.success = 1;
				}
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Decides whether a step may be shown now. It returns false for an unknown id, an already
	/// succeeded step, an unmet prerequisite, max 0, or num already at max.
	/// </summary>
	public bool CheckGuide(GuideType guideid)
	{
		Int32 id = (Int32)guideid;
		List<Guide> guideInfo = null;
		if (mDebug)
			guideInfo = mDebugGuide;
		else
			guideInfo = UserInfoUtil.GetGuideInfo();
		
		stGuide cfg = GetLocalGuide(id);
		if (cfg == null)
			return false;
		
		Guide info = null;
		foreach (Guide n in guideInfo) {
			if (n.id == id) {
				info = n;
				break;
				}
		}
		if (info != null && info.success > 0)
			return false;
		
		// results starts at 1, so a step without prerequisites passes. Each prerequisite must have
		// a record, and that record's success becomes results; a success of 0 or a missing record
		// fails the check. For example, ChooseInfiniteMode passes only once FirstChooseMode has
		// success 1.
		Int32 results = 1;
		foreach (Int32 successId in cfg.sucessIds) {
			Boolean find = false;
			foreach (Guide n1 in guideInfo) {
				if (n1.id == successId) {
					find = true;
					results = n1.success;
					break;
					}
				}
			if (results == 0)
				break;
			if (!find) {
				results = 0;
				break;
				}
		}
		
		if (results == 0)
			return false;
		
		if (cfg.max == 0)
			return false;
		
		if (cfg.max > 0 && info != null && info.num >= cfg.max)
			return false;
		
		// A passing step with no record gets one (start 1, success 0) added to the active list, so
		// later lookups find it.
		if (info == null) {
			info = new Guide(){id = cfg.id, start = 1};
			guideInfo.Add(info);
			}
		
		return true;
	}
	
	/// <summary>
	/// True when UserInfoUtil reports the guide finished and its process value is one less than the
	/// config count, which is 28 with the 29 steps registered here.
	/// </summary>
	public bool CheckFinish()
	{
		return UserInfoUtil.CheckGuideFinish() && mGuideData.Count -1 == UserInfoUtil.GetGuideProcess();
	}
	
	public bool  CheckSuccess(GuideType guideId)
	{
		return true;
	}
	
	
	/// <summary>
	/// Drops the singleton. The next Share read builds a new manager, re-reads firstlogin and
	/// registers every step with UserInfoUtil again.
	/// </summary>
	public void Reset()
	{
		mShare = null;
		System.GC.Collect();
	}
}
