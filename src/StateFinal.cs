/*
 * Runs the end-of-run results screen. On Start it plays the game-over sound, reports the run
 * through TalkingDataHelper, fills the score labels, saves records and gold, wires up the buttons
 * and starts a scrolling row of info panels. Results are read from the static GameScore and
 * GameRuntimeData values and written into GameDataMng.UserInfo before UserInfoUtil.Save. Every
 * button leaves through SceneManager.Share.GotoNextSceneViaPreLoading: either back to MainMenu
 * with a chooseModel value, or into a new run when there is enough energy.
 */
using UnityEngine;
using System.Collections;
using Thrift.Protocol;
using System.Collections.Generic;

public class StateFinal : SceneState
{
    AudioSource _gameOverAudio;

    GameObject allInfos;
    GameObject buttonRestart;
    GameObject buttonReturnMain;
    GameObject buttonRoleUpgrade;
    GameObject buttonWeaponUpgrade;
    GameObject buttonSkateUpgrade;

    GameObject labelScore;
    GameObject labelHistoryScore;
    GameObject labelTotalGold;
    GameObject labelMileage;
    GameObject labelEnemy;
    GameObject labelBarrier;
    GameObject labelGold;
    GameObject labelMoney;
    GameObject labelTreasure;
    GameObject labelScoreBonus;
    GameObject labelGoldBonus;

    Vector3 startPos;
    Vector3 runPos;
    int index;
    /// <summary>
    /// Children of AllInfos in the order they scroll. index points at the one started most
    /// recently.
    /// </summary>
    List<Transform> list = new List<Transform>();

    void Start()
    {
        GameObject obj = GenericHelper.FindChildByName(gameObject, "AnchorScale");
        GenericHelper.IpadScale(obj,false);
        _gameOverAudio = gameObject.GetComponent<AudioSource>();

        if (_gameOverAudio != null)
        {
            _gameOverAudio.volume = GameDataMng.UserSetting.AudioVolume;
            _gameOverAudio.Play();
        }

        // Daily mission progress uses whole meters, since the fraction is cut off by the cast.
        GameRuntimeData.SetDailyMission("MilageInInfinite", (int)GameScore.Mileage);

        SetGameEndedTalkingData();
        SetLevelTalkingData();

        ShootManager.instance.SetMusicAndVoice(ShootManager.instance.failureMusic);

        // InitButtons must run before RollInfoList, because InitButtons is what finds allInfos.
        InitButtons();
        InitBillboard();
        RollInfoList();
    }

    private void SetGameEndedTalkingData()
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        int mileage = (int)GameScore.Mileage;
        properties.Add("GameMileage", mileage.ToString());

        int score = GameScore.totalScore;
        properties.Add("GameScore", score.ToString());

        // The reported value is 3 minus BattleInfo.ReviveTime, so a ReviveTime of 1 is sent as
        // "2次".
        int reviveTime = 3 - GameDataMng.BattleInfo.ReviveTime;
        string strReviveTimes = string.Format("{0}次", reviveTime.ToString());
        properties.Add("ReviveTimes", strReviveTimes);

        TalkingDataHelper.OnEvent("GameEnded", properties);
    }

    /// <summary>
    /// Sorts the truncated mileage into a level from 1 to 6 and stores it on the analytics account
    /// and on UserInfo.Level. For example, 2000 m lands in the 1500–3000 band and gives level 2,
    /// and anything over 12000 gives 6. Nothing is recorded when SetAccount returns null.
    /// </summary>
    private void SetLevelTalkingData()
    {
        int distance = (int)GameScore.Mileage;
        string deviceId = TalkingDataHelper.GetDeviceId();
        TDGAAccount account = TalkingDataHelper.SetAccount(deviceId);
        if (account != null)
        {
            int level = 1;
            if (distance > 0 && distance <= 1500)
            {
                level = 1;
                account.SetGameServer("已跑1500米之内");
            }
            else if (distance > 1500 && distance <= 3000)
            {
                level = 2;
                account.SetGameServer("已跑3000米之内");
            }
            else if (distance > 3000 && distance <= 6000)
            {
                level = 3;
                account.SetGameServer("已跑6000米之内");
            }
            else if (distance > 6000 && distance <= 9000)
            {
                level = 4;
                account.SetGameServer("已跑9000米之内");
            }
            else if (distance > 9000 && distance <= 12000)
            {
                level = 5;
                account.SetGameServer("已跑12000米之内");
            }
            else
            {
                level = 6;
                account.SetGameServer("已跑超过12000米");
            }
            account.SetLevel(level);

            GameDataMng.UserInfo.Level = level;
        }
    }

    void InitBillboard()
    {
        labelScore = GenericHelper.FindChildByName(gameObject, "Score");
        labelHistoryScore = GenericHelper.FindChildByName(gameObject, "HistoryScore");
        labelTotalGold = GenericHelper.FindChildByName(gameObject, "TotalGold");
        labelMileage = GenericHelper.FindChildByName(gameObject, "Mileage");
        labelEnemy = GenericHelper.FindChildByName(gameObject, "Enemy");
        labelBarrier = GenericHelper.FindChildByName(gameObject, "Barrier");
        labelGold = GenericHelper.FindChildByName(gameObject, "Gold");
        labelMoney = GenericHelper.FindChildByName(gameObject, "Money");
        labelTreasure = GenericHelper.FindChildByName(gameObject, "Treasure");
        labelScoreBonus = GenericHelper.FindChildByName(gameObject, "ScoreBonus");
        labelGoldBonus = GenericHelper.FindChildByName(gameObject, "GoldBonus");

        // Integer totals use D formatting, while mileage, gold and money are floats rounded to
        // whole numbers with F0.
        labelScore.GetComponentInChildren<UILabel>().text = GameScore.totalScore.ToString("D");

        // StageIdSelected is a 1-based index into rankInfos, hence index - 1. The previous best is
        // shown only when this run scored lower than it. An equal or higher score, or a stage
        // beyond rankInfos, hides the label.
        int index = GameDataMng.UserInfo.StageIdSelected;
        if (index <= GameDataMng.UserInfo.rankInfos.Count && GameScore.totalScore < GameDataMng.UserInfo.rankInfos[index - 1].ScoreHistory) {
            if(index <= GameDataMng.UserInfo.rankInfos.Count) {
                labelHistoryScore.GetComponentInChildren<UILabel>().text = GameDataMng.UserInfo.rankInfos[index - 1].ScoreHistory.ToString("D");
            }

        } else {
            labelHistoryScore.SetActive(false);
        }

        labelTotalGold.GetComponentInChildren<UILabel>().text = GameScore.totalGold.ToString("D");
        labelMileage.GetComponentInChildren<UILabel>().text = GameScore.Mileage.ToString("F0");
        labelEnemy.GetComponentInChildren<UILabel>().text = GameScore.Kills.ToString("D");
        labelBarrier.GetComponentInChildren<UILabel>().text = GameScore.Destructions.ToString("D");
        labelGold.GetComponentInChildren<UILabel>().text = GameScore.Gold.ToString("F0");
        labelMoney.GetComponentInChildren<UILabel>().text = GameScore.Money.ToString("F0");
        labelTreasure.GetComponentInChildren<UILabel>().text = GameRuntimeData.freeTreasureInGame.ToString("D");
        // Treasure gained free during this run is added to the saved total.
        GameDataMng.UserInfo.treasureInGame += GameRuntimeData.freeTreasureInGame;

        SetLabelText();
        // A new single-run mileage record is stored both as the record and as the amount of
        // taskInfos[1].
        if ((int)GameScore.Mileage > GameDataMng.UserInfo.SingleStageMileage)
        {
            GameDataMng.UserInfo.taskInfos[1].amount = (int)GameScore.Mileage;
            GameDataMng.UserInfo.SingleStageMileage = (int)GameScore.Mileage;
        }

        int rank = GameDataMng.UserInfo.StageIdSelected;
        // A higher score replaces ScoreHistory, sets isChangeScore and clears isRankCommit. The
        // latest score is stored either way. A stage beyond rankInfos skips all of this, including
        // Mileages.
        if (rank <= GameDataMng.UserInfo.rankInfos.Count)
        {
            if (GameScore.totalScore > GameDataMng.UserInfo.rankInfos[rank - 1].ScoreHistory)
            {
                GameDataMng.UserInfo.isChangeScore = true;
                GameDataMng.UserInfo.isRankCommit = false;

                GameDataMng.UserInfo.rankInfos[rank - 1].ScoreHistory = GameScore.totalScore;
            }
            GameDataMng.UserInfo.rankInfos[rank - 1].Score = GameScore.totalScore;

            GameDataMng.UserInfo.Mileages = (int)GameScore.Mileage;
        }

        int mileage = (int)GameScore.Mileage;
        // Mileage and gold go through UserInfoUtil, and everything changed above is persisted by
        // the single Save call.
        UserInfoUtil.SetMileages(mileage);
        UserInfoUtil.AddGold(GameScore.totalGold);

        UserInfoUtil.Save(null);
    }

    void SetLabelText () {
        // Bonuses are fractions shown as whole percentages, so 0.25 becomes "+25%".
        labelScoreBonus.GetComponentInChildren<UILabel>().text = string.Format("+{0}%", (GameScore.ScoreBonus * 100f).ToString("F0"));
        labelGoldBonus.GetComponentInChildren<UILabel>().text = string.Format("+{0}%", (GameScore.GoldBonus * 100f).ToString("F0"));
    }

    void InitButtons()
    {
        buttonRoleUpgrade = GenericHelper.FindChildByName(gameObject, "Button - RoleUpgrade");
        buttonWeaponUpgrade = GenericHelper.FindChildByName(gameObject, "Button - WeaponUpgrade");
        buttonReturnMain = GenericHelper.FindChildByName(gameObject, "Button - MainMenu");
        buttonSkateUpgrade = GenericHelper.FindChildByName(gameObject, "Button - SkateUpgrade");
        buttonRestart = GenericHelper.FindChildByName(gameObject, "Button - Restart");

        allInfos = GenericHelper.FindChildByName(gameObject, "AllInfos");

        // Handlers are assigned rather than added, so each button ends up with only this click
        // action.
        UIEventListener.Get(buttonReturnMain).onClick = (go) => { ReturnMainmenu(); };
        UIEventListener.Get(buttonRestart).onClick = (go) => { ToRestart(); };
        UIEventListener.Get(buttonRoleUpgrade).onClick = (go) => { OnButtonRoleUpgrade(); };
        UIEventListener.Get(buttonWeaponUpgrade).onClick = (go) => { OnButtonWeaponUpgrade(); };
        UIEventListener.Get(buttonSkateUpgrade).onClick = (go) => { OnButtonSkateUpgrade(); };
    }

    /// <summary>
    /// 改装武器
    /// </summary>
    void OnButtonWeaponUpgrade()
    {
        // The three upgrade buttons differ only in the chooseModel value they leave in
        // GameRuntimeData before MainMenu loads.
        GameRuntimeData.chooseModel = 2;
        SceneManager.Share.GotoNextSceneViaPreLoading("MainMenu");
    }

    /// <summary>
    /// 改装角色
    /// </summary>
    void OnButtonRoleUpgrade()
    {
        GameRuntimeData.chooseModel = 3;
        SceneManager.Share.GotoNextSceneViaPreLoading("MainMenu");
    }

    /// <summary>
    /// 改装滑板
    /// </summary>
    void OnButtonSkateUpgrade()
    {
        GameRuntimeData.chooseModel = 4;
        SceneManager.Share.GotoNextSceneViaPreLoading("MainMenu");
    }

    public void ReturnMainmenu()
    {
        // 0 is the chooseModel value used for a plain return to the main menu.
        GameRuntimeData.chooseModel = 0;
        SceneManager.Share.GotoNextSceneViaPreLoading("MainMenu");
    }

    /// <summary>
    /// Public entry point that behaves the same as the Restart button.
    /// </summary>
    public void ResBtnCallback()
    {
        ToRestart();
    }

    public void ToRestart()
    {
        // With less than one energy, the message box's single button returns to the main menu
        // instead of restarting. Otherwise one energy is spent, the daily mission is counted, the
        // level load is requested, and then user data is saved.
        if (EnergyHelper.Energy < 1) {
            UIMessageBox.Create(gameObject, new MessageBoxData {
                body = "您的体力不足",
                Single = true
            }, (int n) => {
                ReturnMainmenu();
            });
        } else {
            UserInfoUtil.UseEnergy();
            SaveEnergyInfo();

            UserInfoUtil.Save(null);
        }
    }

    void SaveEnergyInfo()
    {
        // Counts a started run toward the Infinite daily mission, then loads the fixed scene
        // ShootLevel_2_1.
        GameRuntimeData.SetDailyMission("Infinite", 1);
        SceneManager.Share.GotoNextSceneViaPreLoading("ShootLevel_2_1");
    }

    void RollInfoList()
    {
        // Each item starts at x = 520 and moves 5 units left per step. AllInfos needs at least one
        // child, because list[0] is read right away.
        index = 0;
        startPos = new Vector3(520f, 0f, 0f);
        runPos = new Vector3(-5f, 0f, 0f);
        for (int i = 0; i < allInfos.transform.childCount; i++ )
        {
            list.Add(allInfos.transform.GetChild(i));
        }
        StartCoroutine(NextRoll(list[index]));
    }

    /// <summary>
    /// Moves one item left until x reaches -1500, which takes 404 steps from 520. After 115 steps
    /// it passes -50 and, only once, starts the next item, wrapping to the first. This keeps the
    /// items following each other with some overlap.
    /// </summary>
    IEnumerator NextRoll(Transform trans)
    {
        bool isGo = false;
        trans.localPosition = startPos;
        while(trans.localPosition.x > -1500f)
        {
            trans.localPosition = trans.localPosition + runPos;
            if (trans.localPosition.x < -50f && !isGo)
            {
                isGo = true;
                if (index < list.Count - 1) {
                    index++;
                } else { index = 0; }
                    
                StartCoroutine(NextRoll(list[index]));
            }
            // Advances once per physics step, so scroll speed follows the fixed timestep rather
            // than the frame rate.
            yield return new WaitForFixedUpdate();
        }
    }
}
