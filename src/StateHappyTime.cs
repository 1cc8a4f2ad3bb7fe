/*
 * Runs the happy-time reward screen. The screen shows a countdown of the remaining happy-time
 * duration and four tabs (role, score, weapon, decoration) that list the player's happy-time
 * missions. OnEnable looks up the widgets, wires the buttons, starts the background cloud effect
 * and rebuilds the tab map each time the object is enabled. Update redraws the countdown only when
 * the server-provided number of seconds changes. SwitchPanel picks a tab's missions by the
 * thousands digit group of their keys and clones one row per mission from a template.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateHappyTime : SceneState
{
    /// <summary>
    /// Tab indices; SwitchPanel also matches them against mission key / 1000.
    /// </summary>
    const int IndexRole = 0;
    const int IndexScore = 1;
    const int IndexWeapon = 2;
    const int IndexDecoration = 3;

    private GameObject buttonReturn;
    private UILabel remainderTime;
    private GameObject UIGrid;
    private GameObject template;

    /// <summary>
    /// Last duration drawn, so the label is rebuilt only when the value changes. It starts at 0, so
    /// a duration of 0 is never drawn on its own.
    /// </summary>
    private int recordTime = 0;
    private int totalTime = 0;
    private int day;
    private int dayTime;
    private int hour;
    private int hourTime;
    private int minute;
    private int second;

    private readonly Dictionary<int, GameObject> tabs = new Dictionary<int, GameObject>();
    private readonly List<UIHappyTimeItem> itemList = new List<UIHappyTimeItem>();

    void OnEnable()
    {
        GameObject scaleGO = GenericHelper.FindChildByName(gameObject, "AnchorScale", true);
        GenericHelper.IpadScale(scaleGO, false);
        GameObject rewardItem = GenericHelper.FindChildByName(gameObject, "RewardItem", true);
        UIGrid = GenericHelper.FindChildByName(rewardItem, "UIGrid", true);
        template = GenericHelper.FindChildByName(UIGrid, "Template_Item", true);
        buttonReturn = GenericHelper.FindChildByName(gameObject, "Button - Return", true);
        GameObject remainderTime = GenericHelper.FindChildByName(gameObject, "RemainderTime", true);
        this.remainderTime = GenericHelper.FindChildWidgetByName<UILabel>(remainderTime, "Time", true);
        GameObject role = GenericHelper.FindChildByName(gameObject, "RoleUpgrade", true);
        GameObject score = GenericHelper.FindChildByName(gameObject, "GameScore", true);
        GameObject weapon = GenericHelper.FindChildByName(gameObject, "WeaponUpgrade", true);
        GameObject decoration = GenericHelper.FindChildByName(gameObject, "DecorationUpgrade", true);

        UIEventListener.Get(buttonReturn).onClick = this.OnReturnMain;
        UIEventListener.Get(role).onClick = (GameObject go) =>
        {
            this.SwitchPanel(IndexRole);
        };
        UIEventListener.Get(score).onClick = (GameObject go) =>
        {
            this.SwitchPanel(IndexScore);
        };
        UIEventListener.Get(weapon).onClick = (GameObject go) =>
        {
            this.SwitchPanel(IndexWeapon);
        };
        UIEventListener.Get(decoration).onClick = (GameObject go) =>
        {
            this.SwitchPanel(IndexDecoration);
        };
        // OnReturnMain plays the reverse cloud effect and hides the same happy-time sprite before
        // going back to the main menu.
        Background.share.PlayForwardCloud();
        Background.share.happyTimeSprite.SetActive(true);

        // Cleared first because OnEnable runs on every enable, and Dictionary.Add would throw on
        // keys that already exist. OnEnable does not select a tab itself.
        tabs.Clear();
        tabs.Add(IndexRole, role);
        tabs.Add(IndexScore, score);
        tabs.Add(IndexWeapon, weapon);
        tabs.Add(IndexDecoration, decoration);
    }

    public void OnReturnMain(GameObject go)
    {
        Background.share.PlayReverseCloud();
        Background.share.happyTimeSprite.SetActive(false);
        UIStateManager.share.ToStateMainMenu();
    }
    void Update()
    {
        totalTime = ServerTime.GetHappyDurationTime();
        if (recordTime != totalTime)
        {
            // Splits the seconds into days, hours, minutes and seconds. For example, 93784 gives
            // day 1 with 7384 left, hour 2 with 184 left and minute 3, and then second = 93784 -
            // 86400 - 7200 - 180 = 4, so the label reads 1天02小时03分04秒.
            day = totalTime / (24 * 3600);
            dayTime = totalTime % (24 * 3600);
            hour = dayTime / (3600);
            hourTime = dayTime % (3600);
            minute = hourTime / 60;
            second = totalTime - day * 24 * 3600 - hour * 3600 - minute * 60;
            remainderTime.text = day.ToString() + "天" + hour.ToString("00")  +  "小时" + minute.ToString("00")
                + "分" + second.ToString("00") + "秒";
            recordTime = totalTime;
        }
    }
    void ChangeTabState(int id)
    {
        foreach (KeyValuePair<int, GameObject> item in tabs)
        {
            UISprite sprite = item.Value.GetComponent<UISprite>();
            // The selected tab shows its "FxObj" child if it has one. Every tab must have a
            // UISprite, because the sprite is assigned without a null check.
            GameObject fxObj = GenericHelper.FindChildByName(item.Value, "FxObj", true);
            if (fxObj)
            {
                fxObj.SetActive(id == item.Key);
            }
            sprite.spriteName = id == item.Key ? "HappyTimeS" : "HappyTimeN";
        }
    }
    void ClearList()
    {
        foreach (UIHappyTimeItem item in itemList)
        {
            if (item && item.gameObject)
            {
                GameObject.Destroy(item.gameObject);
            }
        }
        itemList.Clear();
    }
    public void SwitchPanel(int id)
    {
        this.ClearList();
        this.ChangeTabState(id);
        foreach (KeyValuePair<int, HappyTimeInfo> item in GameDataMng.UserInfo.happyMissionList)
        {
            // Mission keys are grouped by thousands. For example, key 2005 gives 2 and appears
            // under the weapon tab, while key 999 gives 0 and appears under the role tab.
            int itemState = item.Key / 1000;
            if (itemState == id)
            {
                GameObject obj = NGUITools.AddChild(UIGrid, template);
                obj.SetActive(true);
                UIHappyTimeItem happyTimeItem = obj.AddComponent<UIHappyTimeItem>();
                happyTimeItem.Init(item.Value);
                itemList.Add(happyTimeItem);
            }
        }
        // Asks the grid to lay out the new rows. The rows destroyed by ClearList are only removed
        // at the end of the frame.
        UIGrid.GetComponent<UIGrid>().repositionNow = true;
    }
}
