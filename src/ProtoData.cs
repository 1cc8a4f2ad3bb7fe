/*
 * Holds a player's saved progress records and links each one to its static configuration. Each
 * small record class keeps an ID and some progress flags. Its getters look that ID up in the
 * GameDataMng.GameInfo tables, either on every call or by caching the first hit, so those tables
 * must be loaded before any getter runs. UserInfo gathers every record: its account constructor
 * seeds all collections from the config tables, grants starting currency and saves. ClearAllData
 * empties those collections, and the Set* methods rebuild one collection each, most of them on
 * GameDataMng.UserInfo rather than on the instance they are called on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Thrift.Protocol;
using Sirius.Protocol;

/// <summary>
/// A skate the player owns. ID selects rows in both the skateData and skateUpgradeConfig tables,
/// and every getter re-reads those tables instead of caching. If ID is absent from a table, the
/// lookup returns null and the value getters built on it throw NullReferenceException.
/// </summary>
public class SkateInfo
{
    public int ID;
    public int level;
    public bool isUnlock;

    public SkateInfo() { }

    /// <summary>
    /// The new skate starts at level 1 with isUnlock left false; SetSkateInfos later changes both
    /// for the player's initial set.
    /// </summary>
    public static SkateInfo CreateSkate(int id)
    {
        SkateInfo info = new SkateInfo()
        {
            ID = id,
            level = 1
        };

        return info;
    }

    /// <summary>
    /// Walks every entry and compares keys, which gives the same result as a key lookup. It returns
    /// null when no entry matches, which GetMaxLevel and the upgrade getters do not check.
    /// </summary>
    public SkateUpgradeConfig GetUpgradeData()
    {
        foreach (var item in GameDataMng.GameInfo.skateUpgradeConfig)
        {
            if (item.Key == this.ID)
            {
                return item.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same linear scan as GetUpgradeData, but over skateData.
    /// </summary>
    public SkateConfig GetBaseData()
    {
        foreach (var item in GameDataMng.GameInfo.skateData)
        {
            if (item.Key == this.ID)
            {
                return item.Value;
            }
        }

        return null;
    }

    public string GetSkateName()
    {
        SkateConfig data = GetBaseData();
        return data.name;
    }

    public int GetSkateRunType()
    {
        SkateConfig data = GetBaseData();
        return data.animationID;
    }

    public string GetSkateIntroduce()
    {
        SkateConfig data = GetBaseData();
        return data.introduce;
    }

    public string GetUIPrefab()
    {
        SkateConfig data = GetBaseData();
        return data.UIprefab;
    }

    public string GetGamePrefab()
    {
        SkateConfig data = GetBaseData();
        return data.gamePrefab;
    }

    public int GetBuyID()
    {
        SkateConfig data = GetBaseData();
        return data.itemId;
    }

    public int GetCost()
    {
        SkateConfig data = GetBaseData();
        return data.cost;
    }

    public int GetPath()
    {
        SkateConfig data = GetBaseData();
        return data.getPath;
    }

    /// <summary>
    /// lv is passed straight to the upgrade config, so the levels it accepts are decided by
    /// SkateUpgradeConfig, not here.
    /// </summary>
    public int GetUpgradeCostId(int lv)
    {
        SkateUpgradeConfig data = GetUpgradeData();
        return data.GetCostID(lv);
    }

    public int GetUpgradeCostNum(int lv)
    {
        SkateUpgradeConfig data = GetUpgradeData();
        return data.GetCostNum(lv);
    }

    public Dictionary<int, int> GetUpgradeAdvance(int lv)
    {
        SkateUpgradeConfig data = GetUpgradeData();
        return data.GetAdvancePreLevel(lv);
    }

    public int GetMaxLevel()
    {
        SkateUpgradeConfig data = GetUpgradeData();
        return data.maxLevel;
    }

    /// <summary>
    /// Does nothing once IsMaxLevel is true. Example: with maxLevel 5, level goes from 4 to 5, and
    /// every later call leaves it at 5.
    /// </summary>
    public void AddOneLevel()
    {
        if (!IsMaxLevel())
        {
            level++;
        }
    }

    /// <summary>
    /// Uses &gt;= so that a level set above the configured maximum also counts as maxed.
    /// </summary>
    public bool IsMaxLevel()
    {
        return level >= GetMaxLevel();
    }

    /// <summary>
    /// Takes the player's skate by key from GameDataMng.UserInfo and throws KeyNotFoundException if
    /// the player has no such skate. It then reads the advance table for that skate's current level
    /// and returns only the table's keys, in dictionary enumeration order.
    /// </summary>
    public static List<int> GetSkateEffectIDs(int key)
    {
        SkateInfo info = GameDataMng.UserInfo.SkateInfos[key];
        var data = info.GetUpgradeAdvance(info.level);

        List<int> resault = new List<int>();
        foreach (var item in data)
        {
            resault.Add(item.Key);
        }

        return resault;
    }
}

/// <summary>
/// Records whether the completion reward for stage targetStage has been drawn; the reward's details
/// come from the stageCompleteReward table.
/// </summary>
public class StageCompleteInfo
{
    [TDataMemberAttribute(1)]
    public int targetStage = 0;
    [TDataMemberAttribute(2)]
    public bool drawReward = false;

    private StageCompleteReward m_baseData;

    public StageCompleteInfo() { }

    /// <summary>
    /// Caches the first successful lookup. When targetStage is not in the table, TryGetValue leaves
    /// null, so the lookup is tried again on each call and the getters below throw
    /// NullReferenceException.
    /// </summary>
    public StageCompleteReward GetBaseData()
    {
        if (m_baseData == null)
        {
            GameDataMng.GameInfo.stageCompleteReward.TryGetValue(targetStage, out m_baseData);
        }
        return m_baseData;
    }

    public string GetName()
    {
        return GetBaseData().name;
    }

    public string GetSpriteName()
    {
        return GetBaseData().spriteName;
    }

    public int GetRewardID()
    {
        return GetBaseData().rewardID;
    }

    public int GetRewardAmount()
    {
        return GetBaseData().rewardAmount;
    }

    /// <summary>
    /// flag defaults to true, so Complete() marks the reward drawn and Complete(false) clears the
    /// mark.
    /// </summary>
    public void Complete(bool flag = true)
    {
        drawReward = flag;
    }
}

/// <summary>
/// A per-stage record stored in UserInfo.StageMission under its stageId. The seeding code sets
/// locked to 1 only for stage 1; Times starts at 5 on every new record.
/// </summary>
public class StageMissionInfo
{
    [TDataMemberAttribute(1)]
    public int stageId = 0;
    [TDataMemberAttribute(2)]
    public int star = 0;
    [TDataMemberAttribute(3)]
    public int locked = 0;
    [TDataMemberAttribute(4)]
    public int LastTime = 0;
    [TDataMemberAttribute(5)]
    public int Times = 5;
    [TDataMemberAttribute(6)]
    public int Flag = 0;
}

/// <summary>
/// Records whether the star reward rewardID has been drawn; its details come from starFiniteConfig.
/// </summary>
public class StarRewardInfo
{
    [TDataMemberAttribute(1)]
    public int rewardID = 0;
    [TDataMemberAttribute(2)]
    public bool drawReward = false;

    private StarFiniteConfig m_baseData;

    public StarRewardInfo() { }

    /// <summary>
    /// Caches the first lookup the same way StageCompleteInfo.GetBaseData does, so a missing
    /// rewardID returns null every time.
    /// </summary>
    public StarFiniteConfig GetBaseData()
    {
        if (m_baseData == null)
        {
            GameDataMng.GameInfo.starFiniteConfig.TryGetValue(rewardID, out m_baseData);
        }
        return m_baseData;
    }

    public string GetName()
    {
        return GetBaseData().name;
    }

    public string GetSpriteName()
    {
        return GetBaseData().spriteName;
    }

    public int GetTarget()
    {
        return GetBaseData().targetNumber;
    }

    public string GetDesc()
    {
        return GetBaseData().description;
    }

    public int GetRewardAmount()
    {
        return GetBaseData().rewardAmount;
    }

    /// <summary>
    /// Unlike StageCompleteInfo.Complete, this takes no default, so callers must pass the flag.
    /// </summary>
    public void Complete(bool flag)
    {
        drawReward = flag;
    }
}

/// <summary>
/// A task whose progress moves through stages. key 0 means the base task, and a key above 0 selects
/// StageConfigs[key] of the same TaskData. amount holds progress toward the current target.
/// </summary>
public class TaskInfo
{
    [TDataMemberAttribute(1)]
    public int id = 0;
    [TDataMemberAttribute(2)]
    public bool isFinish = false;
    [TDataMemberAttribute(3)]
    public bool isReward = false;
    [TDataMemberAttribute(4)]
    public int key = 0;
    [TDataMemberAttribute(5)]
    public int amount;

    private TaskData taskData;

    public TaskInfo() { }

    public TaskInfo(int id, int amount)
    {
        this.id = id;
        this.amount = amount;
    }

    /// <summary>
    /// Returns the taskConfig entry whose key equals id, or null when none matches; the getters
    /// below then throw NullReferenceException.
    /// </summary>
    public TaskData GetTaskData()
    {
        if (taskData == null)
        {
            foreach (var item in GameDataMng.GameInfo.taskConfig)
            {
                if (item.Key == id)
                {
                    return item.Value;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Every getter here branches the same way: key 0 reads the top-level TaskData field, and any
    /// other key reads that field from StageConfigs[key].
    /// </summary>
    public string GetName()
    {
        TaskData data = GetTaskData();

        if (key == 0)
        {
            return data.name;
        }
        else
        {
            return data.StageConfigs[key].name;
        }
    }

    public string GetCoditionName()
    {
        TaskData data = GetTaskData();
        if (key == 0)
        {
            return data.coditionName;
        }
        else
        {
            return data.StageConfigs[key].coditionName;
        }
    }

    public int GetValueNeed()
    {
        TaskData data = GetTaskData();
        if (key == 0)
        {
            return data.valueNeed;
        }
        else
        {
            return data.StageConfigs[key].valueNeed;
        }
    }

    public Dictionary<int, string> GetIcons()
    {
        TaskData data = GetTaskData();
        if (key == 0)
        {
            return data.icons;
        }
        else
        {
            return data.StageConfigs[key].icons;
        }
    }

    public Dictionary<int, int> GetRewards()
    {
        TaskData data = GetTaskData();
        if (key == 0)
        {
            return data.rewards;
        }
        else
        {
            return data.StageConfigs[key].rewards;
        }
    }

    /// <summary>
    /// Overwrites progress rather than adding to it.
    /// </summary>
    public void SetAmount(int amount)
    {
        this.amount = amount;
    }

    private int GetTaskType()
    {
        TaskData data = GetTaskData();
        if (key == 0)
        {
            return data.type;
        }
        else
        {
            return data.StageConfigs[key].type;
        }
    }

    /// <summary>
    /// Moves to the next stage, or finishes the task when none is left. Example: with 3 stage
    /// configs, key goes 0→1→2→3, and the call at key 3 finds 4 &gt; 3, so isReward and isFinish
    /// both become true. The type is read before key++, so it is the current stage's type that
    /// decides whether amount resets.
    /// </summary>
    public void SetKey()
    {
        if (JudgeKey())
        {
            int type = GetTaskType();
            if (type == 0)
            {
                // For type 0, progress starts again from zero in the next stage; for any other
                // type, amount carries over.
                amount = 0;
                key++;
            }
            else
            {
                key++;
            }
        }
        else
        {
            isFinish = true;
        }
    }

    /// <summary>
    /// This check has a side effect: it sets isReward when no stage is left, so calling it alone
    /// changes the task.
    /// </summary>
    bool JudgeKey()
    {
        TaskData data = GetTaskData();
        if (key + 1 > data.StageConfigs.Count)
        {
            isReward = true;
            return false;
        }

        return true;
    }
}

/// <summary>
/// All saved data for one player. Most collections are keyed by config IDs and are filled by the
/// account constructor or the Set* methods.
/// </summary>
public class UserInfo
{
    [TDataMemberAttribute(1)]
    public string SUserId;
    [TDataMemberAttribute(2)]
    public string Account;
    [TDataMemberAttribute(3)]
    public string IconName = string.Empty;
    [TDataMemberAttribute(4)]
    public string NickName = string.Empty;
    [TDataMemberAttribute(5)]
    public int Level = 1;
    [TDataMemberAttribute(6)]
    public int Exp;
    [TDataMemberAttribute(7)]
    public int Gold = 1500;

    /// <summary>
    /// Each backing field holds its value XORed with a fixed constant, and the property XORs it
    /// again to read it back. Because each field starts equal to its constant, all three properties
    /// read 0 on a new object.
    /// </summary>
    private int diamond_sec = 73;
    private int crystalBall_sec = 38;
    private int commonFragment_sec = 66;

    [TDataMemberAttribute(8)]
    public int Diamond
    {
        // Example: setting 70 stores 70 ^ 73 = 15, and reading computes 15 ^ 73 = 70. Math.Max
        // makes a stored -5 read back as 0 here, while CrystalBall and CommonFragment return
        // negative values unchanged.
        get
        {
            int chg = diamond_sec ^ 73;
            return Math.Max(0, chg);
        }
        set
        {
            diamond_sec = value ^ 73;
        }
    }
    [TDataMemberAttribute(9)]
    public int CrystalBall
    {
        get
        {
            int chg = crystalBall_sec ^ 38;
            return chg;
        }
        set
        {
            crystalBall_sec = value ^ 38;
        }
    }
    [TDataMemberAttribute(10)]
    public int CommonFragment
    {
        get
        {
            int frag = commonFragment_sec ^ 66;
            return frag;
        }
        set
        {
            commonFragment_sec = value ^ 66;
        }
    }
    [TDataMemberAttribute(11)]
    public List<RankInfo> rankInfos = new List<RankInfo>(5);

    [TDataMemberAttribute(13)]
    public int LastEnergyTime { get; set; }

    [TDataMemberAttribute(14)]
    public int LastLoginTime;
    [TDataMemberAttribute(15)]
    public int SignInDays = 0;
    [TDataMemberAttribute(16)]
    public int AddtionalEnergy;
    [TDataMemberAttribute(17)]
    public Dictionary<int, WeaponInfo> userWeapons = new Dictionary<int, WeaponInfo>();
    [TDataMemberAttribute(18)]
    public int MainWeapon = 0;
    [TDataMemberAttribute(19)]
    public int SubWeapon = 0;
    [TDataMemberAttribute(20)]
    public Dictionary<int, int> userItems = new Dictionary<int, int>();
    [TDataMemberAttribute(21)]
    public int RoleSelected = 0;
    [TDataMemberAttribute(22)]
    public Dictionary<int, RoleInfo> userRoles = new Dictionary<int, RoleInfo>();
    [TDataMemberAttribute(23)]
    public Dictionary<int, MissionInfo> userMissions = new Dictionary<int, MissionInfo>();
    [TDataMemberAttribute(24)]
    public List<int> missionList = new List<int>();
    [TDataMemberAttribute(25)]
    public List<int> checkMissionList = new List<int>();
    [TDataMemberAttribute(26)]
    public int missionFinishNumber = 0;
    [TDataMemberAttribute(27)]
    public Dictionary<int, LoginInfo> loginInfos = new Dictionary<int, LoginInfo>();
    [TDataMemberAttribute(28)]
    public Dictionary<int, Guide> guideInfo = new Dictionary<int, Guide>();
    [TDataMemberAttribute(29)]
    public int Mileages = 0;
    [TDataMemberAttribute(30)]
    public Dictionary<int, string> MileageList = new Dictionary<int, string>();

    [TDataMemberAttribute(31)]
    public int StageIdSelected = 1;
    [TDataMemberAttribute(32)]
    public Dictionary<int, StageMissionInfo> StageMission = new Dictionary<int, StageMissionInfo>();
    [TDataMemberAttribute(33)]
    public StageModeType StageMode = StageModeType.Infinite;


    [TDataMemberAttribute(36)]
    public Dictionary<int, int> EquipTrough = new Dictionary<int, int>();
    [TDataMemberAttribute(37)]
    public Dictionary<int, DecorationInfo> decorationInfos = new Dictionary<int, DecorationInfo>();
    [TDataMemberAttribute(38)]
    public Dictionary<int, int> Fragment = new Dictionary<int, int>();
    [TDataMemberAttribute(39)]
    public Dictionary<int, bool> costumeList = new Dictionary<int, bool>();
    [TDataMemberAttribute(40)]
    public Dictionary<int, int> propList = new Dictionary<int, int>();
    [TDataMemberAttribute(41)]
    public SkillDB.SkillEnum randomSkillID;
    [TDataMemberAttribute(42)]
    public List<int> costumeSelectList = new List<int>();
    [TDataMemberAttribute(43)]
    public bool hasDecorationComposed = false;
    [TDataMemberAttribute(44)]
    public int currentSelectCostume;
    [TDataMemberAttribute(45)]
    public int normalTreasureTimes = 0;
    [TDataMemberAttribute(46)]
    public int treasureInGame = 0;
    [TDataMemberAttribute(50)]
    public int firstPayFlag = 0;
    [TDataMemberAttribute(52)]
    public bool BoughtAwesome = false;
    [TDataMemberAttribute(53)]
    public bool finishGuide = false;
    [TDataMemberAttribute(54)]
    public int actionTypeNum;
    [TDataMemberAttribute(55)]
    public int actionEndTime = 0;
    [TDataMemberAttribute(59)]
    public bool isChangeScore = false;
    [TDataMemberAttribute(60)]
    public bool isRankCommit = true;
    [TDataMemberAttribute(61)]
    public int registerTime = 0;
    [TDataMemberAttribute(62)]
    public Dictionary<int, HappyTimeInfo> happyMissionList = new Dictionary<int, HappyTimeInfo>();
    [TDataMemberAttribute(63)]
    public ActivityRecord activityRecordInfo = new ActivityRecord();
    [TDataMemberAttribute(64)]
    public Dictionary<int, ActivityInfo> activityMissionList = new Dictionary<int, ActivityInfo>();
    [TDataMemberAttribute(65)]
    public int energyFinite = 0;
    [TDataMemberAttribute(66)]
    public Dictionary<int, StarRewardInfo> starRewardInfo = new Dictionary<int, StarRewardInfo>();
    [TDataMemberAttribute(67)]
    public Dictionary<int, StageCompleteInfo> stageCompleteInfo = new Dictionary<int, StageCompleteInfo>();
    [TDataMemberAttribute(68)]
    public int stageMapFinite = 1;
    [TDataMemberAttribute(70)]
    public int mainMissionStep = 0;
    [TDataMemberAttribute(71)]
    public bool isRewardActive = false;
    [TDataMemberAttribute(72)]
    public List<ActiveAmountInfo> activeAmountInfos = new List<ActiveAmountInfo>();
    [TDataMemberAttribute(73)]
    public List<TaskInfo> taskInfos = new List<TaskInfo>();
    [TDataMemberAttribute(74)]
    public bool finishComic = false;
    [TDataMemberAttribute(75)]
    public int SingleStageMileage = 0;
    [TDataMemberAttribute(76)]
    public int currentSkate = 1;
    [TDataMemberAttribute(77)]
    public Dictionary<int, SkateInfo> SkateInfos = new Dictionary<int, SkateInfo>();

    public UserInfo() { }
    /// <summary>
    /// Needs GameDataMng.GameInfo and Database.instance to be loaded already, since every
    /// collection is seeded from them. The steps only fill collections that start empty, and the
    /// save comes last.
    /// </summary>
    public UserInfo(string account)
    {
        Account = account;

        // The 16 GUID bytes encode to 24 Base64 characters ending in "==", so the trimmed ID is 22
        // characters long.
        SUserId = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=');
        // Weapon 0 is added first. AddWeapon ignores duplicates, so a config weapon with id 0 and
        // isSkillUsed set does not throw.
        AddWeapon(WeaponInfo.Create(0));
        foreach (var wpdata in GameDataMng.GameInfo.weaponData)
        {
            if (wpdata.isSkillUsed)
            {
                AddWeapon(WeaponInfo.Create(wpdata.id));
            }
        }
        // GetRank reads these three entries by Leaderboard value minus 1.
        rankInfos = new List<RankInfo>() { new RankInfo(), new RankInfo(), new RankInfo() };

        EquipTrough.Add(1, 0);
        EquipTrough.Add(2, 0);
        EquipTrough.Add(0, 0);
        // Fragment and decorationInfos are seeded with the same two IDs, 12 and 7, so each has
        // both a count and a record.
        Fragment.Add(12, 0);
        Fragment.Add(7, 0);
        decorationInfos.Add(12, DecorationInfo.Create(12));
        decorationInfos.Add(7, DecorationInfo.Create(7));

        foreach (var item in GameDataMng.GameInfo.shootData)
        {
            PlayerData data = item.Value;
            RoleInfo info = new RoleInfo()
            {
                ID = data.id,
                Level = 0,
                IsLock = data.locked ? 1 : 0
            };
            // The three upgrade fields start from the base values of the role's upgrade config.
            info.UpgradeItem = info.GetUpgradeConfig().BaseItem;
            info.UpgradePrice = info.GetUpgradeConfig().BasePrice;
            info.UpgradeScoreAdd = info.GetUpgradeConfig().BaseScoreAdd;
            // Each role for which IsUnLock is true gets level 1 and overwrites RoleSelected. The
            // last unlocked role in enumeration order therefore ends up selected.
            if (info.IsUnLock())
            {
                RoleSelected = data.id;
                info.Level++;
            }
            userRoles.Add(info.ID, info);
        }

        foreach (var item in Database.instance.missionConfigDB.MissionConfigData)
        {
            MissionConfig data = item.Value;
            // Only missions whose config type is 0 get a record.
            if (data.type == 0)
            {
                userMissions.Add(data.id, new MissionInfo()
                {
                    ID = data.id,
                });
            }
        }
        foreach (var item in GameDataMng.GameInfo.StageFiniteConfigs)
        {
            // Stage 1 is the only one created with locked = 1; every other stage keeps the default
            // 0.
            if (item.Key == 1)
            {
                StageMission.Add(item.Key, new StageMissionInfo()
                {
                    stageId = item.Key,
                    locked = 1
                });
            }
            else
            {
                StageMission.Add(item.Key, new StageMissionInfo()
                {
                    stageId = item.Key
                });
            }
        }
        foreach (var item in GameDataMng.GameInfo.happyTimeData)
        {
            happyMissionList.Add(item.Key, new HappyTimeInfo()
            {
                ID = item.Key
            });
        }

        foreach (var item in GameDataMng.GameInfo.starFiniteConfig)
        {
            starRewardInfo.Add(item.Key, new StarRewardInfo()
            {
                rewardID = item.Key
            });
        }

        foreach (var item in GameDataMng.GameInfo.stageCompleteReward)
        {
            stageCompleteInfo.Add(item.Key, new StageCompleteInfo()
            {
                targetStage = item.Key
            });
        }

        // Takes activities only while their keys run 1, 2, 3… in the order the dictionary lists
        // them, because activityID advances only on a match. Example: keys 1, 2, 4 give activities
        // 1 and 2, and 4 is skipped because activityID has become 3. Each taken activity adds
        // Count + 1 entries: index 0 under keyIDOrig, and index i from 1 to Count under
        // StageConfigs[i].keyIDFollow.
        int activityID = 1;
        foreach (var item in GameDataMng.GameInfo.ActivityConfigs)
        {
            if (item.Key == activityID)
            {
                for (int i = 0; i < item.Value.StageConfigs.Count + 1; i++)
                {
                    ActivityInfo info = new ActivityInfo(item.Key, i);
                    if (i == 0)
                    {
                        activityMissionList.Add(item.Value.keyIDOrig, info);
                    }
                    else
                    {
                        activityMissionList.Add(item.Value.StageConfigs[i].keyIDFollow, info);
                    }
                }
                activityID++;
            }
        }

        SetActiveAmountInfos();

        SetSkateInfos();

        // Task IDs are numbered from the table's size, not from its keys. With 4 config entries
        // the records get ids 1, 2, 3 and 4, all with amount 0.
        for (int i = 0; i < GameDataMng.GameInfo.taskConfig.Count; i++)
        {
            taskInfos.Add(new TaskInfo(i + 1, 0));
        }

        foreach (var item in GameDataMng.GameInfo.CostumeConfigs)
        {
            costumeList.Add(item.Value.id, item.Value.islocked);
        }

        // One costume slot per role: 3 roles give 1000, 2000 and 3000, and currentSelectCostume
        // starts on the first.
        for (int i = 0; i < GameDataMng.GameInfo.shootData.Count; i++)
        {
            costumeSelectList.Add((i + 1) * 1000);
        }
        currentSelectCostume = 1000;
        // Diamond is 0 here because of its initial mask, so this yields 70. The full total is what
        // gets passed to TalkingDataHelper.OnReward.
        Diamond += 70;
        TalkingDataHelper.OnReward(Diamond, "初始奖励");
        loginInfos.Clear();
        // Adds seven entries, for days 1 through 7, each keyed by its day number.
        for (int i = 1; i < 8; i++)
        {
            loginInfos.Add(i, new LoginInfo()
            {
                Day = i
            });
        }
        // energyFinite goes from 0 to 5.
        this.energyFinite += 5;
        // The save is called last so that it sees the fully seeded object.
        UserInfoUtil.Save(null);
    }

    /// <summary>
    /// Leaderboard value 1 maps to rankInfos[0]. After ClearAllData the list is empty, and any call
    /// throws ArgumentOutOfRangeException. DispName is filled from Account, not NickName.
    /// </summary>
    public Sirius.Protocol.SRankItem GetRank(Leaderboard t)
    {
        int index = (int)t - 1;
        return new SRankItem()
        {
            Uid = this.SUserId,
            IconName = this.IconName,
            DispName = this.Account,
            Rank = this.rankInfos[index].Rank,
            Score = rankInfos[index].ScoreHistory,
        };
    }

    /// <summary>
    /// Sets scalars back to fixed values; Gold becomes 0, not the initial 1500. It empties every
    /// collection without reseeding it. SUserId, Account, IconName, NickName, Level, Exp,
    /// SignInDays, BoughtAwesome, actionTypeNum, actionEndTime and currentSkate are left unchanged.
    /// </summary>
    public void ClearAllData()
    {
        Gold = 0;
        // These go through the property setters, so each backing field ends up equal to its XOR
        // constant.
        Diamond = 0;
        CrystalBall = 0;
        CommonFragment = 0;
        LastEnergyTime = 0;
        AddtionalEnergy = 0;
        LastLoginTime = 0;
        MainWeapon = 0;
        SubWeapon = 0;
        RoleSelected = 0;
        missionFinishNumber = 0;
        Mileages = 0;
        StageIdSelected = 1;
        StageMode = StageModeType.Infinite;
        randomSkillID = SkillDB.SkillEnum.Skill_Invalid;
        hasDecorationComposed = false;
        currentSelectCostume = 1000;
        normalTreasureTimes = 0;
        treasureInGame = 0;
        firstPayFlag = 0;
        finishGuide = false;
        isChangeScore = false;
        isRankCommit = true;
        registerTime = 0;
        activityRecordInfo = new ActivityRecord();
        energyFinite = 0;
        stageMapFinite = 1;
        mainMissionStep = 0;
        isRewardActive = false;
        finishComic = false;
        SingleStageMileage = 0;

        rankInfos.Clear();
        userWeapons.Clear();
        userItems.Clear();
        userRoles.Clear();
        userMissions.Clear();
        missionList.Clear();
        checkMissionList.Clear();
        loginInfos.Clear();
        guideInfo.Clear();
        MileageList.Clear();
        StageMission.Clear();
        EquipTrough.Clear();
        decorationInfos.Clear();
        Fragment.Clear();
        costumeList.Clear();
        propList.Clear();
        costumeSelectList.Clear();
        happyMissionList.Clear();
        activityMissionList.Clear();
        starRewardInfo.Clear();
        stageCompleteInfo.Clear();

        activeAmountInfos.Clear();
        taskInfos.Clear();
        SkateInfos.Clear();
    }

    /// <summary>
    /// A duplicate ID is ignored and the existing record is kept.
    /// </summary>
    private void AddWeapon(WeaponInfo weaponInfo)
    {
        if (userWeapons.ContainsKey(weaponInfo.ID))
            return;
        userWeapons.Add(weaponInfo.ID, weaponInfo);
    }

    /// <summary>
    /// Rebuilds this instance's roles the same way the constructor does, so every role drops back
    /// to level 0 or 1. RoleSelected changes only if at least one role is unlocked.
    /// costumeSelectList is rebuilt to one slot per role.
    /// </summary>
    public void SetRole()
    {
        userRoles.Clear();
        foreach (var item in GameDataMng.GameInfo.shootData)
        {
            PlayerData data = item.Value;
            RoleInfo info = new RoleInfo()
            {
                ID = data.id,
                Level = 0,
                IsLock = data.locked ? 1 : 0
            };
            info.UpgradeItem = info.GetUpgradeConfig().BaseItem;
            info.UpgradePrice = info.GetUpgradeConfig().BasePrice;
            info.UpgradeScoreAdd = info.GetUpgradeConfig().BaseScoreAdd;
            if (info.IsUnLock())
            {
                RoleSelected = data.id;
                info.Level++;
            }
            userRoles.Add(info.ID, info);
        }
        costumeSelectList.Clear();
        for (int i = 0; i < GameDataMng.GameInfo.shootData.Count; i++)
        {
            costumeSelectList.Add((i + 1) * 1000);
        }
    }

    public void SetActiveAmountInfos()
    {
        // The other Set* methods act on GameDataMng.UserInfo, not necessarily on this instance; this
        // one clears and fills this instance's list.
        activeAmountInfos.Clear();
        ActiveAmountInfo startGame = new ActiveAmountInfo(ActiveAmount.StartGame);
        ActiveAmountInfo itemBuy = new ActiveAmountInfo(ActiveAmount.BuyItem);
        ActiveAmountInfo reviveBuy = new ActiveAmountInfo(ActiveAmount.BuyItem);
        ActiveAmountInfo itemEquip = new ActiveAmountInfo(ActiveAmount.UpgradeWeapon);
        ActiveAmountInfo skillEquip = new ActiveAmountInfo(ActiveAmount.UpgradeRole);
        ActiveAmountInfo season_1 = new ActiveAmountInfo(ActiveAmount.UpgradeWeapon);
        ActiveAmountInfo season_2 = new ActiveAmountInfo(ActiveAmount.UpgradeRole);

        activeAmountInfos.Add(startGame);
        activeAmountInfos.Add(itemBuy);
        activeAmountInfos.Add(reviveBuy);
        activeAmountInfos.Add(itemEquip);
        activeAmountInfos.Add(skillEquip);
        activeAmountInfos.Add(season_1);
        activeAmountInfos.Add(season_2);
    }

    /// <summary>
    /// Writes to GameDataMng.UserInfo, so calling it on any other instance rebuilds the global
    /// profile's missions instead of this one's.
    /// </summary>
    public void SetUserMissions()
    {
        GameDataMng.UserInfo.userMissions.Clear();
        foreach (var missionconfig in Database.instance.missionConfigDB.MissionConfigData)
        {
            MissionConfig cfg = missionconfig.Value;
            if (cfg.type == 0)
            {
                GameDataMng.UserInfo.userMissions.Add(cfg.id, new MissionInfo()
                {
                    ID = cfg.id,
                });
            }
        }
    }

    /// <summary>
    /// Rebuilds both happyMissionList and starRewardInfo on GameDataMng.UserInfo, discarding any
    /// progress already in either.
    /// </summary>
    public void SetHappyMissionList()
    {
        GameDataMng.UserInfo.happyMissionList.Clear();
        foreach (var item in GameDataMng.GameInfo.happyTimeData)
        {
            GameDataMng.UserInfo.happyMissionList.Add(item.Key, new HappyTimeInfo()
            {
                ID = item.Key
            });
        }

        GameDataMng.UserInfo.starRewardInfo.Clear();
        foreach (var item in GameDataMng.GameInfo.starFiniteConfig)
        {
            GameDataMng.UserInfo.starRewardInfo.Add(item.Key, new StarRewardInfo()
            {
                rewardID = item.Key
            });
        }
    }

    /// <summary>
    /// Logs the table size and the rebuilt count, so any difference shows in the log.
    /// </summary>
    public void SetStageCompleteInfo()
    {
        GameDataMng.UserInfo.stageCompleteInfo.Clear();
        MyDebug.Log("stageCompleteReward : " + GameDataMng.GameInfo.stageCompleteReward.Count);
        foreach (var item in GameDataMng.GameInfo.stageCompleteReward)
        {
            GameDataMng.UserInfo.stageCompleteInfo.Add(item.Key, new StageCompleteInfo()
            {
                targetStage = item.Key
            });
        }
        MyDebug.Log("stageCompleteInfo : " + GameDataMng.UserInfo.stageCompleteInfo.Count);
    }

    /// <summary>
    /// Uses the same consecutive-key rule and the same Count + 1 entries per activity as the
    /// constructor, but on GameDataMng.UserInfo.
    /// </summary>
    public void SetActivityMissionList()
    {
        int activityID = 1;
        GameDataMng.UserInfo.activityMissionList.Clear();
        foreach (var item in GameDataMng.GameInfo.ActivityConfigs)
        {
            if (item.Key == activityID)
            {
                for (int i = 0; i < item.Value.StageConfigs.Count + 1; i++)
                {
                    ActivityInfo info = new ActivityInfo(item.Key, i);
                    if (i == 0)
                    {
                        GameDataMng.UserInfo.activityMissionList.Add(item.Value.keyIDOrig, info);
                    }
                    else
                    {
                        GameDataMng.UserInfo.activityMissionList.Add(item.Value.StageConfigs[i].keyIDFollow, info);
                    }
                }
                activityID++;
            }
        }
    }

    /// <summary>
    /// Numbers task IDs 1 to Count, the same way the constructor does.
    /// </summary>
    public void SetTaskInfos()
    {
        GameDataMng.UserInfo.taskInfos.Clear();
        for (int i = 0; i < GameDataMng.GameInfo.taskConfig.Count; i++)
        {
            GameDataMng.UserInfo.taskInfos.Add(new TaskInfo(i + 1, 0));
        }
    }

    /// <summary>
    /// Only adds costumes that are missing and does not clear first, so lock states already saved
    /// survive.
    /// </summary>
    public void SetCostumeList()
    {
        foreach (var item in GameDataMng.GameInfo.CostumeConfigs)
        {
            if (!GameDataMng.UserInfo.costumeList.ContainsKey(item.Value.id))
            {
                GameDataMng.UserInfo.costumeList.Add(item.Value.id, item.Value.islocked);
            }
        }
    }

    /// <summary>
    /// Unlike most Set* methods, this one acts on this instance rather than on
    /// GameDataMng.UserInfo.
    /// </summary>
    public void SetStageMission()
    {
        StageMission.Clear();
        foreach (var item in GameDataMng.GameInfo.StageFiniteConfigs)
        {
            if (item.Key == 1)
            {
                StageMission.Add(item.Key, new StageMissionInfo()
                {
                    stageId = item.Key,
                    locked = 1
                });
            }
            else
            {
                StageMission.Add(item.Key, new StageMissionInfo()
                {
                    stageId = item.Key
                });
            }
        }
    }

    /// <summary>
    /// Every skate starts at its configured maximum level except key 1, which is unlocked at level
    /// 1. Dictionary.Add throws ArgumentException for an ID already present, so SkateInfos must be
    /// empty first. Each skate ID also needs an upgrade config, or GetMaxLevel throws.
    /// </summary>
    public void SetSkateInfos()
    {
        foreach (var item in GameDataMng.GameInfo.skateData)
        {
            SkateInfo info = SkateInfo.CreateSkate(item.Key);
            info.level = info.GetMaxLevel();

            if (item.Key == 1)
            {
                info.isUnlock = true;
                info.level = 1;
            }
            SkateInfos.Add(item.Key, info);
        }
    }

    /// <summary>
    /// Only Account is cleared; every other field keeps its value.
    /// </summary>
    public void Reset()
    {
        Account = string.Empty;
    }
}

public class Guide
{
    [TDataMemberAttribute(1)]
    public int id = 0;
    [TDataMemberAttribute(2)]
    public int num = 0;
    [TDataMemberAttribute(3)]
    public int start = 0;
    [TDataMemberAttribute(4)]
    public int success = 0;

    public Guide() { }

    /// <summary>
    /// Adding to a null string treats it as empty. Example: id 3, num 1, start 0 and success 0 give
    /// "3,1,0,0,", with a trailing comma.
    /// </summary>
    public override string ToString()
    {
        String info = null;
        info += id + ",";
        info += num + ",";
        info += start + ",";
        info += success + ",";
        return info;
    }
}

public class ActivityRecord
{
    [TDataMemberAttribute(1)]
    public int useEnergy = 0;
    [TDataMemberAttribute(2)]
    public int totalityChargeDiamond = 0;
    [TDataMemberAttribute(3)]
    public int drawByDiamondTimes = 0;
    [TDataMemberAttribute(4)]
    public int signDays = 0;
    [TDataMemberAttribute(5)]
    public bool isFirstRecharge = false;
    [TDataMemberAttribute(6)]
    public int totalityLandDays = 0;
    [TDataMemberAttribute(7)]
    public int getPowerTimes = 2;
    [TDataMemberAttribute(8)]
    public bool isRewardToday = false;

    /// <summary>
    /// Adds one to both day counters and resets the per-day values, with getPowerTimes back to its
    /// initial 2. The recharge and draw totals are not touched.
    /// </summary>
    public void ResetRecord()
    {
        totalityLandDays += 1;
        signDays += 1;
        isRewardToday = false;
        useEnergy = 0;
        getPowerTimes = 2;
    }
}
