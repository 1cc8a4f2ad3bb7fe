/*
 * Shows one activity page inside a shared panel. Init stores the activity list, hides every child
 * of the bottom bar, sets the two labels from the first entry and then switches on that entry's id
 * to build a scroll list, the first-charge rewards, the power reward or the sign-in list. The
 * claim handlers grant rewards, mark the first entry claimed, call Init again to redraw, and spawn
 * a reward summary before saving user data. listObjs keeps the spawned rows so that each rebuild
 * destroys the previous ones first.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIActivity : MonoBehaviour
{
    public GameObject anchorBottom;
	public GameObject dragObj;
    GameObject activityTimeLabel;
    GameObject introducelabel;
	GameObject chargeButton;
	GameObject powerButton;
    GameObject sginButton;
    GameObject signRepairButton;
	/// <summary>
	/// Rows cloned by CaseCommon and CaseSign; ListClear empties this before each rebuild, so
	/// repeated Init calls don't stack rows.
	/// </summary>
	List<GameObject> listObjs = new List<GameObject>();
	List<ActivityInfo> infos = new List<ActivityInfo>();

    /// <summary>
    /// Turning off all of bottom's children lets each case method switch on only the buttons and
    /// rewards it needs.
    /// </summary>
    void InitButton()
    {
		GameRuntimeData.isSetRepairButton = false;
		
		chargeButton = GenericHelper.FindChildByName(anchorBottom, "ReChargeButton", true);
		powerButton = GenericHelper.FindChildByName(anchorBottom, "PhysicalPowerButton", true);
        sginButton = GenericHelper.FindChildByName(anchorBottom, "SignButton", true);
        signRepairButton = GenericHelper.FindChildByName(anchorBottom, "SignRepairButton", true);
        activityTimeLabel = GenericHelper.FindChildByName(anchorBottom, "ActivityTimeLabel", true);
        introducelabel = GenericHelper.FindChildByName(anchorBottom, "IntroduceLabel", true);
        GameObject bottom = GenericHelper.FindChildByName(anchorBottom, "bottom", true);
        for (int i = 0; i < bottom.transform.childCount; ++i)
        {
            bottom.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The first entry drives the labels and the layout, so infos must hold at least one item; an
    /// id outside 1 to 7 leaves only the two labels set.
    /// </summary>
    public void Init(List<ActivityInfo> infos )
    {
        this.infos = infos;
        InitButton();
        activityTimeLabel.GetComponent<UILabel>().text =  infos[0].GetFirstContent();
        introducelabel.GetComponent<UILabel>().text = infos[0].GetSecondContent();
        
        // Ids 1, 2, 4 and 5 differ only in the scroll object they list into; ids 3, 6 and 7 have
        // layouts of their own.
        switch(infos[0].id) {
        case 1://run
            {
                CaseCommon("ScrollRun");
                break;
            }
        case 2://land
            {
                CaseCommon("ScrollLand");  
                break;
            }
        case 3://首充
            {
                CaseFirstCharge();
                break;
            }
        case 4://充值
            {
                CaseCommon("ScrollRecharge");
                break;
            }
        case 5://抽奖
			{
                CaseCommon("ScrollDraw");
				break;
			}
        case 6:
            {
                CasePower();
                break;
            }
        case 7:
            {
                CaseSign();
                break;
            }
        default:
            break;
        }
    }
    /// <summary>
    /// Activates the named scroll and clones its hidden Item once per activity, so row i shows
    /// infos[i] through its UIItemActivity.
    /// </summary>
    void CaseCommon(string scrollName)
    {
        GameObject s = GenericHelper.FindChildByName(gameObject, scrollName, true);
        GameObject grid = GenericHelper.FindChildByName(s, "Grid", true);
        GameObject item = GenericHelper.FindChildByName(s, "Item", true);

        s.SetActive(true);
        grid.SetActive(true);
        // Only the list cases reassign the shared drag area, so dragging moves whichever list was
        // built last.
        dragObj.GetComponent<UIDragScrollView>().scrollView = s.GetComponent<UIScrollView>();
        ListClear();

        for (int i = 0; i < infos.Count; i++)
        {
            GameObject city = NGUITools.AddChild(grid, item);
            city.SetActive(true);
            listObjs.Add(city);
            city.GetComponent<UIItemActivity>().Init(infos[i]);
        }
        //告诉grid重新排序
        grid.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// 首充
    /// </summary>
    void CaseFirstCharge()
    {
        // The four slots are looked up by fixed names. Icons come from the first entry's four icon
        // getters, and the counts are written into the labels in the reward map's enumeration
        // order, so the slot order follows the map.
        GameObject obj1 = GenericHelper.FindChildByName(gameObject, "ReChargeReward1", true);
        UILabel label1 = GenericHelper.FindChildWidgetByName<UILabel>(obj1, "Label", true);
        GameObject obj2 = GenericHelper.FindChildByName(gameObject, "ReChargeReward2", true);
        UILabel label2 = GenericHelper.FindChildWidgetByName<UILabel>(obj2, "Label", true);
        GameObject obj3 = GenericHelper.FindChildByName(gameObject, "ReChargeReward3", true);
        UILabel label3 = GenericHelper.FindChildWidgetByName<UILabel>(obj3, "Label", true);
        GameObject obj4 = GenericHelper.FindChildByName(gameObject, "ReChargeReward4", true);
        UILabel label4 = GenericHelper.FindChildWidgetByName<UILabel>(obj4, "Label", true);
        List<UILabel> rewardLabelList = new List<UILabel>();
        rewardLabelList.Add( label1);
        rewardLabelList.Add(label2);
        rewardLabelList.Add(label3);
        rewardLabelList.Add(label4);

        obj1.SetActive(true);
        obj2.SetActive(true);
        obj3.SetActive(true);
        obj4.SetActive(true);

        obj1.GetComponent<UISprite>().spriteName = infos[0].GetIcon1();
        obj2.GetComponent<UISprite>().spriteName = infos[0].GetIcon2();
        obj3.GetComponent<UISprite>().spriteName = infos[0].GetIcon3();
        obj4.GetComponent<UISprite>().spriteName = infos[0].GetIcon4();

        int num = 0;
        foreach (KeyValuePair<int, int> q in infos[0].GetReward())
        {
            rewardLabelList[num].text = "x" + q.Value;
            num++;
        }

        GameObject labelObj = GenericHelper.FindChildByName(chargeButton, "Label", true);
        chargeButton.SetActive(true);
        // Claimed disables the collider; when isFirstRecharge is false the tap goes to the charge
        // screen; otherwise the tap claims the reward.
        if (infos[0].isReward)//已领取
        {
            labelObj.GetComponent<UILabel>().text = "已领取";
            chargeButton.GetComponent<BoxCollider>().enabled = false;
        }
        else if (!GameDataMng.UserInfo.activityRecordInfo.isFirstRecharge)
        {
            labelObj.GetComponent<UILabel>().text = "前往充值";
            UIEventListener.Get(chargeButton).onClick = delegate(GameObject go)
            {
                ToCharge();
            };
        }
        else
        {
            labelObj.GetComponent<UILabel>().text = "领取";
            UIEventListener.Get(chargeButton).onClick = delegate(GameObject go)
            {
                GetChargeReward();
            };
        }
    }
    /// <summary>
    /// 签到
    /// </summary>
    void CaseSign()
    {
        // Builds one row per day of the current month and counts the claimed entries among those
        // days. infos must therefore hold at least as many entries as the month has days; a 31-day
        // month reads infos[0] to infos[30].
        GameObject s = GenericHelper.FindChildByName(gameObject, "ScrollSgin", true);
        GameObject grid = GenericHelper.FindChildByName(s, "Grid", true);
        GameObject item = GenericHelper.FindChildByName(grid, "Item", true);

        s.SetActive(true);
        sginButton.SetActive(true);
        signRepairButton.SetActive(true);
        grid.SetActive(true);
        dragObj.GetComponent<UIDragScrollView>().scrollView = s.GetComponent<UIScrollView>();
        ListClear();

        //获取本月的天数 
        int days = Utility.GetDaysOfNowMonth();
        // Reset before counting, so a redraw does not add to the previous total.
        GameRuntimeData.sginRewards = 0;
        for (int i = 0; i < days; i++)
        {
            if (infos[i].isReward) { GameRuntimeData.sginRewards++; }
            GameObject city = NGUITools.AddChild(grid, item);
            city.SetActive(true);
            listObjs.Add(city);
        }
        activityTimeLabel.GetComponent<UILabel>().text = string.Format("本月签到 : {0}次", GameRuntimeData.sginRewards);
        
        //告诉grid重新排序
        grid.GetComponent<UIGrid>().repositionNow = true;

        SetSignInfoReward();
    }

    /// <summary>
    /// Rewrites the claimed flags as a prefix. The first sginRewards entries become claimed and all
    /// the rest unclaimed, wherever the claimed ones sat before; with 3 claimed entries, entries 0
    /// to 2 end up claimed. Rows are then bound to entries by index.
    /// </summary>
    void SetSignInfoReward()
    {
        for (int i = 0; i < infos.Count; i++)
        {
            infos[i].isReward = i < GameRuntimeData.sginRewards;
        }

        for (int i = 0; i < listObjs.Count; i++)
        {
            listObjs[i].GetComponent<UIItemActivity>().Init(infos[i]);
        }
    }
    /// <summary>
    /// 体力
    /// </summary>
	void CasePower()
	{
		GameObject obj = GenericHelper.FindChildByName(gameObject, "PhysicalPowerReward", true);
		UILabel label = GenericHelper.FindChildWidgetByName<UILabel>(obj, "Label", true);
		GameObject labelObj = GenericHelper.FindChildByName(powerButton, "Label", true);
		powerButton.SetActive(true);
		obj.SetActive(true);
		labelObj.SetActive(true);
		obj.GetComponent<UISprite>().spriteName = infos[0].GetIcon1();

		// Each pass overwrites the label, so it shows the count of the last pair in the reward
		// map.
		foreach (KeyValuePair<int, int> q in infos[0].GetReward())
		{
			label.text =  "x"+ q.Value;
		}
		// In the first window a getPowerTimes below 2 shows the claimed text and drops the
		// handler; in the second window that happens below 1. Energy of 15 or more then only
		// changes the text, leaving any earlier handler in place, and lower energy wires the tap
		// to GetPower. Outside both windows only the not-yet text is set.
		if(Utility.IsRewardPowerTime1())
		{
			if (GameDataMng.UserInfo.activityRecordInfo.getPowerTimes < 2)
			{
				labelObj.GetComponent<UILabel>().text = "已领取";
				UIEventListener.Get(powerButton).onClick = null;
			}
			else if (EnergyHelper.Energy >= 15)
			{
				labelObj.GetComponent<UILabel>().text = "体力已满";
			}
			else if(powerButton != null)
			{
				UIEventListener.Get(powerButton).onClick = delegate(GameObject go)
				{
					GetPower();
				};
			}
		}
		else if(Utility.IsRewardPowerTime2())
		{
			if (GameDataMng.UserInfo.activityRecordInfo.getPowerTimes < 1)
			{
				labelObj.GetComponent<UILabel>().text = "已领取";
				UIEventListener.Get(powerButton).onClick = null;
			}
			else if (EnergyHelper.Energy >= 15)
			{
				labelObj.GetComponent<UILabel>().text = "体力已满";
			}
			else if (powerButton != null)
			{
				UIEventListener.Get(powerButton).onClick = delegate(GameObject go)
				{
					GetPower();
				};
			}
		}
		else
		{
			labelObj.GetComponent<UILabel>().text = "未到体力领取时间";
		}
	}
    /// <summary>
    /// 跳转到充值
    /// </summary>
	public void ToCharge()
	{
		UIStateManager.share.ShowCommon(true);
		UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
    }
    /// <summary>
    /// 获取首充
    /// </summary>
    public void GetChargeReward()
    {
        // Reward keys are routed by range: below 100 adds the item with that id, 100 to 999 a
        // buying item with id key minus 100, and 1000 and up a fragment with id key minus 1000.
        // For example, key 105 with value 3 adds three of buying item 5, and key 1002 adds
        // fragment 2.
        foreach (KeyValuePair<int, int> q in infos[0].GetReward())
        {
            if (q.Key < 100)
            {
                UserInfoUtil.AddItem(q.Key, q.Value);
                // Only item key 2 is also reported through TalkingDataHelper as an activity
                // reward.
                if (q.Key == 2)
                    TalkingDataHelper.OnReward(q.Value, "活动奖励");
            }
            else if (100 <= q.Key && q.Key < 1000)
            {
                int buyingItemId = q.Key - 100;
                UserInfoUtil.AddBuyingItem(buyingItemId, q.Value);
            }
            else
            {
                int fragmentId = q.Key - 1000;
                UserInfoUtil.AddFragment(fragmentId, q.Value);
            }
        }
        // Setting the flag before Init makes the redraw show the claimed, disabled button; the
        // save runs last, after the summary panel is spawned.
        infos[0].isReward = true;
        Init(infos);
        UIStateManager.share.ShowCommon(true);
        ShowContent();

		UserInfoUtil.Save(null);
    }
    /// <summary>
    /// 获取体力
    /// </summary>
	public void GetPower()
	{
		// value ends as the last pair's count, the same amount CasePower shows.
		int value =0;
		foreach (KeyValuePair<int, int> q in infos[0].GetReward())
		{
			value = q.Value;
		}
		EnergyHelper.AddEnergyInActivity(value);
		// In the second window the count is set to 0, and otherwise it drops by one; CasePower
		// compares this count with 2 and with 1 to decide whether to show the claimed text.
		if (Utility.IsRewardPowerTime2())
			GameDataMng.UserInfo.activityRecordInfo.getPowerTimes = 0;
		else
			GameDataMng.UserInfo.activityRecordInfo.getPowerTimes--;
		infos[0].isReward = true;
		Init(infos);
		ShowContent();
        
		UserInfoUtil.Save(null);
    }

    /// <summary>
    /// 清除list中的实物
    /// </summary>
    void ListClear()
    {
        // Destroy removes the objects at the end of the frame, but the list is emptied at once, so
        // new rows start again from index 0.
        for (int i = 0; i < listObjs.Count; i++)
        {
            Destroy(listObjs[i]);
        }
        listObjs.Clear();
    }

    /// <summary>
    /// 物品获取时的显示汇总
    /// </summary>
    void ShowContent()
    {
        // Loads the summary prefab on each call, parents a clone under the shared UI root and
        // hands it the first entry to display.
        GameObject prefab = Resources.Load("UI/Prefab/UIprefab/Panel - GetShowContent") as GameObject;
        GameObject ui = NGUITools.AddChild(SceneState.mUIRoot, prefab);
        ShowActivityInfo rewardScript = ui.AddComponent<ShowActivityInfo>();
        rewardScript.Init(infos[0]);
    }
}
