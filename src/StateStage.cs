/*
 * Shows the finite-mode stage select screen, one map of ten stages at a time, out of up to three
 * maps. Start reads the saved map and finds the map objects in Init. It then builds the ten stage
 * buttons of the shown map through InitStage and SetEveryStage, and fills the map's three reward
 * slots in SetStageRewardInfo. After that it totals the player's stars, which it uses to scroll
 * the grid and to light the star-reward dot. The previous and next buttons change stageMapFinite
 * and rebuild both the stage buttons and the reward slots. mapGroup keeps the shown map's groups
 * in order, so a click can be turned back into a stage id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateStage : SceneState
{

    GameObject map1;                            //关卡1的图
    GameObject map2;                            //关卡2的图
    GameObject map3;                            //关卡3的图
    GameObject buttonExit;                      //退出按钮
    GameObject message;                         //星星有奖励可领取时的红点

    /// <summary>
    /// Filled in Start from the stars of opened stages and read by SetMessage, so SetMessage must
    /// run after the count.
    /// </summary>
    int starNum;                                //当前总的星星数
    /// <summary>
    /// Overwritten by each SetEveryStage call; after InitStage it holds the info of the shown map's
    /// last group, its tenth stage.
    /// </summary>
    StageMissionInfo playStageInfo;             //当前点击的关卡信息
    GameObject stageEffect;                     //关卡特效
    /// <summary>
    /// Also the step between maps when picking reward slot names: the map with enum value 2 uses
    /// StageReward3 to StageReward5.
    /// </summary>
    int kStageRewardAmount = 3;                 //开通某一关后奖励的个数
    /// <summary>
    /// Stage id is (map enum value - 1) times this, plus the group index, plus one; e.g. Group4 on
    /// the map with value 3 is 20 + 4 + 1 = stage 25.
    /// </summary>
    const int kMapStageCount = 10;              //每张地图的关卡数

    /// <summary>
    /// Filled in group order 0 to 9 by SetEveryStage, so an item's index plus one is the stage's
    /// place within the map; OnButtonStage relies on this order.
    /// </summary>
    List<GameObject> mapGroup = new List<GameObject>();     //当前地图关卡下所有的关卡Group
    StageMapFinite stageMapFinite = StageMapFinite.Map1;     //当前的地图关卡初始化为第一关图

    GameObject buttonLastLevel;
    GameObject buttonNextLevel;

    void Start()
    {
        this.gameObject.SetActive(true);

        // ipad 偏移处理
        GameObject anchorScaleBg = GenericHelper.FindChildByName(gameObject, "AnchorScale");
        GenericHelper.IpadScale(anchorScaleBg);

        // Set back to false in OnDisable.
        GameRuntimeData.showEnergyFinite = true;
        UIStateManager.share.ShowCommon(true);
        UIStateManager.share.SetMusicAndVoice();
       
        buttonLastLevel = GenericHelper.FindChildByName(this.gameObject, "ButtonLastLevel");
        buttonNextLevel = GenericHelper.FindChildByName(this.gameObject, "ButtonNextLevel");

        UIEventListener.Get(buttonLastLevel).onClick = delegate(GameObject go)
        {
            ChangeToLastLevel();
        };
        UIEventListener.Get(buttonNextLevel).onClick = delegate(GameObject go)
        {
            ChangeToNextLevel();
        };

        // Init and the rest of Start read this value, so it has to be loaded before the stage
        // buttons are built.
        stageMapFinite = (StageMapFinite)GameDataMng.UserInfo.stageMapFinite;

        // Init must come before SetStageRewardInfo and SetGridPosition, because it finds map1 to
        // map3, which they search.
        Init();
        SetStageRewardInfo();

        // maxStage ends as the zero-based index of the first stage whose locked is 0 (treated as
        // not opened by SetEveryStage), or of the last stage when that one is open; stars are
        // summed only over the stages before it. E.g. stages 1 to 12 open and 13 not: maxStage is
        // 12 and star is the sum of stages 1 to 12. With no stage configs maxStage stays 1.
        int star = 0;
        int maxStage = 1;

        int totalStage = GameDataMng.GameInfo.StageFiniteConfigs.Count;

        for (int i = 0; i < totalStage; i++)
        {
            StageMissionInfo stageMissionInfo = UserInfoUtil.GetStageMissionInfo(i + 1);

            if (i == totalStage - 1)
            {
                if (stageMissionInfo.locked == 1)
                {
                    maxStage = i;
                    break;
                }
            }

            if (stageMissionInfo.locked == 0)
            {
                maxStage = i;
                break;

            }
            star += stageMissionInfo.star;
        }

        starNum = star;

        GameObject starNumberGO = GenericHelper.FindChildByName(this.gameObject, "StarNumber");
        UILabel starNumber = starNumberGO.GetComponent<UILabel>();
        starNumber.text = string.Format("星星数 : {0}", star);

        // Runs after stageMapFinite is loaded, so the hidden buttons match the saved map.
        InitButtonLeftRight();

        // Reduces the index to a place within a map of ten: 12 becomes 2, and 20 becomes 0.
        maxStage = maxStage % kMapStageCount;

        // The grid offset uses the saved map's background heights, while maxStage comes from the
        // player's overall progress.
        if (stageMapFinite == StageMapFinite.Map1)
        {
            SetGridPosition(map1, maxStage);
        }
        else if (stageMapFinite == StageMapFinite.Map2)
        {
            SetGridPosition(map2, maxStage);
        }
        else
        {
            SetGridPosition(map3, maxStage);
        }

        SetMessage();
    }

    /// <summary>
    /// Moves the shared UIGrid down by background heights chosen by maxStage. Values 1 to 4 leave
    /// it in place, 5 to 7 lower it by SpriteMapbg1's height, and any other value, including 0, 8
    /// and 9, lowers it by SpriteMapbg1 plus SpriteMapbg2. E.g. maxStage 6 with a 640-high first
    /// piece lowers the grid by 640. The offset is subtracted from the current position, so each
    /// call adds to the last one.
    /// </summary>
    void SetGridPosition(GameObject go, int maxStage)
    {
        GameObject uiGrid = GenericHelper.FindChildByName(this.gameObject, "UIGrid");
        // This local hides the map1 field; it is the first background piece of the map passed in,
        // which is not always Map1.
        UITexture map1 = GenericHelper.FindChildWidgetByName<UITexture>(go, "SpriteMapbg1");

        int sum = 0;

        if ((maxStage >= 1) && (maxStage <= 4))
        {
            uiGrid.transform.localPosition -= new Vector3(0f, sum);
        }
        else if ((maxStage >= 5) && (maxStage <= 7))
        {
            sum += map1.height;
            uiGrid.transform.localPosition -= new Vector3(0f, sum);
        }
        else
        {
            UITexture map2 = GenericHelper.FindChildWidgetByName<UITexture>(go, "SpriteMapbg2");
            sum += map1.height;
            sum += map2.height;
            uiGrid.transform.localPosition -= new Vector3(0f, sum);
        }
    }

    /// <summary>
    /// Hides Next when the stage count equals the shown map's enum value times ten (e.g. 30 stages
    /// on the map with value 3), and hides Last on Map1. It only hides; the change methods turn the
    /// buttons back on.
    /// </summary>
    void InitButtonLeftRight()
    {
        int stageCount = GameDataMng.GameInfo.StageFiniteConfigs.Count;

        if (stageCount == (int)stageMapFinite * kMapStageCount)
        {
            buttonNextLevel.SetActive(false);
        }

        if (stageMapFinite == StageMapFinite.Map1)
        {
            buttonLastLevel.SetActive(false);
        }
    }

    void ChangeToNextLevel()
    {
        int stageCount = GameDataMng.GameInfo.StageFiniteConfigs.Count;

        // Stops when the shown map holds the last configured stage, i.e. the count lies in ((value
        // - 1) * 10, value * 10]. E.g. with 25 stages the map with value 3 returns here, while the
        // map with value 2 moves on.
        if ((stageCount <= (int)stageMapFinite * kMapStageCount) && ((stageCount > (int)(stageMapFinite - 1) * kMapStageCount)))
        {
            return;
        }

        // InitStage and SetStageRewardInfo below both read this field, so it changes before the
        // map is redrawn.
        stageMapFinite++;

        if (stageCount == (int)stageMapFinite * kMapStageCount)                          //参照InitButtonLeftRight()方法中的nextLevelBt的对应操作
        {
            buttonNextLevel.SetActive(false);
        }

        // Any map after the first has a previous map, so Last is shown again.
        buttonLastLevel.SetActive(true);

        // 刷新界面上UI变化
        InitStage();
        SetStageRewardInfo();
    }

    void ChangeToLastLevel()
    {
        if (stageMapFinite == StageMapFinite.Map1)
        {
            return;
        }

        stageMapFinite--;

        if (stageMapFinite == StageMapFinite.Map1)               //参照InitButtonLeftRight（）方法中的LastLevelBt对应操作                                                 
        {
            buttonLastLevel.SetActive(false);
        }
        // Stepping back always leaves a map after this one, so Next is shown again.
        buttonNextLevel.SetActive(true);

        InitStage();
        SetStageRewardInfo();
    }

    /// <summary>
    /// Fills the shown map's three reward slots. The keys of the player's stageCompleteInfo are
    /// copied in enumeration order, and each slot looks up the key at its number. The list must
    /// therefore hold at least 3 * (map enum value) keys, or the index throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    void SetStageRewardInfo()
    {
        List<int> tem = new List<int>();

        foreach (KeyValuePair<int, StageCompleteInfo> keyValue in GameDataMng.UserInfo.stageCompleteInfo)
        {
            tem.Add(keyValue.Key);
        }

        for (int j = 0; j < kStageRewardAmount; j++)
        {
            //Map1 :  j[(0)-(2)&3] -> j
                //Map2 :  j[(3)-(5)&3] -> j + 3
                //Map3 :  j[(6)-(8)&3] -> j + 6

            int number = j + ((int)stageMapFinite - 1) * kStageRewardAmount;
            // Stays null when stageMapFinite is none of the three maps.
            GameObject stageReward;

            if (stageMapFinite == StageMapFinite.Map1)
            {
                stageReward = GenericHelper.FindChildByName(this.map1, "StageReward" + number);
            }
            else if (stageMapFinite == StageMapFinite.Map2)
            {
                stageReward = GenericHelper.FindChildByName(this.map2, "StageReward" + number);
            }
            else if (stageMapFinite == StageMapFinite.Map3)
            {
                stageReward = GenericHelper.FindChildByName(this.map3, "StageReward" + number);
            }
            else
            {
                stageReward = null; 
            }

            // tem[number] is a stage id (a dictionary key); the same id is looked up again below
            // for its completion record.
            StageMissionInfo targetStageMissionInfo = UserInfoUtil.GetStageMissionInfo(tem[number]);

            if (targetStageMissionInfo != null)
            {
                StageCompleteInfo stageComplete;
                GameDataMng.UserInfo.stageCompleteInfo.TryGetValue(tem[number], out stageComplete);

                if (stageComplete != null)
                {
                    if (stageComplete.drawReward)               //通过这一关后点击了本方法DrawStageReward(tem[number])
                    {
                        if (stageReward)
                        {
                            stageReward.SetActive(false);
                        }

                    }
                    else
                    {
                        if (targetStageMissionInfo.Flag == 1)         //如果奖励项stageReward未领取
                        {
                            stageReward.GetComponent<UILabel>().text = "点击领取奖励";
                            stageReward.GetComponent<BoxCollider>().enabled = true;

                            Animation gift = GenericHelper.FindChildWidgetByName<Animation>(stageReward, "Spritepresent");
                            if (gift)
                            {
                                gift.Play();
                            }

                            // number is declared inside the loop, so each slot's handler keeps its
                            // own index. Assigning onClick replaces the handler left by an earlier
                            // refresh instead of adding another.
                            UIEventListener.Get(stageReward).onClick = delegate(GameObject go)
                            {
                                DrawStageReward(tem[number]);
                            };

                        }
                        else                                                // 该奖励stageReward未达成
                        {                            
                            // Shows the stage id taken from the keys, and turns off the collider
                            // so the slot cannot be clicked.
                            stageReward.GetComponent<UILabel>().text = string.Format("通过第{0}关可领取奖励", tem[number]);
                            stageReward.GetComponent<BoxCollider>().enabled = false;                            
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Claims one stage-completion reward: it marks the record complete, keeps it in
    /// GameRuntimeData and grants the reward by id range. Below 1000 is an item with an amount;
    /// 1000 to 1999 is a role, id % 1000; 3000 to 3999 is a skate, id % 3000. Everything else,
    /// including 2000 to 2999 and 4000 and up, is a weapon, id % 1000. Nothing happens when
    /// rewardID has no record.
    /// </summary>
    void DrawStageReward(int rewardID)
    {
        StageCompleteInfo stageCompleteInfo;
        GameDataMng.UserInfo.stageCompleteInfo.TryGetValue(rewardID, out stageCompleteInfo);

        if (stageCompleteInfo != null)
        {
            stageCompleteInfo.Complete();
            int target = stageCompleteInfo.GetRewardID();
            GameRuntimeData.stageCompleteInfo = stageCompleteInfo;

            if (target < 1000)
            {
                if (target == 2)
                {
                    TalkingDataHelper.OnReward(stageCompleteInfo.GetRewardAmount(), "通关界面宝箱奖励");
                }
                UserInfoUtil.AddItem(target, stageCompleteInfo.GetRewardAmount());
            }
            else if ((target >= 1000) && (target < 2000))
            {
                // E.g. 1003 adds role 3, raises it one level and marks costume entry 4000 as
                // owned, since the key is (3 + 1) * 1000.
                int id = target % 1000;
                RoleInfo role = UserInfoUtil.GetOneRoleInfo(id);
                UserInfoUtil.AddCharacter(role);
                role.AddOneLevel();
                GameDataMng.UserInfo.costumeList[((id + 1) * 1000)] = true;
            }
            else if ((target >= 3000) && (target < 4000))
            {
                // E.g. 3002 unlocks the entry at index 2 of SkateInfos and sets it to level 1.
                int speedID = target % 3000;
                GameDataMng.UserInfo.SkateInfos[speedID].isUnlock = true;
                GameDataMng.UserInfo.SkateInfos[speedID].level = 1;
            }
            else
            {
                int id = target % 1000;
                UserInfoUtil.AddWeapon(WeaponInfo.Create(id));
            }          
            // The screen change is passed as the save callback, so the draw-star screen opens once
            // Save invokes it.
            UserInfoUtil.Save(delegate()
            {
                UIStateManager.share.ToStateDrawStar();
            });          
        }
    }

    /// <summary>
    /// Finds the buttons and the three maps, then draws the current map's stages; the map fields
    /// are null until this runs. The red dot is looked up under the star-reward button.
    /// </summary>
    private void Init()
    {
        buttonExit = GenericHelper.FindChildByName(base.gameObject, "ButtonReturn",true);
        UIEventListener.Get(buttonExit).onClick = delegate(GameObject go)
        {
            ButtonExitTo();
        };

        GameObject starReward = GenericHelper.FindChildByName(base.gameObject, "ButtonReward", true);
        UIEventListener.Get(starReward).onClick = delegate(GameObject go)
        {
            UIStateManager.share.ToStateStarReward();
        };

        map1 = GenericHelper.FindChildByName(base.gameObject, "Map1", true);
        map2 = GenericHelper.FindChildByName(base.gameObject, "Map2", true);
        map3 = GenericHelper.FindChildByName(base.gameObject, "Map3", true);
        message = GenericHelper.FindChildByName(starReward, "Message", true);

        InitStage();
    }

    /// <summary>
    /// Goes back to the previous screen when its name contains Shop, HomePage, CharacterUp or
    /// Skate; otherwise it goes to the mode-select screen.
    /// </summary>
    private void ButtonExitTo()
    {
        string lastStateName = UIStateManager.share.mStateLast.name;
        
        if (lastStateName.Contains("Shop") || lastStateName.Contains("HomePage") || lastStateName.Contains("CharacterUp") || lastStateName.Contains("Skate"))
        {
            UIStateManager.share.ToStateLast();
        }
        else
        {
            UIStateManager.share.ToStateChooseMode();
        }
    }

    /// <summary>
    /// Hides the red dot, then shows it if any star reward has a target at or below starNum and has
    /// not been drawn. E.g. 25 stars with an undrawn 20-star reward lights it. Does nothing if the
    /// dot was not found.
    /// </summary>
    private void SetMessage()
    {
        if (message)
        {
            message.SetActive(false);
            foreach (KeyValuePair<int, StarRewardInfo> keyValue in GameDataMng.UserInfo.starRewardInfo)
            {
                StarRewardInfo starRewardInfo = keyValue.Value;
                if (starNum >= starRewardInfo.GetTarget())
                {
                    if (!starRewardInfo.drawReward)
                    {
                        message.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows only the current map and sets up its ten groups with an offset of (value - 1) * 10;
    /// e.g. the offset is 10 on the map with value 2, so its groups become stages 11 to 20.
    /// mapGroup is cleared first so its indexes restart at the new map's first group. A value
    /// outside the three maps leaves mapGroup empty.
    /// </summary>
    private void InitStage()
    {
        mapGroup.Clear();

        int stageNumberMax = (int)stageMapFinite * kMapStageCount;

        if (stageMapFinite == StageMapFinite.Map1)
        {
            map2.SetActive(false);
            map3.SetActive(false);
            map1.SetActive(true);
            for (int i = 0; i < kMapStageCount; i++)
            {
                SetEveryStage(i, stageNumberMax, kMapStageCount * ((int)stageMapFinite - 1), map1);
            }

        }
        else if (stageMapFinite == StageMapFinite.Map2)
        {
            map1.SetActive(false);
            map3.SetActive(false);
            map2.SetActive(true);
            for (int i = 0; i < kMapStageCount; i++)
            {
                SetEveryStage(i, stageNumberMax, kMapStageCount * ((int)stageMapFinite - 1), this.map2);
            }

        }
        else if (stageMapFinite == StageMapFinite.Map3)
        {
            map2.SetActive(false);
            map1.SetActive(false);
            map3.SetActive(true);
            for (int i = 0; i < kMapStageCount; i++)
            {
                SetEveryStage(i, stageNumberMax, kMapStageCount * ((int)stageMapFinite - 1), this.map3);
            }

        }
    }

    /// <summary>
    /// Hides the flag child of every group passed in; each group must have one.
    /// </summary>
    private void SetPointPath(List<GameObject> mapList)
    {
        foreach (GameObject go in mapList)
        {
            GameObject path = GenericHelper.FindChildByName(go, "flag");
            path.SetActive(false);
        }
    }

    /// <summary>
    /// Sets up one stage button. i comes in as the group index 0 to 9 and is shifted by offset to
    /// the overall zero-based index, so the stage id is i + 1; e.g. group 3 with offset 10 is stage
    /// 14.
    /// </summary>
    private void SetEveryStage(int i, int stageNumberMax, int offset, GameObject go)
    {
        GameObject everyGroup = GenericHelper.FindChildByName(go, "Group" + i);
        GameObject rewardBg = GenericHelper.FindChildByName(everyGroup, "Reward" + i);

        GameObject select = GenericHelper.FindChildByName(rewardBg, "SpriteSelect");
        
        i = i + offset;

        playStageInfo = UserInfoUtil.GetStageMissionInfo(i + 1);

        GameObject threeStar = GenericHelper.FindChildByName(rewardBg, "ThreeStar");
        threeStar.SetActive(true);
        GameObject star1 = GenericHelper.FindChildByName(threeStar, "star1");
        GameObject star2 = GenericHelper.FindChildByName(threeStar, "star2");
        GameObject star3 = GenericHelper.FindChildByName(threeStar, "star3");

        GameObject mySprite = GenericHelper.FindChildByName(everyGroup, "unopened");

        // Lights as many of the three stars as the stage's star count; values outside 0 to 3 leave
        // the sprites as they were.
        if (playStageInfo.star == 0)
        {
            star1.GetComponent<UISprite>().spriteName = "StageFiniteStarbg";
            star2.GetComponent<UISprite>().spriteName = "StageFiniteStarbg";
            star3.GetComponent<UISprite>().spriteName = "StageFiniteStarbg";
        }
        else if (playStageInfo.star == 1)
        {
            star1.GetComponent<UISprite>().spriteName = "StageFiniteStar";
            star2.GetComponent<UISprite>().spriteName = "StageFiniteStarbg";
            star3.GetComponent<UISprite>().spriteName = "StageFiniteStarbg";
        }
        else if (playStageInfo.star == 2)
        {
            star1.GetComponent<UISprite>().spriteName = "StageFiniteStar";
            star2.GetComponent<UISprite>().spriteName = "StageFiniteStar";
            star3.GetComponent<UISprite>().spriteName = "StageFiniteStarbg";
        }
        else if (playStageInfo.star == 3)
        {
            star1.GetComponent<UISprite>().spriteName = "StageFiniteStar";
            star2.GetComponent<UISprite>().spriteName = "StageFiniteStar";
            star3.GetComponent<UISprite>().spriteName = "StageFiniteStar";
        }

        // locked equal to 1 is handled as opened: the select sprite follows Flag and the unopened
        // cover is hidden. Any other value shows the lock sprite.
        if (playStageInfo.locked == 1)
        {
            if (playStageInfo.Flag == 1)
            {
                select.SetActive(true);
            }
            else
            {
                select.SetActive(false);
            }

            if (!(mySprite == null))
            {
                mySprite.SetActive(false);
            }
        }
        else       // 所选的关卡没开启
        {
            select.SetActive(false);
            GameObject sprite_lock = GenericHelper.FindChildByName(everyGroup, "Spritelock");
            sprite_lock.SetActive(true);
        }

        i = i - offset;

        // Added in call order, so this group's index in mapGroup is its group number.
        mapGroup.Add(everyGroup);

        // Assignment replaces any earlier handler, so rebuilding the map does not stack clicks.
        UIEventListener.Get(rewardBg).onClick = OnButtonStage;

        // Stage 1's button is registered as the target of the choose-stage guide.
        if (playStageInfo.stageId == 1)
        {
            PlayerGuideMain.share.InitData(rewardBg.transform, new Transform[] { rewardBg.transform }, GuideManager.GuideType.ChooseFiniteStage);
        }
    }

    /// <summary>
    /// Turns a click back into a stage id. The clicked Reward object's parent is found in mapGroup,
    /// its index plus one gives the place in the map, and the map offset is added; e.g. index 3 on
    /// the map with value 2 gives 4 + 10 = 14. An open stage goes to the prepare screen. Otherwise
    /// a one-button message names the previous stage and, when starUnlockAmount is above 0, the
    /// star total needed.
    /// </summary>
    public void OnButtonStage(GameObject go)
    {
        GameRuntimeData.stageIDFinite = this.mapGroup.FindIndex((GameObject item) => go.transform.parent.gameObject == item) + 1;
        GameRuntimeData.stageIDFinite = GameRuntimeData.stageIDFinite + ((int)stageMapFinite - 1) * kMapStageCount;
        StageMissionInfo stageMissionInfo = UserInfoUtil.GetStageMissionInfo(GameRuntimeData.stageIDFinite);
        StageFiniteConfig finiteStageConfig;
        GameDataMng.GameInfo.StageFiniteConfigs.TryGetValue(GameRuntimeData.stageIDFinite, out finiteStageConfig);

        if (stageMissionInfo.locked == 1)
        {
            UIStateManager.share.ToStagePrepare();
        }
        else
        {
            string finiteStageUnlock;
            if (finiteStageConfig.starUnlockAmount <= 0)
            {
                finiteStageUnlock = string.Format("通过第{0}关后才能解锁本关", (GameRuntimeData.stageIDFinite - 1).ToString());
            }
            else
            {
                finiteStageUnlock = string.Format("通过第{0}关并累计关卡星星数达到{1}才能解锁本关", (GameRuntimeData.stageIDFinite - 1).ToString(), finiteStageConfig.starUnlockAmount.ToString());
            }

            UIMessageBox.Create(SceneState.mUIRoot, new MessageBoxData() { body = finiteStageUnlock, Single = true }, null);
        }
    }

    /// <summary>
    /// Undoes the energy flag set in Start.
    /// </summary>
    void OnDisable()
    {
        GameRuntimeData.showEnergyFinite = false;
    }
}
