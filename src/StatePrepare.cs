/*
 * Runs the pre-run screen. Awake publishes the instance as Share. Start scales, shows the common
 * UI, plays the forward cloud and calls Init, which builds the item list once and later only
 * refreshes listItems. Pressing start blocks the button and animates it; after 0.5 s the run is
 * paid for with the free-energy random skill or with one unit of energy. The save callback then
 * sets the infinite mode, picks a random stage and loads the level scene. With no energy, a
 * message box appears instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class StatePrepare : SceneState
{
    //=========================================
    public UnityEngine.Animation animationEnter;
    /// <summary>
    /// Set in Awake to the most recent instance, so other code can reach it, for example through
    /// SetButtonStart.
    /// </summary>
    public static StatePrepare Share;
    public List<UIItemItem> listItems = new List<UIItemItem>();

    GameObject buttonStart;
    GameObject bottomRandomSkill;
    //==============================
    bool m_start = false;
    //=========================================
    private void Awake()
    {
        Share = this;
    }


    void Start()
    {
        gameObject.SetActive(true);
        GameObject anchor = GenericHelper.FindChildByName(gameObject, "AnchorScale", true);
        GenericHelper.IpadScale(anchor, false);
        UIStateManager.share.ShowCommon(true);
        Background.share.PlayForwardCloud();
        Init();
    }


    //=================================================
    private void Init()
    {
        // On later calls the existing items are refreshed instead of being rebuilt.
        if (m_start)
        {
            foreach (UIItemItem item in listItems)
            {
                item.Refresh();
            }
        }
        else
        {
            m_start = true;
            GameObject buttonReturn = GenericHelper.FindChildByName(gameObject, "ButtonReturn", true);
            buttonStart = GenericHelper.FindChildByName(gameObject, "ButtonStart", true);
            bottomRandomSkill = GenericHelper.FindChildByPartName(gameObject, "BottomRandomSkill", true);

            animationEnter = buttonStart.GetComponent<Animation>();

            // Before the guide is finished, no click handlers are bound here; SetButtonStart can
            // bind the start button later.
            if (GameDataMng.UserInfo.finishGuide)
            {
                UIEventListener.Get(buttonReturn).onClick = OnReturnMain;
                UIEventListener.Get(buttonStart).onClick = OnStartFight;
            }
            InitItemList();
        }
    }


    public void SetButtonStart(GameObject go)
    {
        UIEventListener.Get(go).onClick = OnStartFight;
    }
    //=================================================
    void InitItemList()
    {
        GameObject grid = GenericHelper.FindChildByName(gameObject, "Grid", true);

        GameObject prefab1 = GenericHelper.FindChildByName(grid, "Template_Item", true);
        List<SkillDB.SkillData> skillList = GameRuntimeData.GetAllItems();
        foreach (SkillDB.SkillData item in skillList)
        {
            GameObject go;
            // The random skill item is placed under BottomRandomSkill rather than the grid; all
            // other items go into the grid.
            if (item.id == SkillDB.SkillEnum.Skill_RandomSkill)
            {
                go = NGUITools.AddChild(bottomRandomSkill, prefab1);
            }
            else
            {
                go = NGUITools.AddChild(grid, prefab1);
            }

            go.SetActive(true);
            UIItemItem mItem = go.AddComponent<UIItemItem>();
            mItem.mRoot = GenericHelper.FindChildByName(gameObject, "Test", true);
            // Only the ExtraHeart item is given a reference to the start button.
            if (item.id == SkillDB.SkillEnum.Skill_ExtraHeart)
            {
                mItem.buttonStart = buttonStart;
            }
            mItem.Init(item);
        }
        grid.GetComponent<UIGrid>().repositionNow = true;
    }
    //==============================================
    public void OnReturnMain(GameObject go)
    {
        Background.share.PlayReverseCloud();
        UIStateManager.share.ToStateMainMenu();
    }
    public void OnStartFight(GameObject go)
    {
        // Blocks repeat presses during the 0.5 s wait; the collider is turned back on only in the
        // no-energy branch.
        buttonStart.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(StartFight());
        if (animationEnter != null)
            animationEnter.Play();
    }

    IEnumerator StartFight()
    {
        yield return new WaitForSeconds(0.5f);
        
            // The free-energy skill is used up by resetting randomSkillID to Skill_Invalid instead
            // of spending energy. Both paid branches call SetTaskRoleRun and mark
            // activeAmountInfos[0] finished before saving, and IntoGame runs only in the save
            // callback.
            if (GameDataMng.UserInfo.randomSkillID == SkillDB.SkillEnum.Skill_EnergyFree) // add free stamina
            {
                UserInfoUtil.SetTaskRoleRun();
                GameDataMng.UserInfo.activeAmountInfos[0].isFinish = true;
                GameDataMng.UserInfo.randomSkillID = SkillDB.SkillEnum.Skill_Invalid;
                TalkingDataHelper.OnUseItem("随机效果之免费体力", 1);
                UserInfoUtil.Save(() => { IntoGame(); });
            }
            else
            {
                if (EnergyHelper.Energy > 0)
                {
                    UserInfoUtil.SetTaskRoleRun();
                    GameDataMng.UserInfo.activeAmountInfos[0].isFinish = true;
                    UserInfoUtil.UseEnergy();
                    UserInfoUtil.Save(() => { IntoGame(); });
                }
                else
                {
                    MessageBoxData mbd = new MessageBoxData();
                    mbd.body = "体力不足";
                    mbd.Single = true;
                    // With no energy the start button collider is turned back on when the message
                    // box closes.
                    UIMessageBox.Create(mUIRoot, mbd, (n) =>
                        { buttonStart.GetComponent<BoxCollider>().enabled = true; });
                }
            }
       
        
    }
    void SetGameStartedTalkingData()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("StartGameTimes", "GameTimes");
        int costumeID = GameDataMng.UserInfo.currentSelectCostume;
        // Integer division maps a costume to a role index: costume 2003 gives 2003 / 1000 = 2,
        // minus 1, so role 1.
        int roleID = costumeID / 1000 - 1;
        string roleName = GameDataMng.UserInfo.userRoles[roleID].GetName();
        dic.Add("roleInGame", roleName);
        string costumeName = GameDataMng.GameInfo.CostumeConfigs[costumeID].name;
        dic.Add("costumeInGame", costumeName);
        TalkingDataHelper.OnEvent("GameStarted", dic);
    }
    void IntoGame()
    {
        // Calls SetDailyMission with "Infinite" and 1 before setting the stage mode, then
        // RandomStage reports the start and loads the level.
        GameRuntimeData.SetDailyMission("Infinite", 1);
        GameDataMng.UserInfo.StageMode = StageModeType.Infinite;
        RandomStage();
    }
    void RandomStage()
    {
        SetGameStartedTalkingData();
        int stageID = GameDataMng.UserInfo.StageIdSelected;
        // Stores a random stage for the selected stage id in GameRuntimeData before the scene
        // change, through preloading.
        GameRuntimeData.currentRandomStage = GameDataMng.GameInfo.GetRandomStage(stageID);
        SceneManager.Share.GotoNextSceneViaPreLoading("ShootLevel_2_1");
    }

    public void SetGuideInit()
    {

    }
}                                                        
