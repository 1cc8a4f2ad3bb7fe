/*
 * Runs the task screen with three tabs: daily missions (tab 0), the activity page (tab 1) and main
 * tasks (tab 2). Start finds the objects and picks the day's missions in Init, wires the tabs,
 * takes the player's task list and opens tab 0. Switching to a list tab destroys the rows of the
 * previous list and clones new ones from that scroll view's BarItem template. The activity page
 * instead totals finished activity points toward a 100-point reward, whose claim is tracked by
 * isRewardActive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class StateTask : SceneState
{
    #region define

    //button
    private GameObject buttonReturn;

    private GameObject missionButton;
    private GameObject activeButton;
    private GameObject mainMissionButton;

    //scroll
    private GameObject scrollMain;    
    private GameObject scrollNormal;

    private GameObject gridMain;
    private GameObject gridNormal;

    //active
    private GameObject activePage;
    private GameObject activeSlider;
    private GameObject rewardButton;

    //bar
    private GameObject barItemMain;
    private GameObject barItemNormal;

    //label
    public List<GameObject> labels = new List<GameObject>();

    //bg
    private GameObject backGround;

    private UILabel rewardLabel;
    /// <summary>
    /// Shows the points as count/100 on the activity slider.
    /// </summary>
    private UILabel thumbLabel;

    //all missions
    private  List<MissionInfo> missionInfos = new List<MissionInfo>();

    //all itemTasks
    private List<GameObject> taskItems = new List<GameObject>();

    //all taskInfos
    private List<TaskInfo> taskInfos = new List<TaskInfo>();

    //all tabs
    private Dictionary<int,GameObject> tabs = new Dictionary<int,GameObject>();

    #endregion

    // Use this for initialization
    void Start()
    {
        // Init must run first: InitEvent and SwitchPanel use the objects it finds.
        Init();
        InitEvent();
        InitTask();
        
        SwitchPanel(0);
    }

    //初始化
    void Init()
    {
        // ipad 偏移处理
        GameObject anchorScale = GenericHelper.FindChildByName(gameObject, "AnchorScale");
        GenericHelper.IpadScale(anchorScale);

        buttonReturn = GenericHelper.FindChildByName(base.gameObject, "ReturnButton");

        missionButton = GenericHelper.FindChildByName(base.gameObject, "Mission");
        activeButton = GenericHelper.FindChildByName(base.gameObject, "Active");        
        mainMissionButton = GenericHelper.FindChildByName(base.gameObject, "MainMission");

        scrollMain = GenericHelper.FindChildByName(base.gameObject, "Scroll ViewMian");
        gridMain = GenericHelper.FindChildByName(scrollMain, "Grid");

        scrollNormal = GenericHelper.FindChildByName(base.gameObject, "Scroll ViewNormol");
        gridNormal = GenericHelper.FindChildByName(scrollNormal, "Grid");

        activePage = GenericHelper.FindChildByName(base.gameObject, "ActivePage");
        activeSlider = GenericHelper.FindChildByName(activePage, "Slider");
        rewardButton = GenericHelper.FindChildByName(activePage, "RewardButton");

        rewardLabel = GenericHelper.FindChildWidgetByName<UILabel>(rewardButton, "RewardLabel");

        thumbLabel = GenericHelper.FindChildWidgetByName<UILabel>(activeSlider, "Label");

        barItemMain = GenericHelper.FindChildByName(scrollMain, "BarItem");
        barItemNormal = GenericHelper.FindChildByName(scrollNormal, "BarItem");
        
        backGround = GenericHelper.FindChildByName(gameObject, "BackGround");

        // Keys match the ids SwitchPanel takes, so ChangeTabState can highlight the tab for an id.
        tabs.Add(0, missionButton);
        tabs.Add(1, activeButton);
        tabs.Add(2, mainMissionButton);

        // The missions are picked here because the tab shown first reads missionInfos.
        SetMission();
    }

    //初始化事件绑定
    void InitEvent()
    {
        UIEventListener.Get(buttonReturn).onClick = delegate(GameObject go)
        {
            ButtonReturn();
        };

        UIEventListener.Get(missionButton).onClick = delegate(GameObject go)
        {
            SwitchPanel(0);
        };
        UIEventListener.Get(activeButton).onClick = delegate(GameObject go)
        {
            SwitchPanel(1);
        };
        UIEventListener.Get(mainMissionButton).onClick = delegate(GameObject go)
        {
            SwitchPanel(2);
        };
    }

    //其他数据初始化
    void InitTask()
    {
        // Main-task rows are built from this list each time tab 2 opens.
        taskInfos = GameDataMng.UserInfo.taskInfos;
    }

    //清除界面
    void FreshItemObj()
    {
        // Destroys every row of the last list tab and empties the list; Destroy takes effect at
        // the end of the frame.
        for (int i = 0; i < taskItems.Count; i++)
        {
            Destroy(taskItems[i]);
        }
        taskItems.Clear();
    }

    //切换界面
    public void SwitchPanel(int id)
    {
        ChangeTabState(id);

        scrollMain.SetActive(false);
        scrollNormal.SetActive(false);
        activePage.SetActive(false);

        // The background is shown for both list tabs and hidden only for the activity page.
        backGround.SetActive(true);

        if (id == 1)
        {
            backGround.SetActive(false);
            activePage.SetActive(true);
            SetActivePage();
        }
        else
        {
            // Only the list tabs build rows, so old rows are cleared just before either list is
            // filled.
            FreshItemObj();
            if (id == 0)   //normal
            {
                scrollNormal.SetActive(true);
                ScrollNormalShow();
            }
            else               //main
            {
                // Any id other than 0 or 1 shows the main list.
                scrollMain.SetActive(true);
                ScollMainShow();
            }
        }
    }

    //活跃界面
    void SetActivePage()
    {
        // Walks activeAmountInfos in step with the labels list by index, so labels needs at least
        // as many entries. Finished entries turn their label gold (255, 192, 0) and add their
        // amount to count; the rest turn white.
        int count = 0;
        int i = 0;       
        foreach (ActiveAmountInfo activeAmountInfo  in GameDataMng.UserInfo.activeAmountInfos)
        {
            if (activeAmountInfo.isFinish)
            {
                labels[i].GetComponent<UILabel>().color = new Color(255f / 255f, 192f / 255f, 0, 255f / 255f);
                count += activeAmountInfo.amount;
            }
            else
            {
                labels[i].GetComponent<UILabel>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1);
            }
            i++;
        }

        // At 100 or more the bar is full and shows 100/100; the button claims only while
        // isRewardActive is false, and its handler is removed once claimed. E.g. finished amounts
        // of 30, 40 and 20 give 90: the bar sits at 0.9, shows 90/100 and reads as not reached.
        if (count >= 100)
        {
            activeSlider.GetComponent<UISlider>().value = 1f;
            thumbLabel.text = string.Format("{0}/{1}", 100, 100);

            if (!GameDataMng.UserInfo.isRewardActive)
            {
                //set button onclick
                UIEventListener.Get(rewardButton).onClick = delegate(GameObject go)
                {
                    GetReward();
                };                
                rewardLabel.text = "领取";

            }
            else
            {
                UIEventListener.Get(rewardButton).onClick = null;
                rewardLabel.text = "已领取";
            }
        }
        else
        {
            activeSlider.GetComponent<UISlider>().value = count / 100f;
            thumbLabel.text = string.Format("{0}/{1}", count, 100);
            rewardLabel.text = "未达成";
        }           
    }

    //切换按钮样式
    void ChangeTabState(int id)
    {
        foreach (KeyValuePair<int, GameObject> kvp in tabs)
        {
            UISprite spriteUI = kvp.Value.GetComponent<UISprite>();
            if (spriteUI)
            {
                // The tab whose key equals id gets changelabel1; all others get changelabel.
                spriteUI.spriteName = id == kvp.Key ? "changelabel1" : "changelabel";
            }
        }
    }

    //更新taskMain
    void ScollMainShow()
    {
        //1.complete,not reward
        foreach (TaskInfo taskInfo in taskInfos)
        {
            if (taskInfo.amount >= taskInfo.GetValueNeed() && !taskInfo.isReward)
            {
                GameObject go = NGUITools.AddChild(gridMain, barItemMain);
                go.GetComponent<UIItemTask>().Init(taskInfo);
                go.SetActive(true);
                taskItems.Add(go);
            }
        }

        //2.not complete or rewarded
        foreach (TaskInfo taskInfo in taskInfos)
        {
            if (taskInfo.amount < taskInfo.GetValueNeed() || taskInfo.isReward)
            {
                GameObject go = NGUITools.AddChild(gridMain, barItemMain);
                go.GetComponent<UIItemTask>().Init(taskInfo);
                go.SetActive(true);
                taskItems.Add(go);
            }
        }
        gridMain.GetComponent<UIGrid>().repositionNow = true;
    }

    //更新taskNormal
    void ScrollNormalShow()
    {
        if (missionInfos.Count > 0)
        {
            foreach (MissionInfo missionInfo in missionInfos)
            {
                // Each chosen mission becomes one row, in the order the missions were picked.
                GameObject go = NGUITools.AddChild(gridNormal, barItemNormal);
                go.GetComponent<UIItemTask>().Init(missionInfo);
                go.SetActive(true);
                taskItems.Add(go);
            }
        }
        gridNormal.GetComponent<UIGrid>().repositionNow = true;
    }

    //获取今日任务
    void SetMission()
    {
        //1.mission info completer
        if (GameDataMng.UserInfo.missionList.Count == 0)
        {
            int num = GameRuntimeData.dailyMissionNumber;
            int maxNum = GameDataMng.UserInfo.userMissions.Count;

            int i = 0;
            while (i < num)
            {
                int id = UnityEngine.Random.Range(1, maxNum + 1);
                if (!GameDataMng.UserInfo.missionList.Contains(id) && id >= 0)
                {
                    GameDataMng.UserInfo.missionList.Add(id);
                    i++;
                }
            }
            UserInfoUtil.Save();
        }

        //2.mission info set
        for (int i = 0; i < GameDataMng.UserInfo.missionList.Count; i++)
        {
            // Each saved id is used as the index into userMissions; missionInfos is only appended
            // to, so this relies on running once per screen.
            missionInfos.Add(GameDataMng.UserInfo.userMissions[GameDataMng.UserInfo.missionList[i]]);
        }
    }

    //获取奖励
    void GetReward()
    {
        // Cleared first because Dictionary.Add throws on a key that is already present, which a
        // second claim would hit.
        GameRuntimeData.activeIcons.Clear();
        Dictionary<int, int> rewards = new Dictionary<int, int>();

        GameRuntimeData.activeIcons.Add(1, "money_1");
        GameRuntimeData.activeIcons.Add(3, "power_1");
        GameRuntimeData.activeIcons.Add(0, "CrystalBallBg");
        GameRuntimeData.activeIcons.Add(2, "diamond_1");

        // Fixed reward: 2000 of item 1, 5 of item 3, 100 of item 0 and 50 of item 2; the icon keys
        // above use the same ids.
        rewards.Add(1, 2000);//金币
        rewards.Add(3, 5);  //能量       
        rewards.Add(0, 100);//水晶     100到1000是道具
        rewards.Add(2, 50); //钻石

        if (rewards.Count == 0)
        {
            return;
        }

        // Keys below 100 are items, 101 to 999 are buying items (key - 100), and anything else is
        // a fragment (key - 1000). Every key here is below 100, so only AddItem runs, and item 2
        // is also reported through TalkingDataHelper.
        foreach (KeyValuePair<int, int> keyValua in rewards)
        {
            if (keyValua.Key < 100)
            {
                UserInfoUtil.AddItem(keyValua.Key, keyValua.Value);
                if (keyValua.Key == 2)
                    TalkingDataHelper.OnReward(keyValua.Value, "活跃奖励");
            }
            else if (100 < keyValua.Key && keyValua.Key < 1000)
            {
                int buyingItemKey = keyValua.Key - 100;
                UserInfoUtil.AddBuyingItem(buyingItemKey, keyValua.Value);
            }
            else
            {
                int fragment = keyValua.Key - 1000;
                UserInfoUtil.AddFragment(fragment, keyValua.Value);
            }
        }

        // Set before saving so the claim is stored; SetActivePage then sees it and shows the
        // claimed state without a handler.
        GameDataMng.UserInfo.isRewardActive = true;

        UserInfoUtil.Save();
        ShowContent(rewards);
        SetActivePage();
    }

    //显示商品的objCommon
    void ShowContent(Dictionary<int, int> rewards)
    {
        // Loads the result panel prefab from Resources, parents it to the UI root and hands it the
        // rewards to display.
        UnityEngine.Object obj = Resources.Load("UI/Prefab/UIprefab/" + "Panel - GetShowContent");

        GameObject showContentObj = NGUITools.AddChild(mUIRoot, (GameObject)obj);
        showContentObj.AddComponent<ShowActive>().Init(rewards);
    }

    #region ButtonCall

    //Button - Close
    void ButtonReturn()
    {
        // Plays the reverse cloud transition, then goes to the home page.
        Background.share.PlayReverseCloud();
        UIStateManager.share.ToStateHomePage();
    }
    #endregion
}
