/*
 * Builds the finite-mode stage preparation screen. Start scales the layout and titles it with
 * GameRuntimeData.stageIDFinite. It then wires the return and start buttons and fills a grid with
 * three cloned reward rows, one per star level, taken from the stage's mission config and its
 * per-star reward dictionaries. Pressing start spends one finite energy point and saves the user;
 * only the save callback sets finite mode and loads the shooting scene, and with no energy an
 * energy panel opens instead. showEnergyFinite is set true in Start and false in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


// 闯关界面
public class StagePrepare : SceneState
{
    /// <summary>
    /// Number of rows cloned in InitClothesList; the loop maps index 0 to one star, 1 to two stars
    /// and any higher index to three stars, so a value above 3 repeats the three-star row.
    /// </summary>
    int kLoopTimes = 3;
    void Start()
    {
        //适配
        GameObject root = GenericHelper.FindChildByName(gameObject, "AnchorScale", true);
        GenericHelper.IpadScale(root);

        // 关卡
        GameObject objTitle = GenericHelper.FindChildByName(gameObject, "Stage", true);
        // The stage id fills the {0} slot of the title format, so stage id 5 puts "5" into the
        // label.
        objTitle.GetComponent<UILabel>().text = string.Format("第{0}关", GameRuntimeData.stageIDFinite.ToString());

        //返回按钮 
        GameObject objReturn = GenericHelper.FindChildByName(gameObject, "ButtonReturn", true);
        UIEventListener.Get(objReturn).onClick = ReturnToStage;

        // Cleared again in OnDisable, so the flag stays true only while this screen is enabled.
        GameRuntimeData.showEnergyFinite = true;
        UIStateManager.share.ShowCommon(true);

        InitClothesList();


        GameObject objIntoGame = GenericHelper.FindChildByName(gameObject, "IntoGame", true);
        // Added with += so any handler already on the button stays attached; StartFight receives
        // this button and later disables its collider.
        UIEventListener.Get(objIntoGame).onClick += StartFight;

        // Registers the start button as the guide target for the StartFiniteGame guide type, after
        // its click handler is wired.
        PlayerGuideMain.share.InitData(objIntoGame.transform, new Transform[] { objIntoGame.transform }, GuideManager.GuideType.StartFiniteGame);
    }

    //初始化item列表 
    private void InitClothesList()
    {
        GameObject objList = GenericHelper.FindChildByName(gameObject, "UIGrid", true);
        // The template stays in the grid as the source for every clone; each clone is switched on
        // explicitly below.
        GameObject objItem = GenericHelper.FindChildByName(objList, "Template_Item", true);
        for (int i = 0; i < kLoopTimes; i++)
        {
            // 创建 item  
            GameObject obj = NGUITools.AddChild(objList, objItem);

            obj.SetActive(true);

            UILabel labelCondition = GenericHelper.FindChildWidgetByName<UILabel>(obj, "Condition", true);
            UISprite spriteName = GenericHelper.FindChildWidgetByName<UISprite>(obj, "SpriteName", true);
            UILabel labelReward = GenericHelper.FindChildWidgetByName<UILabel>(obj, "RewardContent", true);
            GameObject objSpriteencouragement = GenericHelper.FindChildByName(obj, "Spriteencouragement", true);

            UISprite spriteReward = objSpriteencouragement.GetComponent<UISprite>();

            // 显示成就图片 
            StageFiniteMissionConfig val = UserInfoUtil.GetStageFiniteMissionConfig(GameRuntimeData.stageIDFinite);
            spriteName.spriteName = val.spriteName;
            GameObject objCondition1 = GenericHelper.FindChildByName(obj, "Condition1", true);
            UILabel labelNumber = objCondition1.GetComponent<UILabel>();
            string num;
            // Hold the reward item id and count; with several dictionary entries the foreach
            // leaves the last pair enumerated, and with none both stay 0, so item 0 is looked up
            // below.
            int obji = 0;
            int objj = 0;

            Dictionary<int, int> dicTem = new Dictionary<int, int>();

            // 显示条件信息
            if (i == 0)
            {
                num = val.starOne.ToString();
                dicTem = GameDataMng.GameInfo.StageFiniteConfigs[GameRuntimeData.stageIDFinite].starOneReward;
                foreach (KeyValuePair<int, int> pair in dicTem)
                {
                    obji = pair.Key;
                    objj = pair.Value;
                }
                labelNumber.text = "一星条件";

                GameObject objCondition1Obj1 = GenericHelper.FindChildByName(objCondition1, "SpriteStar1", true);
                objCondition1Obj1.SetActive(true);
            }
            else if (i == 1)
            {
                num = val.starTwo.ToString();
                dicTem = GameDataMng.GameInfo.StageFiniteConfigs[GameRuntimeData.stageIDFinite].starTwoReward;
                foreach (KeyValuePair<int, int> pair in dicTem)
                {
                    obji = pair.Key;
                    objj = pair.Value;
                }
                labelNumber.text = "二星条件";

                GameObject objCondition1Obj1 = GenericHelper.FindChildByName(objCondition1, "SpriteStar1", true);
                objCondition1Obj1.SetActive(true);

                GameObject objCondition1Obj2 = GenericHelper.FindChildByName(objCondition1, "SpriteStar2", true);
                objCondition1Obj2.SetActive(true);
            }
            else
            {
                num = val.starThree.ToString();
                dicTem = GameDataMng.GameInfo.StageFiniteConfigs[GameRuntimeData.stageIDFinite].starThreeReward;
                foreach (KeyValuePair<int, int> pair in dicTem)
                {
                    obji = pair.Key;
                    objj = pair.Value;
                }
                labelNumber.text = "三星条件";

                GameObject objCondition1Obj1 = GenericHelper.FindChildByName(objCondition1, "SpriteStar1", true);
                objCondition1Obj1.SetActive(true);

                GameObject objCondition1Obj2 = GenericHelper.FindChildByName(objCondition1, "SpriteStar2", true);
                objCondition1Obj2.SetActive(true);

                GameObject objCondition1Obj3 = GenericHelper.FindChildByName(objCondition1, "SpriteStar3", true);
                objCondition1Obj3.SetActive(true);
            }

            // The reward sprite and the reward name both come from the item config keyed by the
            // chosen reward id.
            spriteReward.spriteName = GameDataMng.GameInfo.ItemConfig[obji].ImageWithFrame;
            // Every literal X in the description is replaced by the threshold, e.g. one X with
            // starTwo 30 shows 30 in its place.
            labelCondition.text = val.description.Replace("X", num);

            // 奖励信息
            string objRwardName = GameDataMng.GameInfo.ItemConfig[obji].Name;
            // Reward text is the item name, a literal X, then the count, e.g. a count of 5 ends in
            // "X5".
            labelReward.text = string.Format("{0}X{1}", objRwardName, objj);
        }

        // Asks the grid to lay out the new rows on its next update instead of repositioning at
        // once.
        objList.GetComponent<UIGrid>().repositionNow = true;
    }

    private void SetRewardContent(Dictionary<int, int> dic, int id, int number)
    {
        foreach (KeyValuePair<int, int> pair in dic)
        {
            id = pair.Key;
            number = pair.Value;
        }
    }
    void ReturnToStage(GameObject go)
    {
        UIStateManager.share.ToStateChallenge();
    }

    void StartFight(GameObject go)
    {
        // Starting a fight marks the guide finished whether or not any energy is available.
        if (!GameDataMng.UserInfo.finishGuide)
        {
            GameDataMng.UserInfo.finishGuide = true;
        }
        // Energy is checked before anything is spent; zero or less opens the energy panel instead.
        if (GameDataMng.UserInfo.energyFinite > 0)
        {
            // Disabling the collider blocks further clicks while the save is pending, so one press
            // spends one energy point.
            go.GetComponent<BoxCollider>().enabled = false;
            UserInfoUtil.UseEnergyFinite(1);
            UserInfoUtil.SetTaskRoleRun();

            // Marks the first active-amount entry finished; activeAmountInfos must hold at least
            // one entry.
            GameDataMng.UserInfo.activeAmountInfos[0].isFinish = true;

            // The scene change waits for the save callback, so spent energy and flags are saved
            // before leaving.
            UserInfoUtil.Save(delegate { IntoGame(); });
        }
        else
        {
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefab/UIprefab/PanelEnergyFinite"));
            // worldPositionStays false keeps the prefab's local transform under the UI root.
            obj.transform.SetParent(SceneState.mUIRoot.transform, false);
        }
    }

    void IntoGame()
    {
        // Records one finite play for the daily mission and sets finite mode before the level load
        // is requested.
        GameRuntimeData.SetDailyMission("Finite", 1);
        GameDataMng.UserInfo.StageMode = StageModeType.Finite;
        SceneManager.Share.GotoNextSceneViaPreLoading("ShootLevel_2_1");
    }

    void OnDisable()
    {
        GameRuntimeData.showEnergyFinite = false;
    }
}
