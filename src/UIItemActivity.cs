/*
 * Drives one row of the activity panel, which is either a progress-based reward or one day of a
 * monthly sign-in. Init caches the widgets, reads the required value and routes by activity id.
 * Progress activities go through GridItem and GetCondition with a counter from activityRecordInfo;
 * sign-in goes through GetSignCondition with today's day of the month. The click handlers grant
 * whatever the reward field holds through GetRewardByButton, show a popup via ShowContent, save
 * and redraw. The reward field is shared state: GridItem or the sign handlers fill it and
 * GetRewardByButton consumes it, so it must be set before any grant.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIItemActivity : MonoBehaviour
{
	public const string RewardFinish = "已领取";
	public const string RewardNotFinish = "领取";
	public const string RewardNotReady = "未达成";
	/// <summary>
	/// Caption for a missed sign-in day that can still be claimed by paying diamonds.
	/// </summary>
	public const string RepairSgin = "补签";

	private ActivityInfo info;
	private GameObject conditionLabel;
	private GameObject rewardButton;
	private GameObject rewardLabel;
	private GameObject rewardSprite;

	//签到相关
	private GameObject signButton;
	private GameObject signPicture;
	private GameObject signLabel;
	private GameObject signRepairButton;

	/// <summary>
	/// The count this entry requires: the progress goal, or for sign-in the day of the month the
	/// entry stands for.
	/// </summary>
	private int valueNeedUse ;
	private Dictionary<int,int> reward = new Dictionary<int,int>();
	private UIActivity UIActivityScr;
	private void InitGameObject()
	{
		conditionLabel = GenericHelper.FindChildByName (gameObject, "ConditionLabel",true);
		rewardButton = GenericHelper.FindChildByName (gameObject, "RewardButton",true);
		rewardLabel = GenericHelper.FindChildByName (gameObject, "RewardLabel",true);
		rewardSprite = GenericHelper.FindChildByName (gameObject, "Reward",true);

		// The sign and repair buttons are looked up from the AnchorCenter ancestor rather than
		// from this row. Handlers are assigned with =, so the last row to set them owns the click.
		GameObject anchorcenter = GenericHelper.GetParentByName (gameObject, "AnchorCenter");
		GameObject bottom = GenericHelper.FindChildByName (anchorcenter, "bottom",true);
		signButton = GenericHelper.FindChildByName (bottom, "SignButton",true);
		signRepairButton = GenericHelper.FindChildByName (bottom,"SignRepairButton",true);
		signPicture = GenericHelper.FindChildByName (gameObject, "Sprite",true);
		signLabel = GenericHelper.FindChildByName (gameObject , "Label", true);
		// The parent UIActivity is kept so the sign handlers can rebuild the whole list.
		UIActivityScr = GenericHelper.GetParentByName (gameObject , "Content").GetComponent<UIActivity> ();
	}
	
	public void Init(ActivityInfo info)
	{
		InitGameObject ();
		valueNeedUse = info.GetValueNeed ();
		this.info = info;
		
		// Unknown ids leave the row unfilled.
		switch (info.id) 
		{
		case ActivityIDEnums.EVERY_ENERGY:
			GridItem(info,GameDataMng.UserInfo.activityRecordInfo.useEnergy);
			break;
		case ActivityIDEnums.TOTAL_LANDING:
			GridItem(info,GameDataMng.UserInfo.activityRecordInfo.totalityLandDays);
			break;
		case ActivityIDEnums.CHARGE_DIAMOND:
			GridItem(info,GameDataMng.UserInfo.activityRecordInfo.totalityChargeDiamond);
			break;
		case ActivityIDEnums.DRAW_BY_DIAMOND:
			GridItem(info,GameDataMng.UserInfo.activityRecordInfo.drawByDiamondTimes);
			break;
		case ActivityIDEnums.SIGN_IN:
			GetSignCondition (Utility.GetTheDayOfNowMonth());
			break;
		default :
			break;
		}
	}

	public void GridItem(ActivityInfo info,int condition)
	{
		reward = info.GetReward ();
		
		conditionLabel.GetComponent<UILabel> ().text = info.GetIntroduceContent();
		rewardSprite.GetComponent<UISprite> ().spriteName = info.GetIcon1();
		GetCondition (condition);
	}

	/// <summary>
	/// GameRuntimeData.sginRewards, the count of days already claimed, decides which branch a
	/// reachable day takes. isSetRepairButton is a global flag that is reset here and read at the
	/// end.
	/// </summary>
	void GetSignCondition(int signDays)
	{
		UISprite signInImage = GenericHelper.FindChildWidgetByName<UISprite> (gameObject,"Sprite",true);
		signInImage.spriteName = info.GetIcon1 ();
		UILabel amount = GenericHelper.FindChildWidgetByName<UILabel> (signInImage.gameObject,"NumLabel", true);
		UILabel StrForSigh = GenericHelper.FindChildByName (signButton, "Label", true).GetComponent<UILabel> ();
		UILabel StrForRepair = GenericHelper.FindChildByName (signRepairButton, "Label", true).GetComponent<UILabel> ();

		if (GameDataMng.UserInfo.activityRecordInfo.isRewardToday) 
		{
			// The caption turns grey (148/255) when today's claim is already used and white
			// otherwise.
			StrForSigh.color = new Color (148.0f/255.0f,148.0f/255.0f,148.0f/255.0f,1.0f);
		}
		else
		{
			StrForSigh.color = new Color (1.0f,1.0f,1.0f,1.0f);
		}

		foreach (KeyValuePair<int, int> pair in info.GetReward()) 
		{
			amount.text = "x"+pair.Value;
		}

		// Days later than today hide the label and return before any handler is set.
		signLabel.SetActive (signDays >= valueNeedUse);
		GameRuntimeData.isSetRepairButton = false;
		if (!signLabel.activeSelf)
			return;

		GameObject _fx_ui_edge = GenericHelper.FindChildByName(gameObject,"fx_ui_edge",true);
		// With sginRewards 4 and today the 10th, the day-5 entry is the next to claim, day 3 takes
		// the claimed branch, and day 7 takes the repair branch.
		if (GameRuntimeData.sginRewards + 1 == valueNeedUse) 
		{
			if(_fx_ui_edge)
			{_fx_ui_edge.SetActive(true);}

			// If today's claim is used, the next day can only be claimed through repair. Returning
			// here skips the reset at the end, which would otherwise disable the repair button.
			if(!GameDataMng.UserInfo.activityRecordInfo.isRewardToday)
			{
				UIEventListener.Get(signButton).onClick = InitButtonSign;
				signLabel.GetComponent<UILabel>().text = RewardNotFinish;
			}
			else
			{
				GameRuntimeData.isSetRepairButton = true;
				signLabel.GetComponent<UILabel>().text = RepairSgin;
				UIEventListener.Get(signButton).onClick = null;
				StrForRepair.color = new Color (1.0f,1.0f,1.0f,1.0f);
				UIEventListener.Get(signRepairButton).onClick = InitRepairButton;
				return;
			}
		}
		else if (GameRuntimeData.sginRewards + 1 > valueNeedUse) 
		{
			signPicture.GetComponent<UISprite>().color = new Color (100.0f/255.0f,100.0f/255.0f,100.0f/255.0f,255.0f/255.0f);
			signLabel.GetComponent<UILabel>().text = RewardFinish;
		}
		else
		{
			if(_fx_ui_edge)
			{_fx_ui_edge.SetActive(true);}
			GameRuntimeData.isSetRepairButton = true;
			StrForRepair.color = new Color (1.0f,1.0f,1.0f,1.0f);
			signLabel.GetComponent<UILabel>().text = RepairSgin;
			UIEventListener.Get(signRepairButton).onClick = InitRepairButton;
			if(!GameDataMng.UserInfo.activityRecordInfo.isRewardToday)
			{
				// The reward handed out is that of the next unclaimed day, built from sginRewards
				// rather than from this entry.
				reward = new ActivityInfo(info.id, GameRuntimeData.sginRewards).GetReward();
			}
		}

		// No branch enabled repair, so it is disabled and greyed.
		if (!GameRuntimeData.isSetRepairButton) 
		{
			UIEventListener.Get(signRepairButton).onClick = null;
			StrForRepair.color = new Color (148.0f/255.0f,148.0f/255.0f,148.0f/255.0f,1.0f);
		} 


	}

	/// <summary>
	/// The checks run in order: already claimed, finished but unclaimed, counter reaching the goal
	/// (which also sets isFinish in memory), and otherwise partial progress. For example, goal 5
	/// with counter 3 shows 3/5 with slider 0.6.
	/// </summary>
	void GetCondition(int UseUpTimes)
	{
		UILabel activityValue = GenericHelper.FindChildWidgetByName<UILabel> (rewardSprite,"Label",true);
		foreach (KeyValuePair<int,int> pair in info.GetReward()) 
		{
			activityValue.text = "x"+pair.Value;
		}
		
		if (info.isReward) 
		{
			rewardLabel.GetComponent<UILabel>().text = RewardFinish;
			SetSliderFull();
		}
		else if (info.isFinish) 
		{
			rewardLabel.GetComponent<UILabel> ().text = RewardNotFinish;
			SetSliderFull();
			UIEventListener.Get (rewardButton).onClick = InitButton;
		} 
		else if (valueNeedUse <= UseUpTimes) 
		{
			info.isFinish = true; 
			rewardLabel.GetComponent<UILabel>().text = RewardNotFinish;
			SetSliderFull();
			UIEventListener.Get (rewardButton).onClick = InitButton;
		}
		else 
		{
			rewardLabel.GetComponent<UILabel>().text = RewardNotReady;
			SetSliderNotFull(UseUpTimes);
		}
	}

	/// <summary>
	/// The slider and label are optional children, and missing ones are skipped.
	/// </summary>
	void SetSliderFull()
	{
		GameObject valueSlider = GenericHelper.FindChildByName (gameObject, "Slider",true);
		GameObject valueLabel = GenericHelper.FindChildByName (gameObject, "SliderLabel",true);
		if (valueSlider) 
		{
			valueSlider.GetComponent<UISlider>().value = 1;
		}
		if (valueLabel) 
		{
			valueLabel.GetComponent<UILabel>().text =  valueNeedUse+"/" + valueNeedUse;
		}
	}

	void SetSliderNotFull(int useUpTimes)
	{
		GameObject valueSlider = GenericHelper.FindChildByName (gameObject, "Slider",true);
		GameObject valueLabel = GenericHelper.FindChildByName (gameObject, "SliderLabel",true);
		if (valueSlider) 
		{
			valueSlider.GetComponent<UISlider>().value = (float)useUpTimes / (float)valueNeedUse;
		}
		if (valueLabel) 
		{
			valueLabel.GetComponent<UILabel>().text = useUpTimes + "/" + valueNeedUse;
		}
	}

	/// <summary>
	/// isReward blocks a second grant. Setting it before Init redraws the row through the claimed
	/// branch of GetCondition.
	/// </summary>
	void InitButton(GameObject go)
	{
		if (info.isReward) 
		{return ;}
		GetRewardByButton ();
		ShowContent (info);
		info.isReward = true;
		Init (info);
		UserInfoUtil.Save(null);
		UIStateManager.share.ShowCommon (true);
	}

	void InitButtonSign(GameObject go)
	{
		if (info.isReward) 
		{return ;}
		// The grant uses the next unclaimed day's reward, not this entry's.
		ActivityInfo _info1 = new ActivityInfo (info.id, GameRuntimeData.sginRewards);
		reward = _info1.GetReward ();
		GetRewardByButton ();
		ShowContent(_info1);
		// isRewardToday is set before the list is rebuilt so every row redraws with today's claim
		// used.
		GameDataMng.UserInfo.activityRecordInfo.isRewardToday = true;
		info.isReward = true;
		List<ActivityInfo> signInfo = GameRuntimeData.signInfos;
		UIActivityScr.Init (signInfo);
		UserInfoUtil.Save (null);
		UIStateManager.share.ShowCommon (true);
	}

	/// <summary>
	/// Unlike the other handlers there is no isReward check. The grant costs 20 diamonds, which are
	/// taken only when the balance is at least 20.
	/// </summary>
	void InitRepairButton(GameObject go)
	{
		ActivityInfo _info2 = new ActivityInfo (info.id, GameRuntimeData.sginRewards);
		reward = _info2.GetReward ();
		int diamond = GameDataMng.UserInfo.Diamond;
		if (diamond >= 20) 
		{
			UserInfoUtil.UseDiamond(20);
			TalkingDataHelper.OnPurchaseItem(RepairSgin,1,20);
			GetRewardByButton ();
			ShowContent(_info2);
			info.isReward = true;
			List<ActivityInfo> signInfo = GameRuntimeData.signInfos;
			UIActivityScr.Init (signInfo);
			UserInfoUtil.Save (null);
			UIStateManager.share.ShowCommon (true);
		}
		else
		{
			// With too few diamonds nothing is granted or spent, and a single-button message box
			// is shown.
			UIMessageBox.Create(
				new MessageBoxData(){ body = "您钻石不够！", Single = true},null);
		}
	}

	/// <summary>
	/// An empty reward returns without saving. Keys under 100 are items, and key 2 is also reported
	/// through OnReward. Keys 101 to 999 are buying items of kind key − 100, so 105 gives kind 5.
	/// All other keys are fragments of kind key − 1000, so 1003 gives kind 3.
	/// </summary>
	void GetRewardByButton()
	{
		if (reward.Count == 0) 
		{ return;}
		foreach (KeyValuePair<int, int> pair in reward)
		{
			if (pair.Key < 100) 
			{
				if(pair.Key == 2)
				{
					TalkingDataHelper.OnReward(pair.Value,"活动奖励");
				}
				UserInfoUtil.AddItem (pair.Key, pair.Value);
			}
			else if(100 < pair.Key && pair.Key < 1000)
			{
				int kind = pair.Key - 100;
				UserInfoUtil.AddBuyingItem(kind, pair.Value);
			}
			else
			{
				int kind = pair.Key - 1000;
				UserInfoUtil.AddFragment(kind, pair.Value);
			}
		}
		UserInfoUtil.Save(null);
	}

	/// <summary>
	/// The popup prefab is loaded from Resources, parented under the UI root and given a
	/// ShowActivityInfo that displays the passed info.
	/// </summary>
	void ShowContent(ActivityInfo activityInfo)
	{
		Object prefab = Resources.Load("UI/Prefab/UIprefab/Panel - GetShowContent") as GameObject;
		GameObject go = NGUITools.AddChild(SceneState.mUIRoot, prefab as GameObject);
		go.AddComponent<ShowActivityInfo>().Init (activityInfo);
	}
}
