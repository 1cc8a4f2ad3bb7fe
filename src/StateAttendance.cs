/*
 * Renders the sign-in calendar from UserInfo.loginInfos and handles claiming the day's reward.
 * FillLoginReward marks earlier days as taken, stores the current day in todayInfo and getFlag,
 * and fills each day's icon and count from the login reward config. Start then shows either the
 * sign-in button or the all-done button, depending on whether a new day has begun since the last
 * login. OnSignin grants the reward, resets daily mission progress and treasure counts, saves, and
 * switches to the attendance state.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateAttendance : SceneState
{
    //签到键子物体，显示键头,显示顶部图片 父物体
   public GameObject buttonSignin;

    public StateAttendance()
    { }
    
    private GameObject mGameObject;
    //图片d 打勾
    private GameObject btn_full;

    //当天登录信息
    private LoginInfo todayInfo;



    private GameObject getFlag;

    public void Start()
    {
        mGameObject = gameObject;


        FillLoginReward();

        btn_full = GenericHelper.FindChildByName(mGameObject, "ButtonAll", true);

        UIEventListener.Get(btn_full).onClick = (GameObject go) =>
        {
         ToSceneNotice();
        };

        // True when now is past the end of the day of LastLoginTime, that is, a new day has begun
        // and signing in is allowed.
        bool flag = ServerTime.CurrentSecond > ServerTime.TodayEndTime(GameDataMng.UserInfo.LastLoginTime);

        DelegateAction(flag);
    }

    //flag true刷新 
    private void DelegateAction(bool flag)
    {
        // With today's entry found and no new day, the reward counts as claimed, so its flag shows
        // and only the all-done button stays; otherwise the sign-in button is shown.
        if (todayInfo != null && !flag)
        {
            getFlag.SetActive(true);
            btn_full.SetActive(true);
            buttonSignin.SetActive(false);
            // 奖励已经领取
        }
        else
        {
            btn_full.SetActive(false);
            buttonSignin.SetActive(true);
        }

        // OnSignin is wired in both branches, even when the button is hidden.
        UIEventListener.Get(buttonSignin).onClick = OnSignin;
    }

    //设置按键图片
    private void SetSignIn(bool tem,int signDay)
    {
        // Without a new day, signDay steps back one so the already-signed day stays current, with
        // 0 wrapping to 6; e.g. SignInDays 3 with tem false makes day 3 current, while tem true
        // makes day 4 current.
        if (!tem)
        {
            if (signDay == 0)
            {
                signDay = 6;
            }
            else
            {
                signDay--;
            }
        }
        foreach (KeyValuePair<int, LoginInfo> pair in GameDataMng.UserInfo.loginInfos)
        {
            int k = pair.Key;
            GameObject gameDay = GenericHelper.FindChildByName(mGameObject, "Day" + k, true);
            GameObject gameMask = GenericHelper.FindChildByName(gameDay, "mask", true);
            GameObject gameImage = GenericHelper.FindChildByName(gameDay, "image", true);
            GameObject gameNumber = GenericHelper.FindChildByName(gameDay, "number", true);
            GameObject gameFlag = GenericHelper.FindChildByName(gameDay, "flag", true);
            GameObject gameSelect = GenericHelper.FindChildByName(gameDay, "Select", true);
            GameObject gameEffect = GenericHelper.FindChildByName(gameDay, "effect", true);

            // Keys up to signDay are shown signed and masked, key signDay+1 is today, and later
            // keys are shown open with their effect on.
            if (k < signDay + 1)
            {
                gameFlag.SetActive(true);
                gameMask.SetActive(true);
                //之前已经签到
                gameSelect.SetActive(false);
                gameEffect.SetActive(false);
            }
            else if (k == signDay + 1)
            {
                todayInfo = pair.Value;
                // Today's flag shows only when no new day has begun, meaning today was already
                // signed.
                gameFlag.SetActive(!tem);
                gameMask.SetActive(false);
                gameSelect.SetActive(true);
                gameEffect.SetActive(true);
                getFlag = gameFlag;
            }
            else
            {
                gameFlag.SetActive(false);
                gameMask.SetActive(false);
                gameSelect.SetActive(false);
                gameEffect.SetActive(true);
            }


            LoginRewordConfig config;
            // A day with no reward config keeps the template's image and count; a config whose
            // item is missing hides the image but still sets the count.
            if (GameDataMng.GameInfo.LoginRewardConfig.TryGetValue(k, out config) && config != null)
            {
                ItemConfig itemConfig;
                if (GameDataMng.GameInfo.ItemConfig.TryGetValue(config.ItemID, out itemConfig) && itemConfig != null)
                {
                    gameImage.GetComponent<UISprite>().spriteName = itemConfig.Image;
                }
                else
                {
                    gameImage.SetActive(false);
                }

                gameNumber.GetComponent<UILabel>().text = "x" + config.Num;
            }
        }
    }
 

    ///签到显示
    private void FillLoginReward()
    {
       

        int signDay = GameDataMng.UserInfo.SignInDays;//现在签到到第几天

        bool flag = ServerTime.CurrentSecond > ServerTime.TodayEndTime(GameDataMng.UserInfo.LastLoginTime);
        SetSignIn(flag,signDay);



    }

    //签到函数
    public void OnSignin(GameObject go)
    {
        

        buttonSignin.SetActive(false);


        //获的当天签到奖励,写入数据 数据加入

        LoginRewordConfig config;
        // Uses todayInfo set by SetSignIn; when its day has no reward config nothing is granted,
        // but the mission reset and save below still run.
        if (GameDataMng.GameInfo.LoginRewardConfig.TryGetValue(todayInfo.Day, out config) && config != null)
        {
            //执行签到操作
            UserInfoUtil.SignIn(todayInfo.Day);
       
            UserInfoUtil.AddItem(config.ItemID, config.Num);


            getFlag.SetActive(true);

            //显示奖励提示
            RewardShow reward = RewardShow.Create(mGameObject);
            reward.Init(ToSceneNotice);
            reward.AddItem(config.ItemID, config.Num);


            // Only item ID 2 is reported to analytics as a sign-in reward.
            if (config.ItemID == 2)
            {
                TalkingDataHelper.OnReward(config.Num, "签到奖励");
            }

            reward.ShowReward();
        }


        //任务状态 记录
        if (GameDataMng.UserInfo.checkMissionList.Count > 0)
        {
            int  checkMissionListCount = GameDataMng.UserInfo.checkMissionList.Count;
            for (int i = 0; i < checkMissionListCount; i++)
            {
                int u = GameDataMng.UserInfo.checkMissionList[i];
                TalkingDataHelper.OnFailedMission(GameDataMng.UserInfo.userMissions[u].GetDesc(), "过时");
            }
        }
        // 任务数据更新
        GameDataMng.UserInfo.missionList.Clear();
        int userMissionsCount = GameDataMng.UserInfo.userMissions.Count ;
        // userMissions is walked by keys 1 through its count, so its keys must run contiguously
        // from 1.
        for (int j = 1; j <= userMissionsCount; j++)
        {
            GameDataMng.UserInfo.userMissions[j].Completion = 0;
        }
		
		//成就每日签到信息 更新
		GameDataMng.UserInfo.missionFinishNumber = 0;

        //刷新宝箱次数
        GameDataMng.UserInfo.normalTreasureTimes = GameDataMng.GameInfo.treasureConfig[1001].buyingTimes;

        // Everything is saved before the state manager switches to attendance.
        UserInfoUtil.Save();


        UIStateManager.share.ToAttendance();
    }
    //签到回到主页
    public void ToSceneNotice()
    {
        UIStateManager.share.ToStateMainMenu();
    }
     
}
