/*
 * Builds one row of a task list from either a TaskInfo or a MissionInfo, and lets the player claim
 * the row's rewards. Each Init overload looks up the child widgets, fills in the name,
 * description, reward icons and counts, and then sets the claim button to one of three states. A
 * click in the ready state gives out the reward dictionary by its key range, saves the user data
 * and opens a reward popup. A TaskInfo claim then switches the enclosing task panel to the daily
 * view. A MissionInfo claim runs Init again on this row.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemTask : MonoBehaviour {
	/// <summary>
	/// Button captions for the three states that SetButton and SetButtonNormalMission choose
	/// between: ready to claim, not finished, and already claimed.
	/// </summary>
	public const string RewardReady = "领取";
	public const string RewardForbid = "未完成";
	public const string RewardOver = "已完成";

	private GameObject contidion = null;
	private UILabel taskName = null;
	private UILabel introduce = null;
	private UISprite icon1 = null;
	private UISprite icon2 = null;
	private UILabel buttonLabel = null;
	private UILabel rateLabel = null;
	private GameObject buttonReward = null;
	private TaskInfo info;
	private MissionInfo infoM;
	/// <summary>
	/// Distance the "Contidion" block is moved left when a row has only one reward.
	/// </summary>
	private float movePos = 150;

	/// <summary>
	/// Looks up child widgets by name each time it is called. Both Init overloads call it first,
	/// because every later step uses these fields.
	/// </summary>
	void InitGameObject () 
	{
		taskName = GenericHelper.FindChildWidgetByName<UILabel> (gameObject, "Name", true);
		introduce = GenericHelper.FindChildWidgetByName<UILabel> (gameObject, "Introduce", true);
		buttonLabel = GenericHelper.FindChildWidgetByName<UILabel> (gameObject, "ButtonLabel", true);
		icon1 = GenericHelper.FindChildWidgetByName<UISprite> (gameObject, "Icon1", true);
		icon2 = GenericHelper.FindChildWidgetByName<UISprite> (gameObject, "Icon2", true);
		buttonReward = GenericHelper.FindChildByName (gameObject, "GetButton", true);
		contidion = GenericHelper.FindChildByName (gameObject, "Contidion", true);
		rateLabel = GenericHelper.FindChildWidgetByName<UILabel>(contidion, "Label", true);
	}

	public void Init(TaskInfo info)
	{
		this.info = info;
		InitGameObject ();

		taskName.text = info.GetName();
		// Each "x" in the condition text becomes the value needed. For example, "Win x games" with
		// 5 needed becomes "Win 5 games".
		introduce.text = info.GetCoditionName().Replace("x", info.GetValueNeed().ToString());

		if (info.GetRewards ().Count == 1) {
			// The -350 guard stops a repeated Init from moving the block twice. For example, x =
			// -300 moves to -450, and a second call then leaves it there.
			if (contidion.transform.localPosition.x > -350)
			{
				contidion.transform.localPosition -= new Vector3(movePos, 0, 0);
			}
		}

		SetIcon();
		SetButton ();
	}

	public void Init(MissionInfo info)
	{
		this.infoM = info;
		InitGameObject ();
		
		taskName.text = info.GetBaseData().name;
		introduce.text = info.GetBaseData().description;
		
		if (info.GetRewards ().Count == 1) {
			// This local lookup hides the field but finds the same "Contidion" child.
			GameObject contidion = GenericHelper.FindChildByName(gameObject, "Contidion", true);
			if (contidion.transform.localPosition.x > -350)
			{
				contidion.transform.localPosition -= new Vector3(movePos, 0, 0);
			}
		}
		
		SetIconNormalMission();
		SetButtonNormalMission();
	}

	void SetIcon()
	{
		icon1.spriteName = info.GetIcons()[0];
		if (info.GetIcons().Count > 1)
		{
			icon2.spriteName = info.GetIcons()[1];
		}
		else
		{
			icon2.gameObject.SetActive(false);
		}

		// Each icon's first child holds its count label. Rewards are written to the labels in
		// dictionary order, so the first reward goes under icon1 and the second under icon2.
		UILabel i1Label = icon1.transform.GetChild(0).GetComponent<UILabel>();
		UILabel i2Label = icon2.transform.GetChild(0).GetComponent<UILabel>();
		List<UILabel> labels = new List<UILabel>();
		labels.Add(i1Label);
		labels.Add(i2Label);
		int idx = 0;
		foreach(KeyValuePair<int,int> pair in info.GetRewards())
		{
			// For example, a reward value of 20 shows as "x20".
			labels[idx].text = "x" + pair.Value;
			idx++;
		}
	}

	void SetButton()
	{
		int target = info.GetValueNeed();
		if (info.isFinish)
		{
			buttonLabel.text = RewardOver;
			// A finished task shows full progress, for example "5/5", and has no click handler.
			rateLabel.text = target + "/" + target;
			UIEventListener.Get (buttonReward).onClick = null;
			return;
		}
		// The amount is below the target, so progress shows as "3/5" and the button does nothing.
		if (info.amount < info.GetValueNeed())
		{
			buttonLabel.text = RewardForbid;
			rateLabel.text = info.amount + "/" + info.GetValueNeed();
			UIEventListener.Get (buttonReward).onClick = null;
			return;
		}
		else
		{
			buttonLabel.text = RewardReady;
			// A claimable task shows target/target, even when the amount is above the target.
			rateLabel.text = target + "/" + target;
			UIEventListener.Get (buttonReward).onClick = delegate(GameObject go){
				SetButtonReward();
			};
		}
	}


	void SetIconNormalMission()
	{
		icon1.spriteName = infoM.GetIcon1();
		if (infoM.GetIcon2 () != null)
		{
			icon2.spriteName = infoM.GetIcon2();
		}
		else
		{
			icon2.gameObject.SetActive(false);
		}
		
		UILabel i1Label = icon1.transform.GetChild(0).GetComponent<UILabel>();
		UILabel i2Label = icon2.transform.GetChild(0).GetComponent<UILabel>();
		
		List<UILabel> labels = new List<UILabel>();
		labels.Add(i1Label);
		labels.Add(i2Label);
		int idx = 0;
		foreach(KeyValuePair<int,int> pair in infoM.GetRewards())
		{
			labels[idx].text = "x" + pair.Value;
			idx++;
		}
	}
	
	void SetButtonNormalMission()
	{
		int target = infoM.GetTarget ();
		// A nonzero LastTime is taken to mean the mission was already claimed. The progress label
		// is left unchanged in that case.
		if (infoM.LastTime != 0)
		{
			UIEventListener.Get (buttonReward).onClick = null;
			buttonLabel.text = RewardOver;
			return;
		}
		if (infoM.Completion < infoM.GetTarget())
		{
			buttonLabel.text = RewardForbid;
			rateLabel.text = infoM.Completion + "/" + target;
			UIEventListener.Get (buttonReward).onClick = null;
			return;
		}
		else
		{
			buttonLabel.text = RewardReady;
			rateLabel.text = target + "/" + target;
			UIEventListener.Get (buttonReward).onClick = GetReward;
		}
	}
	
	/// <summary>
	/// Claims a TaskInfo reward: it grants the items, shows the popup, calls SetKey on the task and
	/// saves. It then finds the ancestor "Panel - Task" and asks its StateTask to switch to the
	/// daily view.
	/// </summary>
	private void SetButtonReward()
	{
		GetRewards (info.GetRewards ());
			
		ShowContentMain ();
		info.SetKey ();
		UserInfoUtil.Save ();

		GameObject state = GenericHelper.GetParentByName (gameObject, "Panel - Task");
		state.GetComponent<StateTask> ().SwitchPanel (UITaskSort.Daily);
	}
	
	/// <summary>
	/// The finish counter is decremented before DelegateGetReward clamps it at zero. After saving,
	/// Init runs again on the same MissionInfo so the row shows the updated state.
	/// </summary>
	public void GetReward(GameObject go)
	{
		GameDataMng.UserInfo.missionFinishNumber--;
		DelegateGetReward ();
		UserInfoUtil.Save ();

		ShowContentNormal ();
		Init (infoM);
	}
	
	private void DelegateGetReward()
	{
		if(GameDataMng.UserInfo.missionFinishNumber < 0)
		{
			GameDataMng.UserInfo.missionFinishNumber = 0;
		}
		// Completion is stamped with server time, not device time.
		int now = ServerTime.CurrentSecond;
		infoM.Complete (now);

		TalkingDataHelper.OnCompletedMission (infoM.GetDesc());
		GetRewards (infoM.GetRewards ());
	}
	
	private void GetRewards(Dictionary<int,int> reward)
	{
		if(reward.Count == 0)
		{
			return;
		}
		foreach(KeyValuePair<int,int> pair in reward)
		{
			// Keys below 100 are ordinary items, and key 2 is also reported to analytics. Keys 101
			// to 999 are buying items with 100 taken off, so 150 becomes item 50. Any other key is
			// a fragment with 1000 taken off, so 1005 becomes fragment 5.
			if (pair.Key < 100)
			{
				if(2 == pair.Key)
				{
					TalkingDataHelper.OnReward(pair.Value, "主线或日常奖励");
				}
				UserInfoUtil.AddItem(pair.Key, pair.Value);
			}
			else if (100 < pair.Key && pair.Key < 1000)
			{
				int key = pair.Key - 100;
				UserInfoUtil.AddBuyingItem(key, pair.Value);
			}
			else
			{
				int key = pair.Key - 1000;
				UserInfoUtil.AddFragment(key, pair.Value);
			}
		}
	}
	
	void ShowContentMain()
	{
		// Both popups use the same prefab, added under the shared UI root. Only the component
		// attached to it differs.
		GameObject showObj = Resources.Load ("UI/Prefab/UIprefab/Panel - GetShowContent") as GameObject;
		GameObject obj = NGUITools.AddChild (SceneState.mUIRoot, showObj);
		
		ShowTask info = obj.AddComponent<ShowTask> ();
		info.Init (this.info);
	}
	
	void ShowContentNormal()
	{
		GameObject showObj = Resources.Load ("UI/Prefab/UIprefab/Panel - GetShowContent") as GameObject;
		GameObject obj = NGUITools.AddChild (SceneState.mUIRoot, showObj);
		
		ShowMissionInfo info = obj.AddComponent<ShowMissionInfo> ();
		info.Init (this.infoM);
	}
}
