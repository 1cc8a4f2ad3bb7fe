/*
 * Handles account entry. Init loads the nickname and forbidden-word tables and wires a nickname
 * panel, a name/password login panel and two platform login buttons. It leaves only the platform
 * buttons visible and logs in on its own when the saved setting asks for it. Login and register
 * queries replace GameDataMng.UserInfo in their callbacks; a returned user with no Account opens
 * the nickname panel, where CreatePlayer checks the name and builds a fresh UserInfo. Every
 * successful path ends in LoginGameSuccessed, which tops up user data, records analytics and loads
 * MainMenu.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateAccount : SceneState
{
    GameObject PanelLogin;          //登录面板
    GameObject PanelNickName;       //昵称面板
    GameObject iconBtn;             //头像随机按钮
    UISprite iconSpr;               //头像图片
    UIInput accountInput;           //昵称输入框
    UIPopupList popupList;
    UIInput LInputAccount;
    UIInput LInputPassword;
    GameObject buttonRegister;      //注册按钮
    GameObject buttonLogin;         //登录按钮
    GameObject loginObj;            //不要了 
    GameObject tencentPlatform;     //微信/QQ/设备登录平台

    string account;
    string password;

    /// <summary>
    /// Loaded once in Init; the dice button and LoginGame pass it to Utility.GetRandomName.
    /// </summary>
    public List<List<string>> nameList; //昵称库
    /// <summary>
    /// Indexed by substring length minus one in CheckForbiddenWords, so list i is searched for
    /// substrings i+1 characters long.
    /// </summary>
    public List<List<string>> forbiddenWords;   //屏蔽词库

    /// <summary>
    /// iconName and lastIconName both start null, so the first redraw loop in SetRandomIcon or
    /// LoginGame always draws at least once.
    /// </summary>
    string iconName;     //图标名称

    string lastIconName; //上次随机的图标名称

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened StateAccount.
    /// </summary>
    public static StateAccount instance;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Init();

        GameRuntimeData.chooseModel = 6;
    }

    // 初始化
    void Init()
    {
        //读取昵称库和屏蔽词库
        nameList = GenericHelper.ReadCSV("documents/nicknames");
        forbiddenWords = GenericHelper.ReadText("documents/forbiddenWords");

        GameObject btnDice = GenericHelper.FindChildByName(base.gameObject, "btnDice", true);
        PanelNickName = GenericHelper.FindChildByName(gameObject, "Anchorbottom", true);
        iconBtn = GenericHelper.FindChildByName(PanelNickName, "BtnIcon", true);
        GameObject btnEnter = GenericHelper.FindChildByName(PanelNickName, "btnEnter", true);
        GameObject inputAccountObj = GenericHelper.FindChildByName(PanelNickName, "InputAccount", true);
        GameObject iconObj = GenericHelper.FindChildByName(PanelNickName, "Icon", true);
        accountInput = inputAccountObj.GetComponent<UIInput>();
        iconSpr = iconObj.GetComponent<UISprite>();
        UIEventListener.Get(btnEnter).onClick = (GameObject go) =>
        {
            CreatePlayer(accountInput.value);
        };
        // The dice button runs three handlers in order: a new random icon, wiring the icon button
        // to do the same, then a random nickname; the first uses = and so replaces any earlier
        // handlers.
        UIEventListener.Get(btnDice).onClick = (GameObject go) => { SetRandomIcon(); };
        UIEventListener.Get(btnDice).onClick += (GameObject go) => { SetIconBtn(); };
        UIEventListener.Get(btnDice).onClick += (GameObject go) => 
        { 
            accountInput.value = Utility.GetRandomName(nameList);
        };



        PanelLogin = GenericHelper.FindChildByName(gameObject, "PnlLogin", true);
        LInputAccount = GenericHelper.FindChildByName(PanelLogin, "LInputAccount", true).GetComponent<UIInput>();
        LInputPassword = GenericHelper.FindChildByName(PanelLogin, "LInputPassword", true).GetComponent<UIInput>();
        loginObj = GenericHelper.FindChildByName(PanelLogin, "LoginObj", true);
        // Both inputs call OnContextChange, which copies their current values into account and
        // password on every edit.
        EventDelegate.Add(LInputAccount.onChange, () => { OnContextChange(); });
        EventDelegate.Add(LInputPassword.onChange, () => { OnContextChange(); });
        buttonRegister = GenericHelper.FindChildByName(gameObject, "LBtnReg", true);
        buttonLogin = GenericHelper.FindChildByName(gameObject, "LBtnLogin", true);
        UIEventListener.Get(buttonRegister).onClick = (GameObject go) => { OnRegister(); };
        UIEventListener.Get(buttonLogin).onClick = (GameObject go) => { OnLogin(); };

        //初始化渠道登录
        PanelNickName.SetActive(false);
        tencentPlatform = GenericHelper.FindChildByName(gameObject, "Tencent", true);



        // After Init only the platform buttons are visible; the nickname panel is opened later by
        // the login callback.
        PanelLogin.SetActive(false);
        loginObj.SetActive(false);
        PanelLogin.SetActive(false);
        tencentPlatform.SetActive(true);
        GameObject objQQ = GenericHelper.FindChildByName(tencentPlatform, "SpriteQQ", true);
        GameObject objWeChat = GenericHelper.FindChildByName(tencentPlatform, "SpriteWeChat", true);
        UIEventListener.Get(objQQ).onClick = (GameObject go) =>
        {
            // SetExtraInfo is given 1 and 2 for the two buttons and 0 for auto-login, and is set
            // before each Login call.
            PlatformFactory.getPlatformHelper().SetExtraInfo(1);
            PlatformFactory.getPlatformHelper().Login();
			
            // Auto-login is enabled right after a manual platform login is requested, so a later
            // Init logs in without a click.
            GameDataMng.UserSetting.SetAutoLogin(true);
        };
        UIEventListener.Get(objWeChat).onClick = (GameObject go) =>
        {
            PlatformFactory.getPlatformHelper().SetExtraInfo(2);
            PlatformFactory.getPlatformHelper().Login();

            GameDataMng.UserSetting.SetAutoLogin(true);
        };
        if (GameDataMng.UserSetting.IsAutoLogin())
        {
            PlatformFactory.getPlatformHelper().SetExtraInfo(0);
            PlatformFactory.getPlatformHelper().Login();
        }
    }
    public void OnContextChange()
    {
        account = LInputAccount.value;
        password = LInputPassword.value;
    }
    public void OnLogin()
    {
        // Returns when the name check fails; the check shows its own message box.
        if (!CheckNameCondition(LInputAccount) == true)
        {
            return;
        }

        // platstr is left empty for name/password login.
        LoginGame(LInputAccount.value, LInputPassword.value, string.Empty);
    }
    public void OnRegister()
    {
        if (!CheckNameCondition(LInputAccount) == true)
        {
            return;
        }

        //网络: 注册
        Dictionary<string, string> paramMap = new Dictionary<string, string>();
        paramMap["name"] = LInputAccount.value;
        paramMap["pass"] = LInputPassword.value;

        // On Ret 0 the returned user replaces GameDataMng.UserInfo and OnLogin runs with the same
        // inputs; codes of 1000 and above show no message here.
        QueryManager.instance.Query("AccountRegister", paramMap, x =>
        {
            Debug.Log("AccountLogin return " + x.Err_msg);

            if (x.Ret == 0)
            {
                GameDataMng.UserInfo = (UserInfo)x.Ret_obj;
                OnLogin();
            }
            else if (x.Ret < 1000)  // 网络查询成功, 这是逻辑错误
            {
                UIMessageBox.Create("注册失败: " + x.Err_msg + "(" + x.Ret + ")", true, null);
            }
        }
        , typeof(UserInfo));
    }
    public void OnLBtnLogin()
    {
    }
    public void OnLBtnQuickLogin()
    {

    }
    /// <summary>
    /// Unless the current sprite name contains "girl", a new random icon is drawn first, redrawn
    /// until it differs from the previous draw.
    /// </summary>
    public void LoginGame(string account = "", string password = "", string platstr = "")
    {
        if (!iconSpr.spriteName.Contains("girl"))
        {
            while (iconName == lastIconName)
            {
                iconName = Utility.GetRandomIconName();
            }
            lastIconName = iconName;
            iconSpr.spriteName = iconName;
        }
        //网络: 登录
        CommDictParam paramMap = new CommDictParam();
        paramMap.AddParam("name", account);
        paramMap.AddParam("pass", password);
        // Device id, platform type and a fixed client version are sent with every login alongside
        // the credentials.
        paramMap.AddParam("deviceid", SystemInfo.deviceUniqueIdentifier);
        paramMap.AddParam("plat", PlatformHelper.PlatType.ToString());
        paramMap.AddParam("platid", platstr);
        paramMap.AddParam("clientv", 11);
        

        QueryManager.instance.Query("AccountLogin", paramMap, x =>
        {
            Debug.Log("AccountLogin return " + x.Err_msg);

            if (x.Ret == 0)
            {
                GameDataMng.UserInfo = (UserInfo)x.Ret_obj;
                // A user with an empty Account has no nickname yet, so the nickname panel opens
                // with a random name pre-filled and the platform buttons hidden.
                if (string.IsNullOrEmpty(GameDataMng.UserInfo.Account))
                {
                    accountInput.value = Utility.GetRandomName(nameList);
                    PanelLogin.SetActive(false);
                    PanelNickName.SetActive(true);
                    tencentPlatform.SetActive(false);

                }
                else
                {
                    LoginGameSuccessed(true);
                }
            }
            else if (x.Ret < 1000)  // 网络查询成功, 这是逻辑错误
            {
                UIMessageBox.Create("登录失败: " + x.Err_msg + "(" + x.Ret + ")", true, null);

            }
        }
        , typeof(UserInfo));
    }

    // 创建角色
    public void CreatePlayer(string nickName)
    {
        // The same empty and leading-space check as login, applied to the nickname field; from the
        // enter button nickName is accountInput.value.
        if (!CheckNameCondition(accountInput) == true)
        {
            return;
        }

        if (CheckForbiddenWords(nickName) == true)
        {
            return;
        }

        // A new UserInfo replaces whatever the login query returned, keeping only the chosen icon
        // and the server's current second as registration time.
        GameDataMng.UserInfo = new UserInfo(nickName);
        GameDataMng.UserInfo.IconName = iconSpr.spriteName;
        GameDataMng.UserInfo.registerTime = ServerTime.CurrentSecond;

        // Save is called without a callback, and LoginGameSuccessed follows immediately.
        UserInfoUtil.Save();
        LoginGameSuccessed(true);
    }

    // 判断昵称是否符合条件
    private bool CheckNameCondition(UIInput uiInputAccount)
    {

        // Fails when the value is empty or its first character is whitespace, e.g. " abc" is
        // rejected and "a bc" passes; the empty test comes first, so AccountChars[0] is never read
        // on an empty string.
        char[] AccountChars = uiInputAccount.value.ToCharArray();
        if (string.IsNullOrEmpty(uiInputAccount.value) || string.IsNullOrEmpty(AccountChars[0].ToString().Trim()))
        {
            MessageBoxData box = new MessageBoxData();
            box.body = "账号或者首字母不能为空";
            box.Single = true;
            UIMessageBox.Create(box);
            return false;
        }
        return true;
    }

    // 判断昵称是否含有禁用词 
    private bool CheckForbiddenWords(string nickname)
    {
        // Tests every substring, with i as length minus one and j as start: for "abc" it checks a,
        // b, c, ab, bc, abc, each lowercased, against forbiddenWords[i], and the first hit shows a
        // message and returns true.
        for (int i = 0; i < nickname.Length; i++)
        {
            for (int j = 0; j < nickname.Length - i; j++)
            {
                char[] chars = new char[i + 1];
                nickname.CopyTo(j, chars, 0, i + 1);
                string name = new string(chars);
                name = name.ToLower();

                bool flag = forbiddenWords[i].Contains(name);
                if (flag == true)
                {
                    UIMessageBox.Create(new MessageBoxData("含有禁用词！换个名字试试。"));
                    return true;
                }
            }
        }
        return false;
    }

    // 设置头像点击事件
    void SetIconBtn()
    {
        // Assigned with =, so pressing the dice repeatedly still leaves one icon-button handler.
        UIEventListener.Get(iconBtn).onClick = (GameObject go) =>
        {
            SetRandomIcon();
        };
    }

    // 设置并存储随机帅哥头像
    void SetRandomIcon()
    {
        // Redraws until the name differs from the previous one, so two draws in a row never give
        // the same icon.
        while (iconName == lastIconName)
        {
            iconName = Utility.GetRandomIconName();
        }
        lastIconName = iconName;
        iconSpr.spriteName = iconName;

        // Also written to the current UserInfo; CreatePlayer later replaces that object and copies
        // the icon from the sprite.
        GameDataMng.UserInfo.IconName = iconName;
    }

    // 初始化玩家数据
    private void InitUserInfoData()
    {
        GameDataMng.UserInfo.SetRole();
        GameDataMng.UserInfo.SetUserMissions();
        GameDataMng.UserInfo.SetHappyMissionList();
        GameDataMng.UserInfo.SetStageCompleteInfo();
        GameDataMng.UserInfo.SetActivityMissionList();
        GameDataMng.UserInfo.SetActiveAmountInfos();
        GameDataMng.UserInfo.SetCostumeList();
        GameDataMng.UserInfo.SetStageMission();
    }

    void LoginGameSuccessed(bool isWeb = false)
    {

        LoginHistory.Instance().SetInfo(GameDataMng.UserInfo.Account);
        GameDataMng.ServerInfo.RefreshAllLeaderboard();

        // Users with fewer than seven active-amount entries get them rebuilt, and users with no
        // task entries get them created.
        if (GameDataMng.UserInfo.activeAmountInfos.Count < 7)
        {
            GameDataMng.UserInfo.SetActiveAmountInfos();
        }

        if (GameDataMng.UserInfo.taskInfos.Count == 0)
        {
            GameDataMng.UserInfo.SetTaskInfos();
        }
        
		// A user whose previous login time is set and earlier than now is marked as having
		// finished the guide, and this is saved.
		if(GameDataMng.UserInfo.LastLoginTime != 0 && ServerTime.CurrentSecond > GameDataMng.UserInfo.LastLoginTime){
			GameDataMng.UserInfo.finishGuide = true;
			UserInfoUtil.Save();
		}
		
        //TalkingData 记录账户信息
        string accountID = TalkingDataHelper.GetDeviceId();
        // The analytics account is keyed by device id and labelled with account name, level and a
        // registered type; a null result skips the labelling.
        TDGAAccount account = TalkingDataHelper.SetAccount(accountID);
        if (account != null)
        {
            account.SetAccountName(GameDataMng.UserInfo.Account);
            account.SetLevel(GameDataMng.UserInfo.Level);
            account.SetAccountType(AccountType.REGISTERED);
        }
        // True when now is past the end of the day containing LastLoginTime; then MainMenu loads
        // only after a save completes, otherwise it loads directly.
        bool flag = (ServerTime.CurrentSecond > ServerTime.TodayEndTime(GameDataMng.UserInfo.LastLoginTime));
        if (flag == true)
        {
            UserInfoUtil.Save(() => 
            { 
                SceneManager.Share.GotoNextScene("MainMenu"); 
            });
        }
        else
        {
            SceneManager.Share.GotoNextScene("MainMenu");
        }
    }
}
