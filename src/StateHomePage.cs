/*
 * Drives the home screen: it resets daily and monthly player data, shows a first-run guide or the
 * main menu, and shows the selected role's model, labels, unlock buttons and red-dot markers.
 * OnEnable always runs ResetUserInfo first and sets judgeInit. Unity then calls Start, which looks
 * up the child objects and runs Init only when judgeInit is set. Otherwise the guide's button sets
 * judgeInit and calls Start itself. Switching roles goes through SelectRole, ChangeRole and
 * InitCharacterModel. That last one slides in a new model and, when the tween ends, calls
 * SetButtons to restore the lock, buy or stage-unlock buttons. Progress and costume choices are
 * written to GameDataMng.UserInfo and saved with UserInfoUtil.Save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateHomePage : SceneState
{
    const int SHOW_NUM = 20;
    /// <summary>
    /// Divisor that turns an activity-mission key into its activity category in ResetUserInfo; for
    /// example key 305 / 100 gives category 3.
    /// </summary>
    const int SORT_VOLUME = 100;

    #region UI component
    public GameObject m_panelCommon; 
    GameObject m_playerIcon;
    public GameObject m_enterMission;
    public GameObject m_enterShop;
    GameObject m_shopIcon;
    public GameObject m_enterHappyTime;
    public GameObject m_enterSettings;
    public GameObject m_enterRank;
    GameObject m_rankLabel;
    GameObject m_buttonActivity;
    GameObject m_enterTask;
    GameObject m_enterSkate;
    public GameObject m_buttonRoleInfor;
    GameObject spriteCap;
    public GameObject m_enterStage;
    public GameObject m_enterDecoration;    
    GameObject m_locked;
    GameObject pivotOfRole;
    GameObject buttonBuyRole;
    GameObject effectBuyRole;
    GameObject buttonToStageFinite;
  
    GameObject inforName;
    GameObject inforLV;
    GameObject inforRole;

    /// <summary>
    /// Number of owned roles, taken in Start; the left and right buttons use it as the wrap-around
    /// bound for SelectRole.
    /// </summary>
    int roleAmount;
    Animation animationEnter;
    public GameObject m_buttonTreasure;
    GameObject fxWindObj;

    GameObject guide1;
    GameObject guide2;
    GameObject mainMenu;

    /// <summary>
    /// Filled only by InitCharacter and cleared by Reset; Refresh shows the item whose list index
    /// equals RoleSelected.
    /// </summary>
    List<UICharacterItem> characters = new List<UICharacterItem>();
    #endregion

    #region onEnable
    /// <summary>
    /// Runs before Start. The setup in Start only happens if judgeInit was set here, or later by
    /// the guide button. That covers a finished guide, an unfinished guide already marked isGuide,
    /// or neither, in which case the guide panels are shown and the main menu is hidden.
    /// </summary>
    void OnEnable()
    {
        ResetUserInfo();
        mainMenu = GenericHelper.FindChildByName(gameObject, "MainMenu", true);
        if (!GameDataMng.UserInfo.finishGuide)
        {
            if (!GameRuntimeData.isGuide)
            {
                guide1 = GenericHelper.FindChildByName(gameObject, "Guide1", true);
                guide2 = GenericHelper.FindChildByName(gameObject, "Guide2", true);
                if (guide1)
                {
                    guide1.SetActive(true);
                }
                if (guide2)
                {
                    guide2.SetActive(true);
                }
                if (mainMenu)
                {
                    mainMenu.SetActive(false);
                }
                // The guide's "buttonknow" child of Guide1 is both the click target that leaves
                // the guide and the transform passed to the player guide as its highlight.
                GameObject buttonknow = GenericHelper.FindChildByName(guide1, "buttonknow", true);
                UIEventListener.Get(buttonknow).onClick = ChangeToMainMune;
                PlayerGuideMain.share.InitData(buttonknow.transform, new Transform[] { buttonknow.transform },
                   GuideManager.GuideType.EnterHomepage, null, false);
            }
            else
            {
                UIStateManager.share.ShowCommon(true);
                mainMenu.SetActive(true);
                judgeInit = true;
            }
        }
        else
        {
            UIStateManager.share.ShowCommon(true);
            mainMenu.SetActive(true);
            judgeInit = true;
        }

        // This is checked separately from the branches above, so the common panel also shows for a
        // player partway through the guide.
        if (GameRuntimeData.isGuide)
        {
            UIStateManager.share.ShowCommon(true);
        }
    }

    /// <summary>
    /// Leaves the first-run guide. judgeInit must be set before Start is called, because Start
    /// skips all main-page setup without it. isGuide is set afterwards so the next OnEnable goes
    /// straight to the main menu.
    /// </summary>
    void ChangeToMainMune(GameObject go)
    {
        if (guide1)
        {
            guide1.SetActive(false);
        }
        if (guide2)
        {
            guide2.SetActive(false);
        }
        if (mainMenu)
        {
            mainMenu.SetActive(true);
        }
        judgeInit = true;
        // Called by hand here, because Unity's own Start call has already passed with judgeInit
        // false and did no setup then.
        Start();
        GameRuntimeData.isGuide = true;
        UIStateManager.share.ShowCommon(true);        
    }

    /// <summary>
    /// Scales every child whose name contains "AnchorScale", clears the loading flag, and records
    /// the role count and current costume. With judgeInit set, it looks up the child objects and
    /// then runs the refresh and setup calls. Those calls need the lookups done first, since Init,
    /// SetRoleIcon and SetEnterShopIcon all use the fields found here.
    /// </summary>
    void Start()
    {
        GameObject[] singleButtons = GenericHelper.FindChildrenByPartName(gameObject, "AnchorScale", true);
        for (int i = 0; i < singleButtons.Length; i++)
        {
            GenericHelper.IpadScale(singleButtons[i], false);
        }
        if (MainMenuManager.isLoading)
        {
            MainMenuManager.isLoading = false;
        }
        gameObject.SetActive(true);
        // Read on every Start, so a role bought later only changes the wrap-around bound after
        // Start runs again.
        roleAmount = GameDataMng.UserInfo.userRoles.Count;
        GameRuntimeData.currentCostume = GameDataMng.UserInfo.currentSelectCostume;

        // 主界面
        if (judgeInit)
        {
            m_playerIcon = GenericHelper.FindChildByName(gameObject, "PlayerIcon", true);
            pivotOfRole = GenericHelper.FindChildByName(gameObject, "PivotOfRole", true);
            m_locked = GenericHelper.FindChildByName(gameObject, "locked", true);
            buttonLeft = GenericHelper.FindChildByName(gameObject, "ButtonLeft", true);
            buttonRight = GenericHelper.FindChildByName(gameObject, "ButtonRight", true);
            buttonBuyRole = GenericHelper.FindChildByName(gameObject, "ButtonBuyRole", true);
            effectBuyRole = GenericHelper.FindChildByName(gameObject, "fx_ui_unlock_y", true);
            buttonToStageFinite = GenericHelper.FindChildByName(gameObject, "Button - ToStageFinite", true);            
            spriteCap = GenericHelper.FindChildByName(m_buttonRoleInfor, "SpriteCap", true);
            inforName = GenericHelper.FindChildByName(gameObject, "InforName", true);
            inforLV = GenericHelper.FindChildByName(gameObject, "InforLV", true);
            inforRole = GenericHelper.FindChildByName(gameObject, "InforRole", true);
            m_shopIcon = GenericHelper.FindChildByName(m_enterShop, "Icon", true);
            m_rankLabel = GenericHelper.FindChildByName(m_enterRank, "RankLabel", true);
            m_enterDecoration = GenericHelper.FindChildByName(gameObject, "ButtonDecoration", true);
            m_buttonActivity = GenericHelper.FindChildByName(gameObject, "ButtonActivity", true);
            m_enterTask = GenericHelper.FindChildByName(gameObject, "Button - EnterTask", true);
            m_enterSkate = GenericHelper.FindChildByName(gameObject, "Button - Skate", true);
            fxWindObj = Resources.Load("Effects/Player/fx_typhoon_UI") as GameObject;
            animationEnter = m_enterStage.GetComponent<Animation>();
            // The activity button is always forced visible and the skate button hidden, whatever
            // their scene state was.
            m_buttonActivity.SetActive(true);
            m_enterSkate.SetActive(false);

            Refresh();
            Init();
            SetEnterShopIcon();
            SetRoleIcon();
            ShowMissionFinishNumber();
            UIStateManager.share.SetMusicAndVoice();
            PlayerGuideMain.share.InitData(m_enterStage.transform, new Transform[] { m_enterStage.transform }, GuideManager.GuideType.FirstChooseMode, null, false);
            PlayerGuideMain.share.InitData(m_enterStage.transform, new Transform[] { m_enterStage.transform }, GuideManager.GuideType.SecondChooseMode, null, false);
        }
    }

    /// <summary>
    /// One-time setup, guarded by m_start until Reset clears it. It picks the role, removes old
    /// models, wires the buttons, builds the model and sets red dots. firstChange is set so
    /// InitCharacterModel uses its slide-in-from-left branch for this first model.
    /// </summary>
    void Init()
    {
        // Start can run twice (by Unity and from ChangeToMainMune), but this guard keeps the model
        // from being built twice.
        if (m_start)
            return;
        buttonBuyRole.SetActive(false);
        m_locked.SetActive(false);
        m_start = true;
        firstChange = true;
        iconName = GameDataMng.UserInfo.IconName;
        m_rankLabel.GetComponent<UILabel>().text = GameDataMng.UserInfo.Account;
        m_playerIcon.GetComponent<UISprite>().spriteName = iconName;

        if (GameRuntimeData.isEnterFromMission)
        {
            SelectRole = GameRuntimeData.selectFromMissionId;
            GameRuntimeData.isEnterFromMission = false;
        }
        else
        {
            // Costume ids hold the role index in the thousands: costume 3002 gives 3002 / 1000 - 1
            // = role 2, the inverse of the (SelectRole + 1) * 1000 base costume in
            // BuyRoleInAllSituation.
            SelectRole = GameDataMng.UserInfo.currentSelectCostume / 1000 - 1;
        }
        
        GameRuntimeData.currentSelectPeople = SelectRole;

        // 清楚角色
        foreach (Transform child in pivotOfRole.transform)
        {
            // Destroy takes effect at the end of the frame, so removing children while iterating
            // the transform does not disturb the loop.
            if (child.name.Contains("Character"))
            {
                Destroy(child.gameObject);
            }
        }

        InitButtonEvent();

        InitCharacterModel();

        SetButtonMessage();

        if (m_enterHappyTime)
        {
            int currentTime = ServerTime.CurrentSecond;
            // The button is hidden once the current server second passes registerTime plus 604800.
            // It is only hidden here, never shown again by this code.
            int regesterTime = GameDataMng.UserInfo.registerTime + 604800;

            if (currentTime > regesterTime)
            {
                m_enterHappyTime.SetActive(false);
            }
        }
    }
    #endregion

    #region ButtonMessage
    /// <summary>
    /// Turns on the red "Message" markers under the treasure, rank, decoration and task buttons.
    /// Each marker here is only switched on, never off, except the task marker set in
    /// SetMissionMessage.
    /// </summary>
    private void SetButtonMessage()
    {
        // treasure
        if (GameDataMng.UserInfo.treasureInGame > 0)
        {
            GameObject messageTreasure = GenericHelper.FindChildByName(m_buttonTreasure, "Message", true);
            messageTreasure.SetActive(true);
        }

        // rank
        int rankIndexs = GameDataMng.UserInfo.rankInfos.Count;
        for (int index = 0; index < rankIndexs; index++)
        {
            // isChangeScore does not change inside the loop, so this reduces to: the flag is set
            // and at least one rank entry has Rank >= 0. The first match is enough.
            if (GameDataMng.UserInfo.isChangeScore && GameDataMng.UserInfo.rankInfos[index].Rank >= 0)
            {
                GameObject messageRank = GenericHelper.FindChildByName(m_enterRank, "Message", true);
                messageRank.SetActive(true);
                break;
            }
        }

        // decoration
        if (GameDataMng.UserInfo.hasDecorationComposed)
        {
            GameObject messageDecoration = GenericHelper.FindChildByName(m_enterDecoration, "Message", true);
            messageDecoration.SetActive(true);
        }

        //mission
        SetMissionMessage();

    }

    /// <summary>
    /// Shows the task button's marker when the activity total reaches 100, or when any daily task
    /// or main-line mission can be claimed. Otherwise it hides it.
    /// </summary>
    private void SetMissionMessage()
    {
        // mission
        GameObject messageMission = GenericHelper.FindChildByName(m_enterTask, "Message", true);

        bool canGetReward = false;

        // 活跃度奖励是否可以领取
        int amount = 0;
        // Sums the amounts of finished activity entries; for example finished entries of 40 and 60
        // give 100, enough to show the marker.
        foreach (var activeAmountInfo in GameDataMng.UserInfo.activeAmountInfos)
        {
            if (activeAmountInfo.isFinish)
            {
                amount += activeAmountInfo.amount;
            }
        }

        // 24:00前的奖励
        if(GameDataMng.UserInfo.isRewardActive)
        { 
            // Once the activity reward has been taken today, the activity total no longer counts
            // toward the marker.
            amount = 0;
        }

        // 任务是否可以领取
        foreach (var info in GameDataMng.UserInfo.taskInfos)
        {
            // A task is claimable when its progress reaches GetValueNeed() and it is not yet
            // finished.
            if (info.amount >= info.GetValueNeed() && !info.isFinish)
            {
                canGetReward = true;
                break;
            }

        }

        // 主线任务
        if (!canGetReward)
        {
            foreach (var missionIndex in GameDataMng.UserInfo.missionList)
            {
                MissionInfo info = GameDataMng.UserInfo.userMissions[missionIndex];

                // A mission counts as claimable when it has reached its target and LastTime is
                // still 0.
                if (info.Completion >= info.GetTarget() && info.LastTime == 0)
                {
                    canGetReward = true;
                    break;
                }
            }
        }
        if (amount >= 100 || canGetReward)
        {
            messageMission.SetActive(true);
        }
        else
        {
            messageMission.SetActive(false);
        }
       
    }
    #endregion

    #region InitCharacter
    /// <summary>
    /// Scans the owned roles for the given key and initialises a UICharacterItem on pivotOfRole
    /// from it. The component is added only if missing, so repeated calls reuse one component but
    /// still append it to characters each time.
    /// </summary>
    void InitCharacter(int selectRole)
    {
        foreach (KeyValuePair<int, RoleInfo> pair in GameDataMng.UserInfo.userRoles)
        {
            if (pair.Key == selectRole)
            {
                RoleInfo info = pair.Value;
                UICharacterItem c;
                if (!pivotOfRole.GetComponent<UICharacterItem>())
                {
                    c = pivotOfRole.AddComponent<UICharacterItem>();
                }
                else
                {
                    c = pivotOfRole.GetComponent<UICharacterItem>();
                }
                c.Init(info);
                characters.Add(c);
            }
        }
    }

    /// <summary>
    /// Shows the item whose list index equals RoleSelected and hides all others; an empty list does
    /// nothing.
    /// </summary>
    public void Refresh()
    {
        for (int index = 0; index < characters.Count; index++)
        {
            characters[index].Show(index == GameDataMng.UserInfo.RoleSelected);
        }
    }
    #endregion
    
    #region ButtonEvent
    /// <summary>
    /// Handlers attached with = replace any existing ones, while those attached with += add to
    /// them. The only caller is Init, whose m_start guard limits this to one run per Reset.
    /// </summary>
    private void InitButtonEvent()
    {
        UIEventListener.Get(buttonLeft).onClick = OnChangeRoleLeft;
        UIEventListener.Get(buttonRight).onClick = OnChangeRoleRight;
        UIEventListener.Get(buttonBuyRole).onClick = OnBuyRole;

        UIEventListener.Get(m_enterMission).onClick = OnEnterMission;
        UIEventListener.Get(m_enterShop).onClick = OnEnterShop;
        UIEventListener.Get(m_enterSettings).onClick += OnEnterSettings;
        UIEventListener.Get(m_enterRank).onClick += OnEnterRank;
        UIEventListener.Get(m_buttonRoleInfor).onClick += OnLevelRole;
        UIEventListener.Get(m_buttonTreasure).onClick = OnEnterTreasure;
        UIEventListener.Get(m_enterDecoration).onClick = OnEnterDecoration;
        UIEventListener.Get(m_enterHappyTime).onClick = OnEnterHappyTime;
        UIEventListener.Get(m_buttonActivity).onClick = OnEnterActivity;
        
        UIEventListener.Get(m_enterTask).onClick = OnEnterTask;
        UIEventListener.Get(m_enterSkate).onClick = OnEnterSkate;
        UIEventListener.Get(m_enterStage).onClick += OnEnterStage;
        // enter key
        UIEventListener.Get(m_enterStage).onKey = delegate(GameObject go, KeyCode key) {
            // Fires on Space delivered as the key event, or when KeypadEnter went down this frame;
            // both routes go through OnEnterStage and its collider lock.
            if (key == (KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                OnEnterStage(go);
            }
        };
    }

    public void OnEnterMission(GameObject go)
    {
        UIStateManager.share.ShowCommon(false);
        UIStateManager.share.ToStateMission();
    }

    public void OnEnterShop(GameObject go)
    {
        UIStateManager.share.ShowCommon(false);
        UIStateManager.share.ToStateShop();
    }

    public void OnEnterTreasure(GameObject go)
    {
        UIStateManager.share.ShowCommon(false);
        UIStateManager.share.ToStateTreasure();
    }

    /// <summary>
    /// Clears the decoration red-dot flag and saves before leaving, so the marker stays off on
    /// return; unlike the other entries, it keeps the common panel visible.
    /// </summary>
    public void OnEnterDecoration(GameObject go)
    {
        UIStateManager.share.ShowCommon(true);
        GameDataMng.UserInfo.hasDecorationComposed = false;
        UserInfoUtil.Save(null);
        UIStateManager.share.ToStateDecoration();
    }

    public void OnEnterHappyTime(GameObject go)
    {
        UIStateManager.share.ShowCommon(false);
        UIStateManager.share.ToStateHappyTime(0);
    }

    public void OnEnterActivity(GameObject go)
    {
        UIStateManager.share.ShowCommon(false);
        UIStateManager.share.ToStateActivity();
        
    }

    public void OnEnterTask(GameObject go)
    {
        UIStateManager.share.ShowCommon(false);
        UIStateManager.share.ToStateTask();
    }

    public void OnEnterSkate(GameObject go)
    {
        UIStateManager.share.ShowCommon(false);
        UIStateManager.share.ToStateSkate();
    }

    /// <summary>
    /// Disables the stage button's collider so repeated taps during the half-second EnterStage wait
    /// do not start more coroutines; EnterStage, or ChangeRole if the role is switched meanwhile,
    /// turns it back on.
    /// </summary>
    public void OnEnterStage(GameObject go)
    {
        StartCoroutine(EnterStage());
        m_enterStage.GetComponent<BoxCollider>().enabled = false;
        if (animationEnter != null)
        {
            animationEnter.Play();
        }
    }

    /// <summary>
    /// Waits 0.5 s so the enter animation can play, then sets the stage mode to Finite. It
    /// continues to mode selection only if the selected role is unlocked; otherwise it shows a
    /// single-button message box.
    /// </summary>
    IEnumerator EnterStage()
    {
        yield return new WaitForSeconds(0.5f);
        m_enterStage.GetComponent<BoxCollider>().enabled = true;
        GameDataMng.UserInfo.StageMode = StageModeType.Finite;

        RoleInfo playOne = UserInfoUtil.GetOneRoleInfo(SelectRole);
        if (playOne.IsUnLock())
        {
            UIStateManager.share.ShowCommon(false);
            Background.share.PlayForwardCloud();
            UIStateManager.share.ToStateChooseMode();
        }
        else
        {
            UIMessageBox.Create(mUIRoot, new MessageBoxData { body = "该角色未解锁", Single = true }, null);
        }
    }

    public void OnEnterSettings(GameObject go)
    {
        UIStateManager.share.ShowCommon(false);
        UIStateManager.share.ToStateSetting();
    }

    /// <summary>
    /// The only entry that leaves the common panel as it is.
    /// </summary>
    void OnEnterRank(GameObject go)
    {
        UIStateManager.share.ToStateRank();
    }

    /// <summary>
    /// Opens role upgrade only for an unlocked role, with the same locked-role message box as
    /// EnterStage otherwise.
    /// </summary>
    void OnLevelRole(GameObject go)
    {
        RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(SelectRole);
        if (roleInfo.IsUnLock())
        {
            UIStateManager.share.ShowCommon(false);
            UIStateManager.share.ToStateRoleUpgrade();
        }
        else
        {
            UIMessageBox.Create(mUIRoot, new MessageBoxData { body = "该角色未解锁", Single = true }, null);
        }
    }
    #endregion

    #region MsgTips
    //[红点提示]显示任务数量上限
    void ShowMissionFinishNumber()
    {
        int finishNumber = MissionFinishNumber();
        SetMissionButton(finishNumber);
    }

    /// <summary>
    /// Zero or a negative count hides both the label and the marker. A positive count shows the
    /// marker and writes the number into the label's text.
    /// </summary>
    void SetMissionButton(int number)
    {
        GameObject label = GenericHelper.FindChildByName(m_enterMission, "LabelMessage", true);
        GameObject mark = GenericHelper.FindChildByName(m_enterMission, "Message", true);
        if (number <= 0)
        {
            number = 0;
            label.SetActive(false);
            mark.SetActive(false);
        }
        else
        {
            label.SetActive(false);
            mark.SetActive(true);
            label.GetComponent<UILabel>().text = number.ToString();
        }
    }

    /// <summary>
    /// The shop icon sprite name is "HP_" plus the current weapon's base name; a UISprite is added
    /// first if the icon has none.
    /// </summary>
    void SetEnterShopIcon()
    {
        WeaponInfo w = UserInfoUtil.GetCurrentWeapon();
        string spriteName = "HP_" + w.GetBaseData().name;

        if (m_shopIcon.GetComponent<UISprite>() == null)
        {
            m_shopIcon.AddComponent<UISprite>();
        }

        m_shopIcon.GetComponent<UISprite>().spriteName = spriteName;
    }

    /// <summary>
    /// Shows the selected role's in-game sprite on the role-info button cap, adding a UISprite if
    /// needed; ChangeRole calls it again after each switch.
    /// </summary>
    void SetRoleIcon()
    {
        RoleInfo info = UserInfoUtil.GetOneRoleInfo(SelectRole);
        string spriteName = "" + info.baseData().spriteNameInGame;

        if (spriteCap.GetComponent<UISprite>() == null)
        {
            spriteCap.AddComponent<UISprite>();
        }

        spriteCap.GetComponent<UISprite>().spriteName = spriteName;
    }

    /// <summary>
    /// Moves every checked mission that has reached its target out of checkMissionList, adding one
    /// to the saved missionFinishNumber for each. The total therefore builds up across calls until
    /// ResetUserInfo zeroes it.
    /// </summary>
    int MissionFinishNumber()
    {
        if (GameDataMng.UserInfo.checkMissionList.Count > 0)
        {
            for (int i = 0; i < GameDataMng.UserInfo.checkMissionList.Count; i++)
            {
                missionInfo = UserInfoUtil.GetMissionInfo(GameDataMng.UserInfo.checkMissionList[i]);
                if (missionInfo.Completion >= missionInfo.GetTarget())
                {
                    GameDataMng.UserInfo.checkMissionList.Remove(GameDataMng.UserInfo.checkMissionList[i]);
                    GameDataMng.UserInfo.missionFinishNumber++;
                    // Remove shifts later entries down by one, so i steps back to check the entry
                    // that moved into this slot. With [5, 7] and mission 5 complete, 7 is then
                    // checked at index 0.
                    i--;
                }
            }
        }

        return GameDataMng.UserInfo.missionFinishNumber;
    }

    /// <summary>
    /// Shows the milestone badge with the count of reached but unclaimed milestones, then hides
    /// label and marker when that count is 0.
    /// </summary>
    void ShowMilestoneFinishNumber()
    {
        GameObject mission = GenericHelper.FindChildByName(gameObject, "Button - Milestone", true);
        GenericHelper.FindChildByName(mission, "LabelMessage", true).SetActive(true);
        GenericHelper.FindChildByName(mission, "Message", true).SetActive(true);
        GenericHelper.FindChildByName(mission, "LabelMessage", true).GetComponent<UILabel>().text = MilestoneFinishNumber().ToString();

        if (MilestoneFinishNumber() == 0)
        {
            GenericHelper.FindChildByName(mission, "LabelMessage", true).SetActive(false);
            GenericHelper.FindChildByName(mission, "Message", true).SetActive(false);
        }
    }

    /// <summary>
    /// Counts milestone configs whose condition1 mileage has been reached and whose id is not yet
    /// in MileageList.
    /// </summary>
    int MilestoneFinishNumber()
    {
        int finishNumber = 0;
        foreach (var pair in GameDataMng.GameInfo.MilestoneConfigData)
        {
            MilestoneConfig info = pair.Value;

            if (GameDataMng.UserInfo.Mileages >= info.condition1 && !GameDataMng.UserInfo.MileageList.ContainsKey(info.id))
            {
                finishNumber++;
            }
        }

        return finishNumber;
    }
    #endregion
    #region RoleMove
    /// <summary>
    /// Clears each live character item and empties the list. It also resets m_start so the next
    /// Init runs its full setup again.
    /// </summary>
    public void Reset()
    {
        m_start = false;
        foreach (UICharacterItem item in characters)
        {
            if(item)
            {
                item.Clear();
            }
        }
        characters.Clear();
    }

    /// <summary>
    /// Every write also copies the index into GameRuntimeData.currentSelectPeople, so the runtime
    /// data follows each left or right step.
    /// </summary>
    public int SelectRole
    {
        get { return selectRole; }
        set
        {
            selectRole = value;
            GameRuntimeData.currentSelectPeople = selectRole;
        }
    }

    int selectRole;
    /// <summary>
    /// True only for the first model built by Init; InitCharacterModel then slides the model in
    /// from the left and ignores judgeDirection.
    /// </summary>
    bool firstChange;
    /// <summary>
    /// 0 after a left press and 1 after a right press; InitCharacterModel uses it to choose the
    /// side the new model enters from.
    /// </summary>
    int judgeDirection;
    /// <summary>
    /// Gate for Start's main-page setup, set by OnEnable or ChangeToMainMune.
    /// </summary>
    bool judgeInit;
    GameObject uiCharater;
    GameObject buttonLeft;
    GameObject buttonRight;
    bool m_start;
    MissionInfo missionInfo;
    string iconName;

    /// <summary>
    /// Steps the selection down, wrapping 0 to roleAmount - 1 (with 4 roles, 0 becomes 3). It then
    /// slides the current model off 1000 local units to the left and builds the new one.
    /// </summary>
    public void OnChangeRoleLeft(GameObject go)
    {
        SelectRole--;
        if (SelectRole < 0)
        {
            SelectRole = roleAmount - 1;
        }
        firstChange = false;
        GameObject inforRoleleft = GenericHelper.FindChildByPartName(pivotOfRole, "Character", true);
        // The outgoing model is moved under "RolePiot" so that later searches of pivotOfRole for
        // "Character" find only the new model while the old one tweens away.
        GameObject rolePivot = GenericHelper.FindChildByName(gameObject, "RolePiot", true);
        inforRoleleft.transform.parent = rolePivot.transform;

        // 销毁过期的模型
        Vector3 endPosition = new Vector3(inforRoleleft.transform.localPosition.x - 1000.0f, 0, 0);

        // iTween calls DestroyPastRole on this object by name after the 2 s move, passing the
        // outgoing model, so each old model is destroyed when its slide ends.
        iTween.MoveTo(inforRoleleft, iTween.Hash("position", endPosition, "time", 2.0f, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "DestroyPastRole", "oncompleteparams", inforRoleleft));
        judgeDirection = 0;
        ChangeRole();

    }

    /// <summary>
    /// Mirror of the left button: it wraps roleAmount - 1 to 0 and sends the old model 1000 units
    /// right. firstChange is cleared in ChangeRole rather than here.
    /// </summary>
    public void OnChangeRoleRight(GameObject go)
    {
        SelectRole++;
        if (SelectRole >= roleAmount)
        {
            SelectRole = 0;
        }

        GameObject inforRoleright = GenericHelper.FindChildByPartName(pivotOfRole, "Character", true);
        GameObject rolePivot = GenericHelper.FindChildByName(gameObject, "RolePiot", true);
        inforRoleright.transform.parent = rolePivot.transform;

        // 销毁过期的模型
        Vector3 endPosition = new Vector3(inforRoleright.transform.localPosition.x + 1000.0f, 0, 0);

        iTween.MoveTo(inforRoleright, iTween.Hash("position", endPosition, "time", 2.0f, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "DestroyPastRole", "oncompleteparams", inforRoleright));
        judgeDirection = 1;
        ChangeRole();
    }

    /// <summary>
    /// Applies a role switch. It stores the role's costume if unlocked, restarts the background
    /// change, records the selection, and builds the new model. The lock, buy and stage buttons
    /// stay hidden until the model's tween finishes and calls SetButtons.
    /// </summary>
    void ChangeRole()
    {
        RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(SelectRole);
        if (roleInfo.IsUnLock())
        {
            // Locked roles leave currentCostume unchanged, so OnDisable saves the last unlocked
            // role's costume.
            GameRuntimeData.currentCostume = GameDataMng.UserInfo.costumeSelectList[SelectRole];
        }
        // Stops every coroutine on this object, including a pending EnterStage wait. The stage
        // collider that wait would have turned back on is enabled here instead.
        StopAllCoroutines();
        m_enterStage.GetComponent<BoxCollider>().enabled = true;
        StartCoroutine(Background.share.OnChangeBackGround());
        GameRuntimeData.currentSelectPeople = SelectRole;
        UserInfoUtil.SelectRole(SelectRole);
        firstChange = false;

        InitCharacterModel();

        m_locked.SetActive(false);
        buttonBuyRole.SetActive(false);
        buttonToStageFinite.SetActive(false);
        SetRoleIcon();
    } 

    /// <summary>
    /// Fills the name, level and description labels from the role; it is called after each model
    /// build and after a purchase.
    /// </summary>
    void SetHomePageInfo(RoleInfo role)
    {
        inforName.GetComponent<UILabel>().text = role.GetNameUI();
        inforLV.GetComponent<UILabel>().text = role.Level.ToString();
        inforRole.GetComponent<UILabel>().text = role.GetRoleDescription();
    }

    /// <summary>
    /// Target of the iTween oncomplete callback set in the role-change handlers.
    /// </summary>
    void DestroyPastRole(GameObject go)
    {
        Destroy(go);
    }
    #endregion

    #region UnLock
    void ChangeToStateStage()
    {
        UIStateManager.share.ToStateStarReward();
    }

    /// <summary>
    /// Called by iTween when a model finishes sliding in. An unlocked role hides all three
    /// controls. A locked role with a non-zero unlock condition gets the stage-unlock button. One
    /// with condition 0 gets the lock marker and a buy button.
    /// </summary>
    void SetButtons(RoleInfo roleInfo)
    {
        if (roleInfo.IsUnLock())
        {
            m_locked.SetActive(false);
            buttonBuyRole.SetActive(false);
            buttonToStageFinite.SetActive(false);
        }
        else if (!roleInfo.IsUnLock())
        {
            int limitLevel = roleInfo.GetUnlockCondition();
            if (limitLevel != 0)
            {
                m_locked.SetActive(false);
                buttonBuyRole.SetActive(false);
                buttonToStageFinite.SetActive(true);
                
                UILabel labelBuyStage = GenericHelper.FindChildWidgetByName<UILabel>(buttonToStageFinite, "Stage", true);

                // Conditions below 1000 are a stage number shown as is. Higher ones hold a star
                // count in the last three digits: 1030 % 1000 gives 30 stars.
                if (limitLevel < 1000)
                {
                    if (labelBuyStage)
                    {
                        labelBuyStage.text = string.Format("通过挑战模式第{0}关后解锁", limitLevel);
                    }
                }
                else
                {
                    int starCount = limitLevel % 1000;
                    if (labelBuyStage)
                    {
                        labelBuyStage.text = string.Format("挑战模式累计{0}个星星数之后解锁", starCount);
                    }
                }
                // Assigned with =, so each call replaces the previous handler instead of adding
                // another.
                UIEventListener.Get(buttonToStageFinite).onClick = delegate (GameObject go) {
                    ChangeToStateStage();
                };
            }
            else
            {
                // Only this branch shows the buy button, so OnBuyRole is reachable only for roles
                // whose unlock condition is 0.
                m_locked.SetActive(true);
                buttonBuyRole.SetActive(true);
                buttonToStageFinite.SetActive(false);
                PlayerData now = roleInfo.baseData();

                // A diamond price takes priority. When both prices are 0, the label and sprite
                // keep whatever they last showed.
                if (now.priceDiamond != 0)
                {
                    UILabel labelBuyRole = GenericHelper.FindChildWidgetByName<UILabel>(buttonBuyRole, "Label", true);
                    labelBuyRole.text = string.Format("{0}解锁", now.priceDiamond);

                    UISprite spriteBuyRole = GenericHelper.FindChildWidgetByName<UISprite>(buttonBuyRole, "Sprite1", true);
                    spriteBuyRole.spriteName = "diamond";
                }
                else if (now.priceCoin != 0)
                {
                    UILabel labelBuyRole = GenericHelper.FindChildWidgetByName<UILabel>(buttonBuyRole, "Label", true);
                    labelBuyRole.text = string.Format("{0}解锁", now.priceCoin);

                    UISprite spriteBuyRole = GenericHelper.FindChildWidgetByName<UISprite>(buttonBuyRole, "Sprite1", true);
                    spriteBuyRole.spriteName = "money";
                }
            }
        }
    }

    /// <summary>
    /// Buys the selected role when IsLock is 0, paying in diamonds if it has a diamond price and in
    /// gold otherwise. It saves only after a successful payment. A shortfall opens a prompt whose
    /// type routes to the matching charge screen, and any other IsLock value just hides the button.
    /// </summary>
    void OnBuyRole(GameObject go)
    {
        RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(SelectRole);

        if (roleInfo.IsLock == 0)
        {
            // The diamond check comes first, so a role priced in both currencies is never bought
            // with gold.
            if (roleInfo.GetPriceDiamond() > 0)
            {
                if (GameDataMng.UserInfo.Diamond >= roleInfo.GetPriceDiamond())
                {
                    UserInfoUtil.UseDiamond(roleInfo.GetPriceDiamond());
                    BuyRoleInAllSituation(roleInfo);
                    UserInfoUtil.Save(null);
                }
                else
                {
                    createInforTalkLabel("钻石不足，是否去购买钻石？", 2);
                }
            }
            else if (GameDataMng.UserInfo.Gold >= roleInfo.GetPriceGold())
            {
                UserInfoUtil.UseGold(roleInfo.GetPriceGold());
                BuyRoleInAllSituation(roleInfo);
                UserInfoUtil.Save(null);
            }
            else
            {
                createInforTalkLabel("金币不足，是否去购买金币？", 1);
            }
        }
        else
        {
            buttonBuyRole.SetActive(false);
        }
    }

    /// <summary>
    /// Completes a purchase already paid for. It flags which currency changed and reports diamond
    /// purchases to the analytics helper. It then adds the character, raises it one level,
    /// refreshes the labels and buttons, and selects its costume.
    /// </summary>
    void BuyRoleInAllSituation(RoleInfo roleInfo)
    {
        if (roleInfo.GetPriceDiamond() > 0)
        {
            GameRuntimeData.diamondChange = true;
            TalkingDataHelper.OnPurchaseItem("解锁角色： " + roleInfo.GetNameUI(), 1, roleInfo.GetPriceDiamond());
        }
        else
        {
            GameRuntimeData.goldChange = true;
        }
        // Turning the effect off and on again restarts it even when it is still active from an
        // earlier purchase.
        effectBuyRole.SetActive(false);
        effectBuyRole.SetActive(true);
        UserInfoUtil.AddCharacter(roleInfo);
        roleInfo.AddOneLevel();
        SetHomePageInfo(roleInfo);
        
        buttonBuyRole.SetActive(false);
        m_locked.SetActive(false);
        UIStateManager.share.ShowCommon(true);
        GameRuntimeData.currentCostume = GameDataMng.UserInfo.costumeSelectList[SelectRole];
        // Marks the role's base costume as owned: role index 2 maps to costume 3000, matching the
        // / 1000 - 1 mapping in Init.
        GameDataMng.UserInfo.costumeList[(SelectRole + 1) * 1000] = true;
    }
    #endregion

    #region RoleModel
    /// <summary>
    /// Loads the selected costume's UI prefab through costumeSelectList and CostumeConfigs and adds
    /// it under pivotOfRole. It then tweens it into place; SetButtons receives the RoleInfo when
    /// the move ends.
    /// </summary>
    void InitCharacterModel()
    {
        RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(SelectRole);
        int costumeId = GameDataMng.UserInfo.costumeSelectList[SelectRole];
        string costumeResourcePath = GameDataMng.GameInfo.CostumeConfigs[costumeId].uiPrefab;

        GameObject model = Resources.Load<GameObject>(costumeResourcePath);
        // The pivot's rotation is reset so every new model starts facing the same way.
        pivotOfRole.transform.rotation = Quaternion.identity;
        uiCharater = NGUITools.AddChild(pivotOfRole, model);
       

        //移动角色
        Vector3 positionOfRole;
        positionOfRole = new Vector3();
        // First model: it starts 2 units left of its prefab position and slides back to that
        // position over 1 s.
        if (firstChange)
        {
            positionOfRole = uiCharater.transform.localPosition;
            uiCharater.transform.localPosition -= new Vector3(2, 0, 0);
            iTween.MoveTo(uiCharater, iTween.Hash("position", positionOfRole, "time", 1.0f, "islocal", true,
                "oncompletetarget", gameObject, "oncomplete", "SetButtons", "oncompleteparams", roleInfo));
        }
        else
        {
            // After a left press the model starts 2 units right and slides left to x with y and z
            // set to 0; after a right press it starts 2 units left and slides right. Other
            // judgeDirection values would leave it unmoved with a zero target.
            if (judgeDirection == 0)
            {
                uiCharater.transform.localPosition += new Vector3(2, 0, 0);
                positionOfRole = new Vector3(uiCharater.transform.localPosition.x - (2), 0, 0);
            }
            else if (judgeDirection == 1)
            {
                uiCharater.transform.localPosition -= new Vector3(2, 0, 0);
                positionOfRole = new Vector3(uiCharater.transform.localPosition.x + (2), 0, 0);
            }
            iTween.MoveTo(uiCharater, iTween.Hash("position", positionOfRole, "time", 1.0f, "islocal", true,
                "oncompletetarget", gameObject, "oncomplete", "SetButtons", "oncompleteparams", roleInfo));
        }

        //特效
        if (costumeId == 2001)
        {
            // For costume 2001 PlayFx repeats every loopAnimationTime seconds after 0.2 s. Any
            // other costume runs CancelInvoke, which stops every Invoke on this component.
            InvokeRepeating("PlayFx", 0.2f, GameRuntimeData.loopAnimationTime);
        }
        else
        {
            CancelInvoke();
        }

        ShowCharater();
        SetHomePageInfo(roleInfo);
    }

    /// <summary>
    /// Spawns the loaded effect at the current model's local origin and despawns it after 2 s;
    /// uiCharater is read at call time, so it follows the newest model.
    /// </summary>
    void PlayFx()
    {
        var go = Spawner.Spawn(fxWindObj, Vector3.zero, Quaternion.identity);
        go.transform.SetParent(uiCharater.transform, false);
        StartCoroutine(Spawner.Kill(go, 2f));
    }

    string layer = "ModelUI";
    /// <summary>
    /// Uniform grey used to tint both the role and weapon materials shown in the UI.
    /// </summary>
    Color color = new Color(0.5882353f, 0.5882353f, 0.5882353f);
    GameObject weaponLeft;
    GameObject weaponRight;

    /// <summary>
    /// Puts the whole model on the "ModelUI" layer and tints the first skinned mesh's material;
    /// using .material gives this renderer its own material instance.
    /// </summary>
    void ShowCharater()
    {

        GenericHelper.SetLayer(uiCharater, layer);
        uiCharater.GetComponentInChildren<SkinnedMeshRenderer>().material.color = color;

    }

    /// <summary>
    /// Replaces the weapon models with the main weapon's UI prefab: it is always put in the main
    /// hand, and also in the off hand when the weapon data sets offHand.
    /// </summary>
    void ShowWeapon()
    {
        WeaponData w = GameRuntimeData.GetWeaponData(GameDataMng.UserInfo.MainWeapon);
        ClearWeapon();
        GameObject weaponPrefab = Resources.Load<GameObject>(w.prefabUI);
        ShowOneWeapon(weaponPrefab, ref weaponRight, "main_hand");
        if (w.offHand)
        {
            ShowOneWeapon(weaponPrefab, ref weaponLeft, "off_hand");
        }
    }

    void ClearWeapon()
    {
        if (weaponLeft) Destroy(weaponLeft.gameObject);
        if (weaponRight) Destroy(weaponRight.gameObject);
    }

    /// <summary>
    /// Finds the named hand under the model, then its "weaponScale" child, and instantiates the
    /// prefab there. The result is written back through ref so ClearWeapon can destroy it later.
    /// </summary>
    void ShowOneWeapon(GameObject prefab, ref GameObject weapon, string name)
    {
        GameObject hand = GenericHelper.FindChildByName(uiCharater, name, true);
        GameObject scale = GenericHelper.FindChildByName(hand, "weaponScale", true);
        weapon = NGUITools.AddChild(scale, prefab);
        GenericHelper.SetLayer(weapon, "ModelUI");

        weapon.GetComponentInChildren<MeshRenderer>().material.color = color;
    }

    /// <summary>
    /// On OK, type 1 opens the gold charge screen and type 2 the diamond one; any other type, or a
    /// non-OK answer, only closes the box.
    /// </summary>
    public void createInforTalkLabel(string str, int type)
    {

        MessageBoxData data = new MessageBoxData{ body = str };


        UIMessageBox.Create(mUIRoot, data, delegate(int n) {
            if (n == MessageBoxData.OK)
            {
                if (type == 1)
                    UIStateManager.share.ToStateCharge(ChargeType.NewGold);
                else if (type == 2)
                    UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
            }
        });
    }
    #endregion

    #region roleMussage

    /// <summary>
    /// Runs on every enable before the guide or menu setup. On the first login this month, or with
    /// no login recorded, it clears the reward flag on monthly-login activities. Skate and costume
    /// lists are always rebuilt. A new day resets daily progress and saves.
    /// </summary>
    void ResetUserInfo()
    {
        if (Utility.IsFirstLandThisMonth() || GameDataMng.UserInfo.LastLoginTime == 0)
        {
            // Moth login
            if (GameDataMng.UserInfo.activityMissionList.Count != 0)
            {
                foreach (var v in GameDataMng.UserInfo.activityMissionList)
                {
                    // Integer division by SORT_VOLUME turns an activity key into its type; for
                    // example key 305 gives type 3.
                    int key = v.Key / SORT_VOLUME;
                    if (key == (int)ActivityType.LoginMonth)
                    {
                        v.Value.isReward = false;
                    }
                }
            }
        }

        GameDataMng.UserInfo.SkateInfos.Clear();
        GameDataMng.UserInfo.SetSkateInfos();
        GameDataMng.UserInfo.SetCostumeList();

        // It counts as a new day when the current server second is past the end of the day
        // containing LastLoginTime. A LastLoginTime of 0 is handled the same way, by TodayEndTime
        // of 0.
        bool isNextDay = ServerTime.CurrentSecond > ServerTime.TodayEndTime(GameDataMng.UserInfo.LastLoginTime);

        if (isNextDay)
        {
            GameDataMng.UserInfo.LastLoginTime = ServerTime.CurrentSecond;
            GameDataMng.UserInfo.activityRecordInfo.ResetRecord();
            GameDataMng.UserInfo.isRewardActive = false;
            // reset all active
            foreach (var v in GameDataMng.UserInfo.activeAmountInfos)
            {
                v.isFinish = false;
            }
            // After every activity entry is cleared, the entry at index 2 is set finished again,
            // so the daily total starts from that entry's amount.
            GameDataMng.UserInfo.activeAmountInfos[2].isFinish = true;

            // 活动任务
            foreach (var v in GameDataMng.UserInfo.activityMissionList)
            {
                int key = v.Key / SORT_VOLUME;
                if (key == (int)ActivityType.ContinueLogin)
                {
                    v.Value.isFinish = false;
                    v.Value.isReward = false;
                }
            }

            // Raises energyFinite to 5 if it is lower, and never lowers it.
            if (GameDataMng.UserInfo != null && GameDataMng.UserInfo.energyFinite < 5)
            {
                GameDataMng.UserInfo.energyFinite = 5;
            }

            // 检查任务
            if (GameDataMng.UserInfo.checkMissionList.Count > 0)
            {
                int count = GameDataMng.UserInfo.checkMissionList.Count;

                // Every mission still waiting in checkMissionList is reported as failed before the
                // daily mission data is wiped.
                for (int i = 0; i < count; ++i)
                {
                    int id = GameDataMng.UserInfo.checkMissionList[i];
                    TalkingDataHelper.OnFailedMission(GameDataMng.UserInfo.userMissions[id].GetDesc(), "过时");
                }
            }

            GameDataMng.UserInfo.missionList.Clear();
            int amount = GameDataMng.UserInfo.userMissions.Count;
            // Mission keys are read as 1 through the count, and each one's completion and LastTime
            // are zeroed so SetMissionMessage and MissionFinishNumber start fresh.
            for (int i = 1; i <= amount; i++)
            {
                GameDataMng.UserInfo.userMissions[i].Completion = 0;
                GameDataMng.UserInfo.userMissions[i].LastTime = 0;
            }
            GameDataMng.UserInfo.missionFinishNumber = 0;

            // Daily treasure purchases reset to the buyingTimes of treasure config 1001.
            GameDataMng.UserInfo.normalTreasureTimes = GameDataMng.GameInfo.treasureConfig[1001].buyingTimes;

            UserInfoUtil.Save(null);
        }
    }

    /// <summary>
    /// Saves only when the runtime costume differs from the stored one, so leaving the page without
    /// a change does not write.
    /// </summary>
    private void OnDisable()
    {
        if (GameDataMng.UserInfo.currentSelectCostume != GameRuntimeData.currentCostume)
        {
            GameDataMng.UserInfo.currentSelectCostume = GameRuntimeData.currentCostume;
            UserInfoUtil.Save(null);
        }
    }
    #endregion
}
