/*
 * Keeps game-wide session state in static fields and offers static lookups over loaded config
 * tables and the player's save data. Many helpers read GameDataMng.GameInfo for config or
 * GameDataMng.UserInfo for player state, so both must be loaded before these helpers are called.
 * Changing currentEncounterBoss pushes the change to the main panel, while Clear resets selection,
 * boss and mission state without that push. GuideGroupDisabled turns off local guide groups based
 * on server guide results.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRuntimeData
{
    public static bool autologin = true;
    public static int currentselectEquipment = 0;

    /// <summary>
    /// Backing field for currentEncounterBoss; Clear writes it directly, so that reset does not
    /// notify the panel.
    /// </summary>
    private static bool m_currentEncounterBoss = false;
    public static bool currentEncounterBoss
    {
        get
        {
            return m_currentEncounterBoss;
        }
        // Only a real change notifies GSPanelMain: true to false calls IntoBoss(0, false), false
        // to true calls IntoBoss(1, true), and writing the same value again calls nothing. The
        // call runs before the field is updated, so anything inside IntoBoss that reads
        // currentEncounterBoss still sees the old value.
        set
        {
            if (m_currentEncounterBoss == true && value == false)
            {
                GSPanelMain.instance.IntoBoss(0, false);
            }
            if (m_currentEncounterBoss == false && value == true)
            {
                GSPanelMain.instance.IntoBoss(1, true);
            }

            m_currentEncounterBoss = value;
        }
    }

    public static bool currentHaveMessage = false;
    public static int chooseModel = 0;
    public static int dailyMissionNumber = 4;
    public static int selectFromMissionId = 0;
    public static bool isEnterFromMission = false;

    public static bool isGetEgg = false;
    public static bool energyChange = false;
    public static bool goldChange = false;
    public static bool diamondChange = false;
    public static int currentRandomStage = 1001;
    public static bool freeRevive = false;
    public static int chargeChooseId = 0;
    public static bool isChangeHistoryRank = false;
    public static int freeTreasureInGame = 0;
    public static int holyShieldTimes = 0;
    public static float loopAnimationTime = 7.533f; // when change the loop animation time we need to change this value
    public static List<int> decorationID = new List<int>();
    public static bool isGuide = false;
    public static int sginRewards = 0;
    public static int chooseEquipTrough = 0;
    public static bool isSetRepairButton = false;
    public static List<ActivityInfo> signInfos = new List<ActivityInfo>();
    public static string orderId = null;
    public static int costumeIconID = 1000;
    public static List<string> uiSpriteNameList = new List<string>();
    public static List<string> uiNameList = new List<string>();
    public static List<int> uiPropAmountList = new List<int>();
    public static int currentCostume = 1000;
    public static EnterType enterType = EnterType.enterButton;
    public static DecorationState decorationState = DecorationState.fragement;
    public static int stageIDFinite = 1;
    public static Dictionary<int, string> activeIcons = new Dictionary<int, string>();
    public static bool isGuidingFromPause = false;
    public static bool isParkourModeDouble = false;
    public static float parkourMagnetOverTime = 0.0f;
    public static bool isParkourDeathCharge = false;
    public static int parkourChargeTime = 0;
    public static bool isParkourCharge = false;
    public static int currentSelectPeople = 0;
    public static int Session = 0;
    public static int currentMapId = 0;
    public static bool showEnergyFinite = false;
    // Mission
    private static List<MissionConfig> missionCommon = new List<MissionConfig>();
    public static string chargeOrderID;
    public static StarRewardInfo starReward;
    public static StageCompleteInfo stageCompleteInfo;
    public static HappyTimeInfo happyTimeInfo;

    /// <summary>
    /// Returns 90 percent of hp, for example 200 becomes 180.
    /// </summary>
    public static float CalculateHpMinus(float hp)
    {
        return hp * 0.9f;
    }

    public static PlayerData GetPlayerInfo(int playerId)
    {
        return UserInfoUtil.GetRoleInfo(playerId);
    }

    public static int GetPlayerSkill(SkillDB.SkillEnum skillId)
    {
        return UserInfoUtil.GetItemNum(skillId);
    }

    /// <summary>
    /// Clears and refills the shared missionCommon list with every mission config of the given
    /// type, in the enumeration order of MissionConfigData. The same list is returned each time, so
    /// a result kept from an earlier call is emptied and refilled by the next call; copy it if both
    /// results are needed. An unknown type yields an empty list.
    /// </summary>
    public static List<MissionConfig> GetMission(int missionType)
    {
        missionCommon.Clear();
        foreach (var one in Database.instance.missionConfigDB.MissionConfigData)
        {
            if (one.Value.type == missionType)
            {
                missionCommon.Add(one.Value);
            }
        }

        return missionCommon;
    }

    /// <summary>
    /// Adds number to every user mission whose condition string equals condition. Several matches
    /// are all advanced, and no match changes nothing.
    /// </summary>
    public static void SetDailyMission(string condition, int number)
    {
        foreach (var one in GameDataMng.UserInfo.userMissions)
        {
            MissionInfo mission = one.Value;
            if (one.Value.GetCondition() == condition)
            {
                mission.AddCount(number);
            }
        }
    }

    public static List<WeaponData> GetPlayerWeapons()
    {
        return new List<WeaponData>();
    }

    public static List<WeaponData> GetPlayerMainWeapons()
    {
        List<WeaponData> mainWeapons = new List<WeaponData>();
        return mainWeapons;
    }

    public static List<WeaponData> GetPlayerSubWeapons()
    {
        List<WeaponData> offhandWeapons = new List<WeaponData>();
        return offhandWeapons;
    }

    /// <summary>
    /// List.Find returns the first weapon with this id, or null when none matches.
    /// </summary>
    public static WeaponData GetWeapon(int weaponId)
    {
        return GameDataMng.GameInfo.weaponData.Find(weapon => weapon.id == weaponId);
    }

    /// <summary>
    /// Linear scan with the same result as GetWeapon: the first weapon with the id, or null.
    /// </summary>
    public static WeaponData GetWeaponData(int weaponId)
    {
        WeaponData wd = null;
        for (int i = 0; i < GameDataMng.GameInfo.weaponData.Count; ++i)
        {
            if (GameDataMng.GameInfo.weaponData[i].id == weaponId)
            {
                wd = GameDataMng.GameInfo.weaponData[i];
                break;
            }
        }
        return wd;

    }

    /// <summary>
    /// Ownership is keyed by weapon id in the user's save data; having an entry in the config table
    /// does not count.
    /// </summary>
    public static bool IsPlayerWeapon(int weaponId)
    {
        return GameDataMng.UserInfo.userWeapons.ContainsKey(weaponId);
    }

    public static WeaponData GetPlayerWeapon(int weaponId)
    {
        return GetPlayerWeapons().Find(weapon => weapon.id == weaponId);
    }

    /// <summary>
    /// Resolves the saved main weapon id to its config entry, or returns null when that id is not
    /// in the table.
    /// </summary>
    public static WeaponData GetPlayerWeaponSelected()
    {
        return GameDataMng.GameInfo.weaponData.Find(weapon => weapon.id == GameDataMng.UserInfo.MainWeapon);
    }

    public static WeaponData GetPlayerSubWeaponSelected()
    {
        return GameDataMng.GameInfo.weaponData.Find(weapon => weapon.id == GameDataMng.UserInfo.SubWeapon);
    }

    public static List<WeaponData> GetAllWeapons()
    {
        return GameDataMng.GameInfo.weaponData;
    }

    /// <summary>
    /// Keeps config weapons that are neither components nor special weapons, in table order.
    /// GetWeaponsInShop below applies the same filter and also requires isSell.
    /// </summary>
    public static List<WeaponData> GetGeneralWeapons()
    {
        List<WeaponData> arrList = new List<WeaponData>();
        List<WeaponData> dataList = GameRuntimeData.GetAllWeapons();
        foreach (var one in dataList)
        {
            if (one.isComponent == false && one.specialWeapon == false)
            {
                arrList.Add(one);
            }
        }
        return arrList;
    }

    public static List<WeaponData> GetWeaponsInShop()
    {
        List<WeaponData> arrList = new List<WeaponData>();
        List<WeaponData> dataList = GameRuntimeData.GetAllWeapons();
        foreach (var one in dataList)
        {
            if (one.isComponent == false && one.specialWeapon == false && one.isSell == true)
            {
                arrList.Add(one);
            }
        }
        return arrList;
    }

    public static void SetPlayerWeaponMainSelected(int weaponId)
    {
        GameDataMng.UserInfo.MainWeapon = weaponId;
    }

    /// <summary>
    /// Only the sub-weapon setter calls UserInfoUtil.Save; the main-weapon setter above writes to
    /// UserInfo without saving.
    /// </summary>
    public static void SetPlayerWeaponSubSelected(int weaponId)
    {
        GameDataMng.UserInfo.SubWeapon = weaponId;
        UserInfoUtil.Save(null);
    }

    public static void AddPlayerWeapon(int weaponId)
    {
    }

    /// <summary>
    /// Collects the skill entries marked buyable, in the enumeration order of skillDB.skillData.
    /// </summary>
    public static List<SkillDB.SkillData> GetAllItems()
    {
        List<SkillDB.SkillData> skillList = new List<SkillDB.SkillData>();
        foreach (KeyValuePair<SkillDB.SkillEnum, SkillDB.SkillData> sd in Database.instance.skillDB.skillData)
        {
            if (sd.Value.buyable == true)
            {
                skillList.Add(sd.Value);
            }
        }
        return skillList;
    }

    /// <summary>
    /// Indexes mapConfig directly, so an unknown id is not turned into null, unlike the TryGetValue
    /// lookups below.
    /// </summary>
    public static MapConfig GetMapConfigById(int mapId)
    {
        return GameDataMng.GameInfo.mapConfig[mapId];
    }

    /// <summary>
    /// TryGetValue leaves weaponConfig null when the id has no upgrade config, so callers get null
    /// rather than an exception.
    /// </summary>
    public static WeaponUpgradeConfig GetWeaponConfigById(int weaponId)
    {
        WeaponUpgradeConfig weaponConfig = null;
        GameDataMng.GameInfo.WeaponUpgradeConfigs.TryGetValue(weaponId, out weaponConfig);

        return weaponConfig;
    }

    public static WeaponUpgradeStage GetWeaponLevelConfigById(int weaponId, int weaponLevel)
    {
        WeaponUpgradeStage starConfig = null;
        return starConfig;
    }

    public static RoleUpgradeConfig GetRoleUpgradeConfigById(int roleId)
    {
        RoleUpgradeConfig roleConfig = null;
        GameDataMng.GameInfo.RoleUpgradeConfigs.TryGetValue(roleId, out roleConfig);

        return roleConfig;
    }

    /// <summary>
    /// Resets session selection and boss state. Writing m_currentEncounterBoss bypasses the setter,
    /// so no IntoBoss call is made. currentSelectPeople becomes 2, not its initial 0. missionCommon
    /// is replaced, so a list returned by an earlier GetMission is no longer refilled.
    /// </summary>
    public static void Clear()
    {
        m_currentEncounterBoss = false;
        currentHaveMessage = false;
        currentselectEquipment = 0;
        currentSelectPeople = 2;
        currentMapId = 0;
        missionCommon = null;
        missionCommon = new List<MissionConfig>();
    }
    public static MilestoneConfig GetMilestoneConfig(int id)
    {
        return GameDataMng.GameInfo.MilestoneConfigData[id];
    }
    /// <summary>
    /// Both costume helpers look up the currently selected costume id in CostumeConfigs.
    /// </summary>
    public static int GetCostumeAdditionalEffectType()
    {
        int costumeId = GameDataMng.UserInfo.currentSelectCostume;
        return GameDataMng.GameInfo.CostumeConfigs[costumeId].additionalEffectType;
    }

    public static int GetCostumeAdditonalEffectStrength()
    {
        int costumeId = GameDataMng.UserInfo.currentSelectCostume;
        return GameDataMng.GameInfo.CostumeConfigs[costumeId].additionalEffectStrength;
    }

    /// <summary>
    /// Casts the selected costume id straight to CharacterCurrent. C# accepts any int in this cast,
    /// so an id with no named member still yields a value.
    /// </summary>
    public static CharacterCurrent GetEnumCurrentPeople()
    {
        return (CharacterCurrent)GameDataMng.UserInfo.currentSelectCostume;
    }

    /// <summary>
    /// Runs three independent checks. For each server guide id, a guide that exists and has success
    /// equal to 1 disables its matching guide group. A missing guide or any other success value
    /// leaves that group enabled.
    /// </summary>
    public static void GuideGroupDisabled()
    {
        // Step 1.
        Guide guide = GuideManager.Share.GetServerGuide(16);
        if (guide != null)
        {
            if (guide.success == 1)
            {
                GuideManager.Share.DisableGroupGuide(GuideManager.GuideType.FirstBattleMovingLeft);
            }
        }

        //Step 2.
        Guide guide2 = GuideManager.Share.GetServerGuide(22);
        if (guide2 != null)
        {
            if (guide2.success == 1)
            {
                GuideManager.Share.DisableGroupGuide(GuideManager.GuideType.MovingLeftInSkating);
            }
        }

        //Step 3.
        Guide guide3 = GuideManager.Share.GetServerGuide(20);
        if (guide3 != null)
        {
            if (guide3.success == 1)
            {
                GuideManager.Share.DisableGroupGuide(GuideManager.GuideType.ControllingJumpInBalcony);
            }
        }
    }
}
