/*
 * Loads the game's configuration tables at startup. myInit sets cachePath and docPath, then
 * CopyGCS writes each table from the Resources folder gcs to cachePath as a .bytes file. Each init
 * method after that reads one of those copies back through GenericHelper.ReadGc and turns its rows
 * into data objects. Most tables land in collections on GameDataMng.GameInfo, which each init
 * clears and refills. The skill, barrier, drop and mission tables instead become SkillDB,
 * BarrierDB, DropDB and MissionConfigDB objects held on the shared instance. The init methods read
 * the copied files, not Resources, so CopyGCS must run before them.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

[AddComponentMenu("Databases/Database")]
public class Database
{
    /// <summary>
    /// Created on first access of instance and kept for the rest of the run. The getter does not
    /// call myInit, so a caller must invoke it before any table property or GameInfo collection is
    /// filled.
    /// </summary>
    static Database m_instance;
    public static Database instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new Database();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// The skillDB, barrierDB, dropDB and missionConfigDB properties are assigned only by their
    /// init methods. Each stays null until myInit runs, or while ReadGc returns null for its file.
    /// </summary>
    public SkillDB skillDB { get; set; }
    public BarrierDB barrierDB { get; set; }
    public DropDB dropDB { get; set; }

    public MissionConfigDB missionConfigDB { get; set; }

    /// <summary>
    /// Static, so CopyGC and the init methods see the same folder even when called on their own
    /// later. Every table path is built by appending a file name to it with plain string
    /// concatenation, so it must end in a separator.
    /// </summary>
    public static string cachePath { get; set; }
    public static string docPath { get; set; }
    public void myInit()
    {
        // Set before CopyGCS because both the copy step and every reader build their paths from
        // cachePath.
        cachePath = Application.temporaryCachePath;
        docPath = Application.persistentDataPath;
        // A separator is appended only when the path does not already end with two slashes. For
        // example "/data/cache" becomes "/data/cache//", and a path ending in a single "/" also
        // gets "//" added.
        if (!docPath.EndsWith("//")) {
            docPath += "//";
        }
        if (!cachePath.EndsWith("//")) {
            cachePath += "//";
        }
        Debug.Log("cachePath = " + cachePath);
        Debug.Log("docPath = " + docPath);

        // Copying comes first because every init method reads the copied files from cachePath. Any
        // exception thrown here or in a later init leaves myInit unfinished, so the tables after
        // it stay unloaded.
        CopyGCS();
        initSystem();
        initPlayer();
        initRoleUpdateConfig();
        initWeapon();
        initWeaponUpgradeConfig();
        initActivity();
        initSkill();
        initMapBlock();
        initBarrier();
        initDrop();
        initMissionConfig();
        // Reads StageInfinite.bytes into mapConfig. initStageInfiniteConfig reads the same file
        // again into StageInfiniteConfigs, so both collections come from one table.
        initMapStageInfinite();
        initMilestoneConfig();
        initItemConfig();
        initLoginRewordConfig();
        initChargeConfig();
        initDrawConfig();
        initStageMissionDesConfig();
        initStageInfiniteConfig();
        initCostumeConfig();
        initPlayerSkillConfig();
        initPropConfig();
        initTreasureConfig();
        initTreasureDrawConfig();
        initDecorationConfig();
        initDecorationUpgradeConfig();
        initRankConfig();
        initHappyTimeConfig();
        initTipsConfig();
        initStageFiniteConfig();
        initStageFiniteMissionConfig();
        initStarFiniteConfig();
        initStageCompleteConfig();
        initTaskConfig();
        initSkateConfig();
        initSkateUpgradeConfig();
        initBossConfig();
        initBossSkillConfig();
    }
    /// <summary>
    /// Copies every table from Resources into cachePath. The text of gcs/index is parsed as an
    /// integer first. If that asset is missing, Resources.Load returns null and the text access
    /// throws; non-numeric text makes int.Parse throw. Either way nothing is copied.
    /// </summary>
    void CopyGCS()
    {
        string file = cachePath + "index.bytes";
        TextAsset asset = Resources.Load<TextAsset>("gcs/index");
        int newTableRow = int.Parse(asset.text);
        int oldTableRow = 0;
        if (File.Exists(file))
        {
            string text = "0";
            File.ReadAllText(file);
            oldTableRow = int.Parse(text);
        }
        
        // With both values assigned here, the comparison below is always true. Every listed table,
        // index included, is rewritten on each call.
        newTableRow = 1;
        oldTableRow = 0;
        if (newTableRow > oldTableRow)
        {
            // Each name here must match a file name an init method reads from cachePath, e.g.
            // "Drop" is read back by initDrop as Drop.bytes.
            CopyGC("index");
            CopyGC("Activity");
            CopyGC("Barrier");
            CopyGC("Boss");
            CopyGC("BossSkill");
            CopyGC("ChargeConfig");
            CopyGC("Costume");
            CopyGC("Decoration");
            CopyGC("DecorationUpgrade");
            CopyGC("DrawConfig");
            CopyGC("Drop");
            CopyGC("Enemy");
            CopyGC("HappyTime");
            CopyGC("InfiniteStageDes");
            CopyGC("ItemConfig");
            CopyGC("LoginConfig");
            CopyGC("MapBlock");
            CopyGC("MapEvent");
            CopyGC("MilestoneConfig");
            CopyGC("MissionConfig");
            CopyGC("Player");
            CopyGC("PlayerSkill");
            CopyGC("Prop");
            CopyGC("Rank");
            CopyGC("RoleUpgrade");
            CopyGC("Skill");
            CopyGC("StageCompleteReward");
            CopyGC("StageFinite");
            CopyGC("StageInfinite");
            CopyGC("StageMission");
            CopyGC("StarFiniteReward");
            CopyGC("System");
            CopyGC("Task");
            CopyGC("Tips");
            CopyGC("Treasure");
            CopyGC("TreasureDrawConfig");
            CopyGC("Weapon");
            CopyGC("WeaponUpgrade");
            CopyGC("SkateConfig");
            CopyGC("SkateUpgradeConfig");
        }
    }

    /// <summary>
    /// Writes the Resources asset gcs/&lt;filename&gt; to cachePath + filename + ".bytes". For
    /// example "Boss" goes from gcs/Boss to cachePath + "Boss.bytes". It is public, so a single
    /// table can be refreshed before calling its init method again.
    /// </summary>
    public void CopyGC(string filename)
    {
        string file = cachePath + filename + ".bytes";
        string filepath = "gcs/" + filename;
        // The old copy is deleted before the asset is loaded. If the asset is missing,
        // Resources.Load returns null and the bytes access throws after the delete, leaving no
        // file for that table.
        if (File.Exists(file))
        {
            File.Delete(file);
        }
        byte[] bytes = Resources.Load<TextAsset>(filepath).bytes;
        File.WriteAllBytes(file, bytes);
    }
    
    /// <summary>
    /// Replaces systemData only when ReadGc returns rows. On a null result the earlier SystemData,
    /// if any, stays in place.
    /// </summary>
    void initSystem()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "System.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.systemData = new SystemData(configs);
        }
    }

    /// <summary>
    /// Clear runs only after a successful read, so a null result leaves earlier entries untouched.
    /// Each row becomes one PlayerData stored in shootData under its id.
    /// </summary>
    void initPlayer()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Player.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.shootData.Clear();
            foreach (DataConfig config in configs)
            {
                PlayerData data = new PlayerData(config);
                GameDataMng.GameInfo.shootData.Add(data.id, data);
            }
        }
    }
    /// <summary>
    /// weaponData receives one WeaponData per row with no key, so readers see the entries in the
    /// file's row order.
    /// </summary>
    void initWeapon()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Weapon.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.weaponData.Clear();
            foreach (DataConfig config in configs)
            {
                WeaponData data = new WeaponData(config);
                GameDataMng.GameInfo.weaponData.Add(data);
            }
        }
    }

    /// <summary>
    /// This table is read in groups. A row whose first column parses to zero or more starts a group
    /// that WeaponUpgradeConfig reads through the ref index. Rows with a negative first column are
    /// stepped over one at a time. The loop moves forward only through that ref index or the else
    /// branch, so it relies on the constructor moving i past the rows it consumed.
    /// </summary>
    public void initWeaponUpgradeConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "WeaponUpgrade.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.WeaponUpgradeConfigs.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                DataConfig header = configs[i];
                // int.Parse throws on an empty or non-numeric first column. Nothing here catches
                // it, so it ends the whole myInit sequence.
                int state = int.Parse(header.data[0]);
                if (state >= 0)
                {
                    var data = new WeaponUpgradeConfig(configs, ref i);
                    GameDataMng.GameInfo.WeaponUpgradeConfigs.Add(data.WeaponID, data);
                }
                else
                {
                    // Example: with first columns -1 then 4, the -1 row moves i from 0 to 1
                    // without building anything, and index 1 then starts a group stored under its
                    // WeaponID.
                    i++;
                }
            }
        }
    }
    /// <summary>
    /// Uses the same grouped layout as initWeaponUpgradeConfig. A non-negative first column starts
    /// an ActivityData group keyed by its id, and negative rows are skipped singly.
    /// </summary>
    public void initActivity()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Activity.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.ActivityConfigs.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                DataConfig header = configs[i];
                int state = int.Parse(header.data[0]);
                if (state >= 0)
                {
                    var data = new ActivityData(configs, ref i);
                    GameDataMng.GameInfo.ActivityConfigs.Add(data.id, data);
                }
                else
                {
                    i++;
                }
            }
        }
    }


    /// <summary>
    /// The whole Skill table goes into a new SkillDB. A null read leaves skillDB as it was.
    /// </summary>
    void initSkill()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Skill.bytes");
        if (configs != null)
        {
            skillDB = new SkillDB(configs);
        }
    }

    /// <summary>
    /// Unlike the grouped tables with a skip branch, every position here must begin a MapBlockData.
    /// Only the constructor moves i forward. Entries are stored under their name.
    /// </summary>
    void initMapBlock()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "MapBlock.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.mapBlockData.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                MapBlockData data = new MapBlockData(configs, ref i);
                GameDataMng.GameInfo.mapBlockData.Add(data.name, data);
            }
        }
    }

    /// <summary>
    /// Builds BarrierDB from the whole Barrier table. On a null read the previous object is kept.
    /// </summary>
    void initBarrier()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Barrier.bytes");
        if (configs != null)
        {
            barrierDB = new BarrierDB(configs);
        }
    }

    /// <summary>
    /// Builds DropDB from the whole Drop table. On a null read the previous object is kept.
    /// </summary>
    void initDrop()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Drop.bytes");
        if (configs != null)
        {
            dropDB = new DropDB(configs);
        }
    }


    /// <summary>
    /// Builds MissionConfigDB from the whole MissionConfig table. On a null read the previous
    /// object is kept.
    /// </summary>
    void initMissionConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "MissionConfig.bytes");
        if (configs != null)
        {
            missionConfigDB = new MissionConfigDB(configs);
        }
    }
    /// <summary>
    /// Each position must start a MapConfig group, stored under its mapId.
    /// </summary>
    public void initMapStageInfinite()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "StageInfinite.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.mapConfig.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                MapConfig data = new MapConfig(configs, ref i);
                GameDataMng.GameInfo.mapConfig.Add(data.mapId, data);
            }
        }
    }
    /// <summary>
    /// Each row becomes one MilestoneConfig keyed by its id.
    /// </summary>
    public void initMilestoneConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "MilestoneConfig.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.MilestoneConfigData.Clear();
            foreach (DataConfig config in configs)
            {
                MilestoneConfig data = new MilestoneConfig(config);
                GameDataMng.GameInfo.MilestoneConfigData.Add(data.id, data);
            }
        }
    }
    /// <summary>
    /// Reads LoginConfig.bytes, keying each LoginRewordConfig by the Day value of its row.
    /// </summary>
    public void initLoginRewordConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "LoginConfig.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.LoginRewardConfig.Clear();
            foreach (DataConfig config in configs)
            {
                LoginRewordConfig data = new LoginRewordConfig(config);
                GameDataMng.GameInfo.LoginRewardConfig.Add(data.Day, data);
            }
        }
    }

    /// <summary>
    /// Each row becomes one ItemConfig keyed by its ID.
    /// </summary>
    public void initItemConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "ItemConfig.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.ItemConfig.Clear();
            foreach (DataConfig config in configs)
            {
                ItemConfig data = new ItemConfig(config);
                GameDataMng.GameInfo.ItemConfig.Add(data.ID, data);
            }
        }
    }

    /// <summary>
    /// Each row becomes one ChargeConfig keyed by its ID.
    /// </summary>
    public void initChargeConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "ChargeConfig.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.ChargeConfig.Clear();
            foreach (DataConfig config in configs)
            {
                ChargeConfig data = new ChargeConfig(config);
                GameDataMng.GameInfo.ChargeConfig.Add(data.ID, data);
            }
        }
    }



    /// <summary>
    /// Reads RoleUpgrade.bytes with the grouped layout. A non-negative first column starts a
    /// RoleUpgradeConfig stored under its RoleID, and a negative one advances i by one.
    /// </summary>
    public void initRoleUpdateConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "RoleUpgrade.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.RoleUpgradeConfigs.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                DataConfig header = configs[i];
                int state = int.Parse(header.data[0]);
                if (state >= 0)
                {
                    var data = new RoleUpgradeConfig(configs, ref i);
                    GameDataMng.GameInfo.RoleUpgradeConfigs.Add(data.RoleID, data);
                }
                else
                {
                    i++;
                }
            }
        }
    }

    /// <summary>
    /// Each row becomes one DrawConfig keyed by its ID.
    /// </summary>
    public void initDrawConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "DrawConfig.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.DrawConfig.Clear();
            foreach (DataConfig config in configs)
            {
                DrawConfig data = new DrawConfig(config);
                GameDataMng.GameInfo.DrawConfig.Add(data.ID, data);
            }
        }
    }

    /// <summary>
    /// Reads InfiniteStageDes.bytes into StageInfiniteMissionConfigs, one StageMissionConfig per
    /// row keyed by stageID.
    /// </summary>
    void initStageMissionDesConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "InfiniteStageDes.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.StageInfiniteMissionConfigs.Clear();
            foreach (DataConfig config in configs)
            {
                StageMissionConfig data = new StageMissionConfig(config);
                GameDataMng.GameInfo.StageInfiniteMissionConfigs.Add(data.stageID, data);
            }
        }
    }

    /// <summary>
    /// The second reader of StageInfinite.bytes. Here every position must start a StageConfig
    /// group, stored under its stageId.
    /// </summary>
    void initStageInfiniteConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "StageInfinite.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.StageInfiniteConfigs.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                StageConfig data = new StageConfig(configs, ref i);
                GameDataMng.GameInfo.StageInfiniteConfigs.Add(data.stageId, data);
            }
        }
    }

    /// <summary>
    /// Each position must start a StageFiniteConfig group, stored under its stageId. There is no
    /// skip branch for negative rows.
    /// </summary>
    void initStageFiniteConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "StageFinite.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.StageFiniteConfigs.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                StageFiniteConfig data = new StageFiniteConfig(configs, ref i);
                GameDataMng.GameInfo.StageFiniteConfigs.Add(data.stageId, data);
            }
        }
    }

    /// <summary>
    /// Reads StageMission.bytes into StageFiniteMissionConfigs, one entry per row keyed by stageID.
    /// </summary>
    void initStageFiniteMissionConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "StageMission.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.StageFiniteMissionConfigs.Clear();
            foreach (DataConfig config in configs)
            {
                StageFiniteMissionConfig data = new StageFiniteMissionConfig(config);
                GameDataMng.GameInfo.StageFiniteMissionConfigs.Add(data.stageID, data);
            }
        }
    }

    /// <summary>
    /// Reads Costume.bytes into CostumeConfigs, one CostumeData per row keyed by id.
    /// </summary>
    void initCostumeConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Costume.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.CostumeConfigs.Clear();
            foreach (DataConfig config in configs)
            {
                CostumeData data = new CostumeData(config);
                GameDataMng.GameInfo.CostumeConfigs.Add(data.id, data);
            }
        }
    }

    /// <summary>
    /// Each row becomes one PlayerSkillData keyed by id.
    /// </summary>
    void initPlayerSkillConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "PlayerSkill.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.playerSkillConfigs.Clear();
            foreach (DataConfig config in configs)
            {
                PlayerSkillData data = new PlayerSkillData(config);
                GameDataMng.GameInfo.playerSkillConfigs.Add(data.id, data);
            }
        }
    }

    /// <summary>
    /// Each row becomes one PropData keyed by id.
    /// </summary>
    void initPropConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Prop.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.propConfig.Clear();
            foreach (DataConfig config in configs)
            {
                PropData data = new PropData(config);
                GameDataMng.GameInfo.propConfig.Add(data.id, data);
            }
        }
    }

    /// <summary>
    /// Each row becomes one TreasureData keyed by id.
    /// </summary>
    void initTreasureConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Treasure.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.treasureConfig.Clear();
            foreach (DataConfig config in configs)
            {
                TreasureData data = new TreasureData(config);
                GameDataMng.GameInfo.treasureConfig.Add(data.id, data);
            }
        }
    }

    /// <summary>
    /// Each position must start a TreasureDrawData group, stored under its id. Only the constructor
    /// advances i.
    /// </summary>
    void initTreasureDrawConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "TreasureDrawConfig.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.treasureDrawConfig.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                var data = new TreasureDrawData(configs, ref i);
                GameDataMng.GameInfo.treasureDrawConfig.Add(data.id, data);
            }
        }
    }

    /// <summary>
    /// rankConfig is filled without keys, so entries keep the row order of Rank.bytes.
    /// </summary>
    void initRankConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Rank.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.rankConfig.Clear();
            foreach (DataConfig item in configs)
            {
                var data = new RankData(item);
                GameDataMng.GameInfo.rankConfig.Add(data);
            }
        }
    }

    /// <summary>
    /// Each row becomes one DecorationData keyed by id.
    /// </summary>
    void initDecorationConfig()
    {

        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Decoration.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.decorationConfig.Clear();
            foreach (DataConfig config in configs)
            {
                DecorationData data = new DecorationData(config);
                GameDataMng.GameInfo.decorationConfig.Add(data.id, data);
            }
        }    
    }

    /// <summary>
    /// Uses the grouped layout. A non-negative first column starts a DecorationUpgradeData keyed by
    /// its id, and negative rows are skipped one at a time.
    /// </summary>
    void initDecorationUpgradeConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "DecorationUpgrade.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.decorationUpgradeConfigs.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                DataConfig header = configs[i];
                int state = int.Parse(header.data[0]);
                if (state >= 0)
                {
                    var data = new DecorationUpgradeData(configs, ref i);
                    GameDataMng.GameInfo.decorationUpgradeConfigs.Add(data.id, data);
                }
                else
                {
                    i++;
                }
            }
        }    
    }

    /// <summary>
    /// The grouped layout again, but each TaskData is stored under the header row's first-column
    /// value itself, not under a field of the built object. A header of 7 stores its group under 7.
    /// </summary>
    void initTaskConfig()
    {

        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Task.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.taskConfig.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                DataConfig header = configs[i];
                int state = int.Parse(header.data[0]);
                if (state >= 0)
                {
                    var data = new TaskData(configs, ref i);
                    GameDataMng.GameInfo.taskConfig.Add(state, data);
                }
                else
                {
                    i++;
                }
            }
        }
    }

    /// <summary>
    /// Like initTaskConfig, each SkateUpgradeConfig group is keyed by the parsed first column of
    /// its header row, not by a field of the built object.
    /// </summary>
    void initSkateUpgradeConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "SkateUpgradeConfig.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.skateUpgradeConfig.Clear();
            int i = 0;
            while (i < configs.Count)
            {
                DataConfig header = configs[i];
                int state = int.Parse(header.data[0]);
                if (state >= 0)
                {
                    var data = new SkateUpgradeConfig(configs, ref i);
                    GameDataMng.GameInfo.skateUpgradeConfig.Add(state, data);
                }
                else
                {
                    i++;
                }
            }
        }
    }


    /// <summary>
    /// Reads SkateConfig.bytes into skateData, one SkateConfig per row keyed by id.
    /// </summary>
    void initSkateConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "SkateConfig.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.skateData.Clear();
            foreach (DataConfig config in configs)
            {
                SkateConfig data = new SkateConfig(config);
                GameDataMng.GameInfo.skateData.Add(data.id, data);
            }
        }
    }


    /// <summary>
    /// Each row becomes one HappyTimeData keyed by ID.
    /// </summary>
    void initHappyTimeConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "HappyTime.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.happyTimeData.Clear();
            foreach (DataConfig config in configs)
            {
                HappyTimeData data = new HappyTimeData(config);
                GameDataMng.GameInfo.happyTimeData.Add(data.ID, data);
            }
        }
    }

    /// <summary>
    /// tips is filled without keys, keeping the row order of Tips.bytes.
    /// </summary>
    void initTipsConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Tips.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.tips.Clear();
            foreach (DataConfig config in configs)
            {
                TipsData data = new TipsData(config);
                GameDataMng.GameInfo.tips.Add(data);
            }
        }    
    }
    /// <summary>
    /// Reads StarFiniteReward.bytes, keying each StarFiniteConfig by its rewardID.
    /// </summary>
    void initStarFiniteConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "StarFiniteReward.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.starFiniteConfig.Clear();
            foreach (DataConfig config in configs)
            {
                StarFiniteConfig data = new StarFiniteConfig(config);
                GameDataMng.GameInfo.starFiniteConfig.Add(data.rewardID, data);
            }
        }    
    }

    /// <summary>
    /// Reads StageCompleteReward.bytes, keying each entry by targetStage, the stage it belongs to.
    /// </summary>
    void initStageCompleteConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "StageCompleteReward.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.stageCompleteReward.Clear();
            foreach (DataConfig config in configs)
            {
                StageCompleteReward data = new StageCompleteReward(config);
                GameDataMng.GameInfo.stageCompleteReward.Add(data.targetStage, data);
            }
        }
    }

    /// <summary>
    /// Each row becomes one BossData keyed by ID.
    /// </summary>
    void initBossConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "Boss.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.bossData.Clear();
            foreach (DataConfig config in configs)
            {
                BossData data = new BossData(config);
                GameDataMng.GameInfo.bossData.Add(data.ID, data);
            }
        }    

    }

    /// <summary>
    /// Each row becomes one BossSkillData keyed by ID. This is the last step of myInit.
    /// </summary>
    void initBossSkillConfig()
    {
        List<DataConfig> configs = GenericHelper.ReadGc(cachePath + "BossSkill.bytes");
        if (configs != null)
        {
            GameDataMng.GameInfo.bossSkillData.Clear();
            foreach (DataConfig config in configs)
            {
                BossSkillData data = new BossSkillData(config);
                GameDataMng.GameInfo.bossSkillData.Add(data.ID, data);
            }
        }    

    }

}
