/*
 * Shows the daily missions. Start scales the anchor, shows the common UI and calls Init, which
 * binds the return button, finds mRoot and fills the list. If the user already has saved mission
 * ids, those are displayed. Otherwise dailyMissionNumber distinct random ids are drawn into
 * UserInfo.missionList, displayed and copied into checkMissionList. Each new mission is then
 * reported to TalkingData as begun, and the user data is saved.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateMission : SceneState
{
    //==============================
    GameObject mRoot;
    List<UIMissionItem> missionList = new List<UIMissionItem>();

    //==============================
    void Start()
    {
        gameObject.SetActive(true);
        GameObject anchor = GenericHelper.FindChildByName(gameObject, "AnchorScale", true);

        GenericHelper.IpadScale(anchor, false);
        UIStateManager.share.ShowCommon(true);
        if (missionList.Count > 0)
        {
            for (int i = missionList.Count, j = 0; j < i; j++)
            {
                missionList[j].Init(missionList[j].GetMissionInfo());
            }
        }
        Init();
    }

    //=================================================
    private void Init()
    {
        GameObject buttonBack = GenericHelper.FindChildByName(transform.gameObject, "Button - Return", true);
        UIEventListener.Get(buttonBack).onClick = OnButtonReturn;
        mRoot = GenericHelper.FindChildByName(gameObject, "mRoot", true);
        InitMissionList();
    }

    void InitMissionList()  //初始化任务
    {
        int dialyMissionNumber = GameRuntimeData.dailyMissionNumber;

        // A non-empty saved list is only displayed; new missions are drawn, reported and saved
        // only when the list is empty.
        if (GameDataMng.UserInfo.missionList.Count > 0)
        {
            SetMissionItem(GameDataMng.UserInfo.missionList);
        }
        else
        {
            SetDialyMissionList(dialyMissionNumber, GameDataMng.UserInfo.missionList);
            SetMissionItem(GameDataMng.UserInfo.missionList);
            GameDataMng.UserInfo.checkMissionList.Clear();
            for (int j = 0; j < GameDataMng.UserInfo.missionList.Count; j++)
            {
                GameDataMng.UserInfo.checkMissionList.Add(GameDataMng.UserInfo.missionList[j]);
                int id = GameDataMng.UserInfo.missionList[j];
                TalkingDataHelper.OnBeginMission(GameDataMng.UserInfo.userMissions[id].GetDesc());
            }
            // Passes null as the save callback, so nothing runs after saving.
            UserInfoUtil.Save(null);
        }
    }

    void SetMissionItem(List<int> tem)
    {
        int dialyMissionNumber = GameRuntimeData.dailyMissionNumber;

        GameObject grid = GenericHelper.FindChildByName(transform.gameObject, "Grid", true);
        GameObject prefab1 = GenericHelper.FindChildByName(grid, "Template_Item", true);
        float xPostion = 350f;
        float yPostion = 380f;
        float YOffset = 200f;
        // Builds one item per index up to dailyMissionNumber, so tem must hold at least that many
        // ids, each a key of userMissions. The "from" positions step down by 200 from (350, 380):
        // item 0 is at y 380, item 1 at 180 and item 2 at -20.
        for (int i = 0; i < dialyMissionNumber; i++)
        {
            GameObject item = NGUITools.AddChild(grid, prefab1);
            item.SetActive(true);
            UIMissionItem mItem = item.AddComponent<UIMissionItem>();
            mItem.from = new Vector3(xPostion, yPostion - YOffset * i, 0);
            mItem.mRoot = mRoot;
            mItem.Init(GameDataMng.UserInfo.userMissions[tem[i]]);
            missionList.Add(mItem);
        }
        grid.GetComponent<UIGrid>().repositionNow = true;
    }

    void SetDialyMissionList(int dialyMissionNumber, List<int> missionList) //设置每日任务列表
    {
        int missionCount = GameDataMng.UserInfo.userMissions.Count;
        int m = 0;

        while (m < dialyMissionNumber)
        {
            // Range with int arguments excludes the maximum, so ids run from 1 to missionCount;
            // with 5 missions the draws fall in 1 to 5. A duplicate is redrawn until the required
            // number of distinct ids has been added.
            int i = UnityEngine.Random.Range(1, missionCount + 1);
            if (!missionList.Contains(i) && i >= 0)
            {
                missionList.Add(i);
                m++;
            }
            else
            {
                continue;
            }
        }
    }

    /// <summary>
    /// Scans every mission in userMissions, not only the given id. It returns -1 if any type-1
    /// mission names a role at max level, or any type-2 mission names a weapon at max level;
    /// otherwise it returns id unchanged.
    /// </summary>
    int ConditionMissionShow(int id)
    {
        Dictionary<int, MissionInfo> tem = GameDataMng.UserInfo.userMissions;
        foreach (var item in tem)
        {
            if (item.Value.GetConfigType() == 1)
            {
                foreach (var role in GameDataMng.UserInfo.userRoles)
                {
                    if (role.Value.GetName() == item.Value.GetCondition() && role.Value.IsMaxLevel())
                    {
                        return -1;
                    }
                }
            }
            else if (item.Value.GetConfigType() == 2)
            {
                foreach (var weapon in GameDataMng.UserInfo.userWeapons)
                {
                    if (weapon.Value.GetBaseData().name == item.Value.GetCondition() && weapon.Value.IsMaxLevel())
                    {
                        return -1;
                    }
                }
            }
        }
        return id;
    }
    //==============================================
    public void OnButtonReturn(GameObject go)
    {
        // Plays the reverse cloud animation before switching back to the main menu.
        Background.share.PlayReverseCloud();
        UIStateManager.share.ToStateMainMenu();
    }
    public void ResetMission()
    {
        foreach (UIMissionItem item in missionList)
        {
            // The Unity null check skips items whose objects were already destroyed; the list is
            // cleared afterwards.
            if (item)
                Destroy(item.gameObject);
        }
        missionList.Clear();
    }
    void OnDisable()
    {
        // Clears the UI lists held in GameInfo each time this object is disabled.
        GameDataMng.GameInfo.ClearAllUIList();
    }
}
