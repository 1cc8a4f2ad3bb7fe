/*
 * Shows the notice screen with a live countdown. Start activates the object, hides the common UI
 * and scales every child whose name contains "AnchorScale". Init then runs once to bind the
 * confirm button, which goes to the main menu, and to find the NextVersionTime label. Update
 * rewrites that label every frame, so Init must have found it first. Start also sets chooseModel
 * to 4.
 */
using System;
using UnityEngine;

public class StateNotice : SceneState
{
    //=========================================
    public GameObject buttonConfirm;

    UILabel labelBrief;
    UILabel labelTop;
    UILabel labelContent;
    NoticeConfig noticeInfo;

    int curIdx = 0;
    //==============================
    bool m_start = false;
    //==============================
    int recordTime;
    TimeSpan totalTime;
    int day;
    int dayTime;
    int hour;
    int hourTime;
    int minute;
    int second;
    UILabel nextVersionTime;
    //==============================
    void OnEnable()
    {
        
    }
    
    //==========================
    void Start()
    {
        gameObject.SetActive(true);
        UIStateManager.share.ShowCommon(false);

        UnityEngine.GameObject[] anchorList = GenericHelper.FindChildrenByPartName(gameObject, "AnchorScale", true);
        foreach (UnityEngine.GameObject anchor in anchorList)
        {
            GenericHelper.IpadScale(anchor, false);
        }
        Init();

        // Music is stopped and flagged for a change only when chooseModel was not already 4;
        // re-entering while it is 4 leaves the current music playing.
        if (GameRuntimeData.chooseModel != 4)
        {
            if (UIStateManager.share.currentMusic != null)
            {
                UIStateManager.share.currentMusic.Stop();
            }
            UIStateManager.share.changeMusic = true;
        }

        GameRuntimeData.chooseModel = 4;
    }
    //==========================
    void Update()
    {
        totalTime = Utility.GetTimeToNextVersion();
        // D2 pads each part to two digits, so 1 day, 2 h, 3 min and 4 s show as 01 for the day
        // count and 02:03:04.
        nextVersionTime.text = string.Format("距离下个版本\n\n {0:D2}天！！{1:D2}:{2:D2}:{3:D2}", totalTime.Days, totalTime.Hours, totalTime.Minutes, totalTime.Seconds);
    }
    //==========================


    private void Init()
    {
        if (m_start == true)
            return;
        m_start = true;

        UIEventListener.Get(buttonConfirm).onClick = OnConfirm;

        nextVersionTime = GenericHelper.FindChildWidgetByName<UILabel>(gameObject, "NextVersionTime", true);
    }

    public void OnConfirm(GameObject go)
    {
        UIStateManager.share.ToStateMainMenu();
    }

    private void SetConfirmSituation(bool flag)
    {
        if (flag)
        {
            UIStateManager.share.ToAttendance();
        }
        else
        {
            UIStateManager.share.ToStateHomePage();
        }
        OnLeave();
    }

   
}
