/*
 * Drives one row of a reward-progress list. Init caches the widgets, then setRewardInfo picks a
 * progress check from the thousands part of the entry's ID. Each check does one of three things:
 * it marks the entry as already claimed, shows it as claimable and wires the button to GetReward,
 * or shows partial progress on the slider. GetReward grants the reward dictionary, records
 * completion and saves. Init must run before any check, because the checks read happyTimeInfo and
 * the cached widgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHappyTimeItem : MonoBehaviour
{
	/// <summary>
	/// Button captions: StrReward when the goal is met but not yet claimed, StrRewardFinish once
	/// claimed, and StrRewardNotGet while progress is short.
	/// </summary>
	public const string StrReward = "领取";
	public const string StrRewardFinish = "已领取";
	public const string StrRewardNotGet = "未达成";

	private HappyTimeInfo happyTimeInfo;
	private UILabel rewardRequire;
	private UISprite rewardContent;
	private UILabel rewardButton;
	private UISlider slider;
	private UILabel sliderLabel;
	private UILabel rewardNumber;

	/// <summary>
	/// Reward entries from the base data, keyed by item or fragment code with the amount as the
	/// value. Init reads them for the count label and GetReward reads them to grant.
	/// </summary>
	private Dictionary<int, int> rewardDic = new Dictionary<int, int>();

	/// <summary>
	/// Caches the child widgets by name. Init calls it directly so the references exist even if
	/// Init runs before Unity's own Start; it has no guard, so the lookups simply run again.
	/// </summary>
	void Start()
	{
		rewardRequire = GenericHelper.FindChildWidgetByName<UILabel> (gameObject, "RewardRequire", true);
		// The count label sits under RewardContent, whose own UISprite shows the reward icon.
		GameObject rewardConent = GenericHelper.FindChildByName (gameObject, "RewardContent", true);
		rewardNumber = GenericHelper.FindChildWidgetByName<UILabel> (rewardConent, "LabelNumber", true);
		rewardContent = rewardConent.GetComponent<UISprite>();
		rewardButton = GenericHelper.FindChildWidgetByName<UILabel> (gameObject, "RewardButton", true);
		slider =  GenericHelper.FindChildWidgetByName<UISlider>(gameObject,"Slider",true);
		sliderLabel = GenericHelper.FindChildWidgetByName<UILabel> (gameObject, "SliderLabel", true);
	}

	public void Init(HappyTimeInfo info)
	{
		Start ();
		happyTimeInfo = info;
		rewardDic = happyTimeInfo.GetBaseData().reward;
		rewardRequire.text = happyTimeInfo.GetDesc ();
		rewardContent.spriteName = happyTimeInfo.GetRewardContent ();

		// Each pass overwrites the label, so with a single reward entry of amount 50 it reads X50.
		foreach (KeyValuePair<int,int> pair in rewardDic) 
		{
			rewardNumber.text = string.Format("X{0}",pair.Value);
		}
		setRewardInfo();
	}

	void setRewardInfo()
	{
		// The thousands part of the ID selects the check: ID 2003 gives 2, the weapon check, and
		// IDs from 4000 up update none of the widgets here.
		int EnumKinds = happyTimeInfo.ID / 1000;

		if (EnumKinds == 0) 
		{
			InfoAboutRoleUpgrade();
		} 
		else if (EnumKinds == 1) 
		{
			InfoAboutGameScore ();
		} 
		else if (EnumKinds == 2) 
		{
			InfoAboutWeaponUpgrade ();
		} 
		else if (EnumKinds == 3) 
		{
			InfoAboutDecoration();
		}
	}

	/// <summary>
	/// Progress is the highest level among the user's roles, measured against the target.
	/// </summary>
	void InfoAboutRoleUpgrade()
	{
		bool RewardIsGet = JudgeGetRewardOrNot ();
		if (RewardIsGet) 
		{
			int targetNumber = happyTimeInfo.GetTarget();
			slider.value = 1;
			sliderLabel.text = string.Format("{0}/{1}",targetNumber,targetNumber);
			rewardButton.text = StrRewardFinish;
		}
		else 
		{
			int roleNumber = GameDataMng.UserInfo.userRoles.Count;
			int currentMaxLevel = 0;
			// currentMaxLevel tracks the highest level seen so far and the widgets are rewritten
			// on each pass. With target 10 and levels 3, 7, 5 the row ends at 7/10 with slider
			// 0.7. The first role at or above the target makes the entry claimable and stops the
			// loop.
			for(int index = 0;index<roleNumber;index++)
			{
				int roleLevel = GameDataMng.UserInfo.userRoles[index].Level;
				int target = happyTimeInfo.GetTarget();
				if(roleLevel > currentMaxLevel)
				{
					currentMaxLevel = roleLevel;
				}
				if(roleLevel >= target)
				{
					rewardButton.text = StrReward;
					slider.value = 1;
					sliderLabel.text = string.Format("{0}/{1}",target,target);
					// onClick is assigned rather than added, so repeated Init calls leave a single
					// handler.
					UIEventListener.Get(rewardButton.gameObject).onClick = GetReward;
					break;
				}
				else
				{
					slider.value = (float)currentMaxLevel/target;
					sliderLabel.text = string.Format("{0}/{1}",currentMaxLevel,target);
					rewardButton.text = StrRewardNotGet;
				}
			}
		}
	}

	/// <summary>
	/// Same pattern as the role check, using the best ScoreHistory among rankInfos.
	/// </summary>
	void InfoAboutGameScore()
	{
		bool RewardIsGet = JudgeGetRewardOrNot ();
		if (RewardIsGet) 
		{
			int targetNumber = happyTimeInfo.GetTarget();
			slider.value = 1;
			sliderLabel.text = string.Format("{0}/{1}",targetNumber,targetNumber);
			rewardButton.text = StrRewardFinish;
		}
		else 
		{
			int scoreNumber = GameDataMng.UserInfo.rankInfos.Count;
			int targetNumber = happyTimeInfo.GetTarget();
			int currentMaxScore = 0;
			for(int index = 0;index<scoreNumber;index++)
			{
				int score = GameDataMng.UserInfo.rankInfos[index].ScoreHistory;
				if(score > currentMaxScore)
				{
					currentMaxScore = score;
				}
				if(score >= targetNumber)
				{
					rewardButton.text = StrReward;
					slider.value = 1;
					sliderLabel.text = string.Format("{0}/{1}",targetNumber,targetNumber);
					UIEventListener.Get(rewardButton.gameObject).onClick = GetReward;
					break;
				}
				else
				{
					slider.value = (float)currentMaxScore/targetNumber;
					sliderLabel.text = string.Format("{0}/{1}",currentMaxScore,targetNumber);
					rewardButton.text = StrRewardNotGet;
				}
			}
		}
	}

	void InfoAboutWeaponUpgrade()
	{
		bool RewardIsGet = JudgeGetRewardOrNot ();
		if (RewardIsGet) 
		{
			int targetNumber = happyTimeInfo.GetTarget();
			slider.value = 1;
			sliderLabel.text = string.Format("{0}/{1}",targetNumber,targetNumber);
			rewardButton.text = StrRewardFinish;
		}
		else 
		{
			int targetNumber = happyTimeInfo.GetTarget();
			int currentMaxLevel = 0;
			// Same pattern over the values of userWeapons, comparing each weapon's Level.
			foreach(KeyValuePair<int,WeaponInfo> pair in GameDataMng.UserInfo.userWeapons)
			{
				int weaponLevel = pair.Value.Level;
				if(weaponLevel > currentMaxLevel)
				{
					currentMaxLevel = weaponLevel;
				}
				if(weaponLevel >= targetNumber)
				{
					rewardButton.text = StrReward;
					slider.value = 1;
					sliderLabel.text = string.Format("{0}/{1}",targetNumber,targetNumber);
					UIEventListener.Get(rewardButton.gameObject).onClick = GetReward;
					break;
				}
				else
				{
					slider.value = (float)currentMaxLevel/targetNumber;
					sliderLabel.text = string.Format("{0}/{1}",currentMaxLevel,targetNumber);
					rewardButton.text = StrRewardNotGet;
				}
			}
		}
	}

	void InfoAboutDecoration()
	{
		bool RewardIsGet = JudgeGetRewardOrNot ();
		if (RewardIsGet) 
		{
			int targetNumber = happyTimeInfo.GetTarget ();
			slider.value = 1;
			sliderLabel.text = string.Format("{0}/{1}", targetNumber, targetNumber);
			rewardButton.text = StrRewardFinish;
		}
		else 
		{
			// Here targetNumber holds the owned decoration count and currentNumber the goal; 3
			// owned of 5 shows 3/5 with slider 0.6.
			int targetNumber = GameDataMng.UserInfo.decorationInfos.Count;
			int currentNumber = happyTimeInfo.GetTarget ();
			if(targetNumber >= currentNumber)
			{
				rewardButton.text = StrReward;
				slider.value = 1;
				sliderLabel.text = string.Format ("{0}/{1}", currentNumber, currentNumber);
				UIEventListener.Get (rewardButton.gameObject).onClick = GetReward;
			}
			else
			{
				slider.value = (float)targetNumber / currentNumber;
				sliderLabel.text = string.Format ("{0}/{1}", targetNumber, currentNumber);
				rewardButton.text = StrRewardNotGet;
			}
		}
	}

	/// <summary>
	/// The claimed state comes only from the info's completeMission flag.
	/// </summary>
	bool JudgeGetRewardOrNot()
	{
		return happyTimeInfo.completeMission;
	}

	void GetReward(GameObject go)
	{
		// Completion is stamped with the server's current second before anything is granted.
		happyTimeInfo.Complete (ServerTime.CurrentSecond);
		rewardButton.text = StrRewardFinish;
		// Clearing the handler keeps a second click from granting again.
		UIEventListener.Get (rewardButton.gameObject).onClick = null;
		GameRuntimeData.happyTimeInfo = happyTimeInfo;
		// Keys under 1000 are items added directly, and item key 2 is also reported through
		// OnReward. Keys over 1000 are fragments whose kind is the key modulo 1000, so 1005 adds
		// fragments of kind 5. A key of exactly 1000 matches neither branch.
		foreach (KeyValuePair<int, int> pair in rewardDic)
		{
			if (pair.Key < 1000) 
			{
				if(pair.Key == 2)
				{
					TalkingDataHelper.OnReward (pair.Value, "七日狂欢奖励");
				}
				UserInfoUtil.AddItem (pair.Key, pair.Value);
			}
			else if(pair.Key > 1000)
			{
				int kind = pair.Key % 1000;
				UserInfoUtil.AddFragment(kind, pair.Value);
			}
		}
		// The switch to the draw-star state is passed as the callback of Save.
		UserInfoUtil.Save(delegate() {
			UIStateManager.share.ToStateDrawStar ();
		});
	}
}
