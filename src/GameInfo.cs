/*
 * Holds the game's configuration tables, most keyed by integer id, together with the draw helpers
 * that turn a weighted roll into rewards. GetRandomStage, SetTreasureContents, SetLegendDecoration
 * and SetDecorationOdds all use the same scheme: sum the weights, roll Random.Range(1, sum + 1),
 * then walk the entries with a running total until the roll fits. Every prize a draw grants is
 * echoed into three parallel GameRuntimeData lists through SetAllUIList, so ClearAllUIList should
 * run before a new draw. Save writes the whole object as LitJson text into "GameInfo.bytes".
 */
using System;
using System.Collections.Generic;

using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class GameInfo
{
    public Dictionary<int, ItemConfig> ItemConfig = new Dictionary<int, ItemConfig>();
    public Dictionary<int, LoginRewordConfig> LoginRewardConfig = new Dictionary<int, LoginRewordConfig>();
    public Dictionary<int, ChargeConfig> ChargeConfig = new Dictionary<int, ChargeConfig>();
    public Dictionary<int, NoticeConfig> NoticeConfig = new Dictionary<int, NoticeConfig>();
    public Dictionary<int, DrawConfig> DrawConfig = new Dictionary<int, DrawConfig>();
    public Dictionary<int, WeaponUpgradeConfig> WeaponUpgradeConfigs = new Dictionary<int, WeaponUpgradeConfig>();

    public Dictionary<int, DecorationUpgradeData> decorationUpgradeConfigs = new Dictionary<int, DecorationUpgradeData>();

    public Dictionary<int, RoleUpgradeConfig> RoleUpgradeConfigs = new Dictionary<int, RoleUpgradeConfig>();
    public Dictionary<int, StageMissionConfig> StageInfiniteMissionConfigs = new Dictionary<int, StageMissionConfig>();
    public Dictionary<int, StageFiniteMissionConfig> StageFiniteMissionConfigs = new Dictionary<int, StageFiniteMissionConfig>();
    public Dictionary<int,StageFiniteConfig> StageFiniteConfigs = new Dictionary<int, StageFiniteConfig>();
    /// <summary>
    /// Keys encode their stage as key / 1000, which GetRandomStage relies on; for example 2001 and
    /// 2002 both belong to stage 2.
    /// </summary>
    public Dictionary<int, StageConfig> StageInfiniteConfigs = new Dictionary<int, StageConfig>();
    public Dictionary<int, CostumeData> CostumeConfigs = new Dictionary<int, CostumeData>();
    public Dictionary<int, ActivityData> ActivityConfigs = new Dictionary<int, ActivityData>();
    public Dictionary<int, PlayerSkillData> playerSkillConfigs = new Dictionary<int, PlayerSkillData>();

    //道具
    public Dictionary<int, PropData> propConfig = new Dictionary<int, PropData>();
    //宝箱抽奖
    public Dictionary<int, TreasureData> treasureConfig = new Dictionary<int, TreasureData>();
    /// <summary>
    /// Looked up by the ids the draw methods pick; for decoration prizes the same id is also the
    /// key into decorationConfig and the user's decorationInfos.
    /// </summary>
    public Dictionary<int, TreasureDrawData> treasureDrawConfig = new Dictionary<int, TreasureDrawData>();

    //装饰
    public Dictionary<int,DecorationData> decorationConfig = new Dictionary<int, DecorationData>();

    //排名奖励
    public List<RankData> rankConfig= new List<RankData>();
    //系统开启数据
    public SystemData systemData = new SystemData();
    //玩家数据
    public Dictionary<int, PlayerData> shootData = new Dictionary<int, PlayerData>();
    //武器数据
    public List<WeaponData> weaponData = new List<WeaponData>();
    //地图数据
    public Dictionary<int, MapConfig> mapConfig = new Dictionary<int, MapConfig>();
    /// <summary>
    /// Keyed by block name rather than by an integer id.
    /// </summary>
    public Dictionary<string,MapBlockData> mapBlockData = new Dictionary<string, MapBlockData>();
    //里程碑数据
    public Dictionary<int, MilestoneConfig> MilestoneConfigData = new Dictionary<int, MilestoneConfig>();

    //Buff数据
    public Dictionary<int, HappyTimeData> happyTimeData = new Dictionary<int, HappyTimeData>();
    public Dictionary<int, SkateConfig> skateData= new Dictionary<int, SkateConfig>();
    //文字数据
    public List<TipsData> tips= new List<TipsData>();
    public Dictionary<int, StarFiniteConfig> starFiniteConfig = new Dictionary<int, StarFiniteConfig>();

    public Dictionary<int, StageCompleteReward> stageCompleteReward=new Dictionary<int, StageCompleteReward>();
    
    //任务数据
    public Dictionary<int, TaskData> taskConfig = new Dictionary<int, TaskData>();

    public Dictionary<int, SkateUpgradeConfig> skateUpgradeConfig = new Dictionary<int, SkateUpgradeConfig>();
    //Boss数据
    public Dictionary<int, BossData> bossData = new Dictionary<int, BossData>();
    //Boss技能数据
    public Dictionary<int, BossSkillData> bossSkillData = new Dictionary<int, BossSkillData>();

    /// <summary>
    /// Fills ItemConfig with six entries that hold only an ID; Dictionary.Add throws on a repeated
    /// key, so a second call on the same instance fails.
    /// </summary>
    void AddItem()
    {
        AddOneItem(1);
        AddOneItem(2);
        AddOneItem(14);
        AddOneItem(16);
        AddOneItem(15);
        AddOneItem(3);
    }

    void AddOneItem(int id)
    {
        ItemConfig.Add(id, new ItemConfig(){ID = id});
    }

    /// <summary>
    /// Seeds seven login rewards; the first argument is both the key and Day, so day 3 grants 3 of
    /// item 14. Like AddItem, a second call throws on the duplicate keys.
    /// </summary>
    void AddLoginReword()
    {
        AddOneLoginReword(1, 1, 100);
        AddOneLoginReword(2, 1, 150);
        AddOneLoginReword(3, 14, 3);
        AddOneLoginReword(4, 3, 1);
        AddOneLoginReword(5, 15, 3);
        AddOneLoginReword(6, 16, 1);
        AddOneLoginReword(7, 2, 30);
    }

    void AddOneLoginReword(int day, int itemId, int number)
    {
        LoginRewardConfig.Add(day, new LoginRewordConfig()
        {
            Day = day,
            ItemID = itemId,
            Num = number
        });
    }

    /// <summary>
    /// Returns null instead of throwing when the id has no entry, because TryGetValue leaves the
    /// out value at its default.
    /// </summary>
    public ItemConfig FindItem(int id)
    {
        ItemConfig config;
        ItemConfig.TryGetValue(id, out config);
        return config;
    }
    public void Save()
    {
        // LitJson serializes this object's public fields, so the tables above are written into the
        // saved text.
        string tem = JsonMapper.ToJson(this);
        GameSaveLoadMng.saveStringToFile(tem, "GameInfo.bytes");
    }

    /// <summary>
    /// Picks a sub-stage of stageId by weight, and only keys with key / 1000 == stageId take part.
    /// Example: 2001 with weight 3 and 2002 with weight 1 give weightSum 4 and a roll of 1 to 4; in
    /// enumeration order, rolls 1 to 3 land on the first entry seen and 4 on the second.
    /// </summary>
    public int GetRandomStage(int stageId)
    {
        Dictionary<int, int> tem = new Dictionary<int, int>();
        int weightSum = 0;
        foreach (var item in StageInfiniteConfigs)
        {
            if (item.Key / 1000 == stageId)
            {
                weightSum += item.Value.weight;
                tem.Add(item.Key,item.Value.weight);
            }
        }
        // Unity's integer Range excludes its upper bound, so the +1 makes the roll run from 1 to
        // weightSum inclusive.
        int tem2 = UnityEngine.Random.Range(1, weightSum+1);
        int tem3 = 0;
        foreach (var item in tem)
        {
            tem3 += item.Value;
            if (tem2 <= tem3)
            {
                return item.Key;
            }

        }
        // Reached when no key matched stageId and the walk had no entries; stage 2 then yields
        // 2001.
        return stageId*1000+1;
    }

    //根据权重给出宝箱内容
    public void SetTreasureContents(int weightTotal,Dictionary<int,int> weightDic,int tem)
    {
        
        // weightTotal should be the sum of weightDic's values, and tem indexes each prize's Ratios
        // list for the amount. The first entry whose running total reaches the roll is granted,
        // then the loop breaks, so one prize at most is drawn. A roll above the real sum matches
        // nothing and adds nothing.
        int tem1 = UnityEngine.Random.Range(1, weightTotal+1);
        int tem2 = 0;

        foreach (var item in weightDic)
        {
            tem2 = tem2 + item.Value;
            if (tem1 <= tem2)
            {
                // Decoration prizes first roll SetDecorationOdds: a win grants the whole
                // decoration, and a loss grants Ratios[tem].Number fragments instead.
                bool tem3 = treasureDrawConfig[item.Key].isDecorationUse;
                if (tem3)
                {
                    if (SetDecorationOdds(item.Key))
                    {
                        // A decoration the user already owns is still shown, but as a single
                        // fragment entry because isComplete stays false.
                        if (GameDataMng.UserInfo.decorationInfos.ContainsKey(item.Key))
                        {
                            SetAllUIList(treasureDrawConfig[item.Key],1, false);
                        }
                        else
                        {
                            UserInfoUtil.AddDecoration(item.Key);
                            SetAllUIList(treasureDrawConfig[item.Key], 1,true);
                            // decorationID collects the ids gained during this draw;
                            // ClearAllUIList empties it.
                            GameRuntimeData.decorationID.Add(item.Key);
                        }
                        
                    }
                    else
                    {
                        int tmp = treasureDrawConfig[item.Key].Ratios[tem].Number;
                        
                        // The value AddFragment returns only decides whether the id is recorded in
                        // decorationID; every branch adds the same UI entry.
                        int tmp2 = UserInfoUtil.AddFragment(item.Key, tmp);

                        if (tmp2 == 0)
                        {
                            SetAllUIList(treasureDrawConfig[item.Key], tmp);
                        }
                        else if (tmp2 == 1)
                        {
                            SetAllUIList(treasureDrawConfig[item.Key], tmp);
                            // The guard keeps an id from being recorded twice when the same
                            // decoration comes up again before the list is cleared.
                            if (!GameRuntimeData.decorationID.Contains(item.Key))
                            {
                                GameRuntimeData.decorationID.Add(item.Key);
                            }
                        }
                        else
                        {
                            SetAllUIList(treasureDrawConfig[item.Key], tmp);
                            
                        }
                    }
                    
                }
                else
                {
                    bool isBuyingItem = treasureDrawConfig[item.Key].isBuyingItem;
                    int tmpId;
                    int tmpNum;
                    
                    
                    if (isBuyingItem)
                    {

                        tmpId = treasureDrawConfig[item.Key].Ratios[tem].ID;
                        tmpNum = treasureDrawConfig[item.Key].Ratios[tem].Number;
                        UserInfoUtil.AddBuyingItem(tmpId, tmpNum);
                    }
                    else
                    {
                        tmpId = treasureDrawConfig[item.Key].Ratios[tem].ID;
                        tmpNum = treasureDrawConfig[item.Key].Ratios[tem].Number;
                        
                        // Item id 2 is also reported through TalkingDataHelper as a chest reward
                        // before it is added.
                        if (tmpId == 2)
                        {
                            TalkingDataHelper.OnReward(tmpNum,"宝箱奖励");
                        }
                        UserInfoUtil.AddItem(tmpId, tmpNum);
                        UIStateManager.share.ShowCommon(true);
                    }
                    
                    // Shared by both non-decoration paths; tmpNum is the amount from Ratios[tem].
                    SetAllUIList(treasureDrawConfig[item.Key], tmpNum);
                    
                }

                break;
            }
        }
    }

    /// <summary>
    /// Runs the same decoration draw as SetTreasureContents, but it sums the weights itself and
    /// reads the fragment amount from Ratios[treasureID % 1000], so treasure 3002 uses Ratios[2].
    /// An empty dictionary leaves the walk with no entries, and nothing is granted.
    /// </summary>
    public void SetLegendDecoration(Dictionary<int,int> legendDecorationDic,int treasureID)
    {
        int weightTotal = 0;
        int weight = 0;
        foreach (var item in legendDecorationDic)
        {
            weightTotal += item.Value;
        }
        int tem1 = UnityEngine.Random.Range(1, weightTotal + 1);
        foreach (var item in legendDecorationDic)
        {
            weight += item.Value;
            if (tem1 <= weight)
            {
                if (SetDecorationOdds(item.Key))
                {
                    if (GameDataMng.UserInfo.decorationInfos.ContainsKey(item.Key))
                    {
                        // An owned decoration is shown as one fragment entry, because isComplete
                        // takes its default of false.
                        SetAllUIList(treasureDrawConfig[item.Key], 1);
                    }
                    else
                    {
                        UserInfoUtil.AddDecoration(item.Key);
                        GameRuntimeData.decorationID.Add(item.Key);
                        SetAllUIList(treasureDrawConfig[item.Key], 1,true);
                    }
                }
                else
                {
                    int tmp = treasureDrawConfig[item.Key].Ratios[treasureID%1000].Number;
                    
                    int tmp2 = UserInfoUtil.AddFragment(item.Key, tmp);
                    if (tmp2 == 0)
                    {
                        SetAllUIList(treasureDrawConfig[item.Key], tmp);
                    }
                    else if (tmp2 == 1)
                    {
                        SetAllUIList(treasureDrawConfig[item.Key], tmp);
                        if (!GameRuntimeData.decorationID.Contains(item.Key))
                        {
                            GameRuntimeData.decorationID.Add(item.Key);
                        }
                    }
                    else
                    {
                        SetAllUIList(treasureDrawConfig[item.Key], tmp);
                        
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// 设置抽宝箱ui显示
    /// </summary>
    /// <param name="treasureDrawData">抽中物品的数据，含名字与ui图片</param>
    /// <param name="number">显示数量</param>
    /// <param name="isComplete">是否已经是完整体，如果不是文字后缀+碎片</param>
    public void SetAllUIList(TreasureDrawData treasureDrawData,int number,bool isComplete=false)
    {
        // Appends one entry to each of the three UI lists, which keeps them index-aligned per
        // prize. Only decoration prizes can get the 碎片 suffix, and only when they are not
        // complete.
        if (treasureDrawData.isDecorationUse)
        {
            
            
            string name;
            if (!isComplete)
            {
                name = $"{treasureDrawData.name}碎片";
            }
            else
            {
                name = treasureDrawData.name;
            }
            GameRuntimeData.uiNameList.Add(name);
        }
        else
        {
            GameRuntimeData.uiNameList.Add(treasureDrawData.name);
        }
        GameRuntimeData.uiSpriteNameList.Add(treasureDrawData.spriteName);
        // A complete decoration always shows amount 1, whatever number was passed.
        if (!isComplete)
        {
            GameRuntimeData.uiPropAmountList.Add(number);
        }
        else
        {
            GameRuntimeData.uiPropAmountList.Add(1);
        }
        
    }


    /// <summary>
    /// Reads the odds from GameDataMng.GameInfo rather than from this instance, and treats
    /// DecorationOdds as weights keyed by the bool result. Example: true:1 and false:9 give a roll
    /// of 1 to 10; if true enumerates first, only a roll of 1 returns true. A missing id or empty
    /// odds returns false.
    /// </summary>
    public bool SetDecorationOdds(int decorationID)
    {
        DecorationData decorationData;
        GameDataMng.GameInfo.decorationConfig.TryGetValue(decorationID, out decorationData);
        if (decorationData != null)
        {
            int weightTotal = 0;
            int weight = 0;
            foreach (var item in decorationData.DecorationOdds)
            {
                weightTotal += item.Value;
            }

            int tem1 = UnityEngine.Random.Range(1, weightTotal + 1);
            foreach (var item in decorationData.DecorationOdds)
            {
                weight += item.Value;
                if (tem1 <= weight)
                {
                    return item.Key;
                }
            }
        }
        return false;
    }
    

    /// <summary>
    /// 每次进入前都要清除uiList以防数据错误
    /// </summary>
    public void ClearAllUIList()
    {
        // Also empties decorationID, so ids from an earlier draw are not reported again.
        GameRuntimeData.uiNameList.Clear();
        GameRuntimeData.uiSpriteNameList.Clear();
        GameRuntimeData.uiPropAmountList.Clear();
        GameRuntimeData.decorationID.Clear();
    }
    //调用解锁所有被锁定为限时购的皮肤
    public void UnlockFirstChargeCostume()
    {
        // Iterates GameDataMng.GameInfo's costumes, not this instance's. Each costume flagged
        // isAwesomeLocked is marked owned and adds 1 to task 16's amount, and this happens on
        // every call, even for costumes already set to true.
        foreach (var item in GameDataMng.GameInfo.CostumeConfigs)
        {
            if (item.Value.isAwesomeLocked)
            {
                GameDataMng.UserInfo.costumeList[item.Key] = true;
                GameDataMng.UserInfo.taskInfos[16].amount += 1;
            }
        }
    }
}
