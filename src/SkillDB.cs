using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 技能数据集
/// </summary>
public class SkillDB
{
    /// <summary>
    /// 技能基本信息集
    /// </summary>
    public Dictionary<SkillEnum, SkillData> skillData;

    /// <summary>
    /// 通过名称查找技能ID的辅助字典
    /// </summary>
    private Dictionary<string, SkillEnum> nameDic;

    /// <summary>
    /// SkillDB构造
    /// </summary>
    /// <param name="list_gc">表格数据</param>
    public SkillDB(List<DataConfig> list_gc)
    {
        // The capacity is only a size hint. One SkillData is built for each row.
        skillData = new Dictionary<SkillEnum, SkillData>(list_gc.Count);
        nameDic = new Dictionary<string, SkillEnum>(list_gc.Count);

        foreach (DataConfig _gc in list_gc)
        {
            SkillData _skillData = new SkillData(_gc); 
            // Skill IDs and names must both be unique across the table, or Add throws
            // ArgumentException. Because the ID is added before the name, a duplicate name throws
            // after skillData has already gained the entry.
            skillData.Add(_skillData.id, _skillData);
            nameDic.Add(_skillData.name, _skillData.id);
        }
    }

    /// <summary>
    /// 判断技能是否存在
    /// </summary>
    /// <returns>true是存在</returns>
    /// <param name="id">技能ID</param>
    public bool hasSkill(SkillEnum id)
    {
        return skillData.ContainsKey(id);
    }

    /// <summary>
    /// 判断技能是否存在 
    /// </summary>
    /// <returns>true是存在</returns>
    /// <param name="name">技能名称</param>
    public bool hasSkill(string name)
    {
        // The name lookup is case-sensitive, because the dictionary uses the default string
        // comparer.
        return nameDic.ContainsKey(name);
    }

    /// <summary>
    /// 根据技能名称查询技能ID，若技能名称没有对应，返回Skill_Invalid
    /// </summary>
    /// <returns>The skill I.</returns>
    /// <param name="name">技能名称</param>
    public SkillEnum getSkillID(string name)
    {
        // Unknown names map to Skill_Invalid, so callers can test against it instead of catching
        // an exception.
        SkillEnum _retSkilllD = SkillEnum.Skill_Invalid;
        if (nameDic.ContainsKey(name))
        {
            _retSkilllD = nameDic[name];
        }
        return _retSkilllD;
    }

    /// <summary>
    /// 根据ID获取相应的技能信息，如果ID无效返回空
    /// </summary>
    /// <returns>The skill.</returns>
    /// <param name="id">技能ID</param>
    public SkillData getSkillData(SkillEnum id)
    {
        // Only Skill_Invalid returns null. Any other ID missing from the table makes the indexer
        // throw KeyNotFoundException, so check hasSkill first.
        if (SkillEnum.Skill_Invalid != id)
        {
            return skillData[id];
        }
        return null;
    }

    public override string ToString()
    {
        string data = string.Empty;
        foreach (KeyValuePair<SkillEnum, SkillData> _pair in skillData)
        {
            data += _pair.Value + "\n";
        }
        return data;
    }

    /// <summary>
    /// The skill data.
    /// </summary>
    public class SkillData
    {
        /// <summary>
        /// 技能ID
        /// </summary>
        public SkillEnum id;

        /// <summary>
        /// 技能名称
        /// </summary>
        public string name;

        /// <summary>
        /// 技能持有上限
        /// </summary>
        public int hold;

        /// <summary>
        /// 技能单次消耗数量
        /// </summary>
        public int use;

        /// <summary>
        /// 技能购买次数上限
        /// </summary>
        public int buyingTimes;

        /// <summary>
        /// 技能购买单次数量
        /// </summary>
        public int buyingAmountOnce;

        /// <summary>
        /// 基础冷却时间
        /// </summary>
        public int ColdTime;

        /// <summary>
        /// 技能增益值
        /// </summary>
        public float buff;

        /// <summary>
        /// 冷却时间加成
        /// </summary>
        public float info;

        /// <summary>
        /// 技能持续时间
        /// </summary>
        public float duration;

        /// <summary>
        /// 技能商城是否可以购买
        /// </summary>
        public bool buyable;

        /// <summary>
        /// 技能是否折叠
        /// </summary>
        public bool collectable;

        /// <summary>
        /// 技能是否锁定
        /// </summary>
        public bool locked;

        /// <summary>
        /// 是否随机技能
        /// </summary>
        public bool isRandomSkill;

        /// <summary>
        /// 技能权重
        /// </summary>
        public int weight;

        /// <summary>
        /// 解锁技能-钻石
        /// </summary>
        public float unlockDiamond;
        
        /// <summary>
        /// 解锁技能-金币
        /// </summary>
        public float unlockCoin;

        /// <summary>
        /// 购买技能-钻石
        /// </summary>
        public float buyDiamond;

        /// <summary>
        /// 购买技能-金币
        /// </summary>
        public float buyCoin;

        /// <summary>
        /// 技能显示名
        /// </summary>
        public string showName;
        
        /// <summary>
        /// 技能简介
        /// </summary>
        public string showIntroduction;

        /// <summary>
        /// SkillData构造
        /// </summary>
        /// <param name="gc">表格数据</param>
        public SkillData(DataConfig gc)
        {
            int _iIndex = 0;
            // Column 0 is cast to SkillEnum without checking. An integer with no named member
            // still becomes an enum value.
            id = (SkillEnum)(int.Parse(gc.data[_iIndex++]));
            name = gc.data[_iIndex++];
            hold = int.Parse(gc.data[_iIndex++]);
            use = int.Parse(gc.data[_iIndex++]);
            buyingTimes = int.Parse(gc.data[_iIndex++]);
            buyingAmountOnce = int.Parse(gc.data[_iIndex++]);
            ColdTime = int.Parse(gc.data[_iIndex++]);
            buff = float.Parse(gc.data[_iIndex++], CultureInfo.InvariantCulture);
            info = float.Parse(gc.data[_iIndex++], CultureInfo.InvariantCulture);
            duration = float.Parse(gc.data[_iIndex++], CultureInfo.InvariantCulture);
            // bool.Parse accepts "True" or "False" in any letter case. Anything else, including 0
            // or 1, throws.
            buyable = bool.Parse(gc.data[_iIndex++]);
            collectable = bool.Parse(gc.data[_iIndex++]);
            locked = bool.Parse(gc.data[_iIndex++]);
            isRandomSkill = bool.Parse(gc.data[_iIndex++]);
            weight = int.Parse(gc.data[_iIndex++]);
            unlockDiamond = float.Parse(gc.data[_iIndex++], CultureInfo.InvariantCulture);
            unlockCoin = float.Parse(gc.data[_iIndex++], CultureInfo.InvariantCulture);
            buyDiamond = float.Parse(gc.data[_iIndex++], CultureInfo.InvariantCulture);
            buyCoin = float.Parse(gc.data[_iIndex++], CultureInfo.InvariantCulture);
            showName = gc.data[_iIndex++];
            showIntroduction = gc.data[_iIndex++];
        }

        /// <summary>
        /// This is a short debug form: id, name, buyable and collectable, ending with ";".
        /// </summary>
        public override string ToString()
        {
            string data = string.Empty;
            data += id + ", ";
            data += name + ", ";
            data += buyable + ", ";
            data += collectable + ";";
            return data;
        }
    }

    /// <summary>
    /// 技能ID
    /// </summary>
    public enum SkillEnum
    {
        /// <summary>
        /// 无效的技能ID，充当NULL
        /// </summary>
        Skill_Invalid = 0,
        
        /// <summary>
        /// 蓄力技能ID
        /// </summary>
        Skill_Charge = 1,

        /// <summary>
        /// 等离子护盾技能ID
        /// </summary>
        Skill_PlasmaShield = 2,

        /// <summary>
        /// 超级护盾技能ID
        /// </summary>
        Skill_SuperShield = 3,

        /// <summary>
        /// 磁铁技能ID
        /// </summary>
        Skill_Magnet = 4,

        /// <summary>
        /// 定点爆破技能ID
        /// </summary>
        Skill_PinpointBomb = 5,

        /// <summary>
        /// 长效蓄能技能id
        /// </summary>
        Skill_ChargeLong,

        /// <summary>
        /// 瞬时蓄能技能id
        /// </summary>
        Skill_ChargeShort,

        /// <summary>
        /// 冷却时间技能ID
        /// </summary>
        Skill_ColdTime,

        /// <summary>
        /// 隔离护盾技能ID
        /// </summary>
        Skill_ConsumeShield,

        /// <summary>
        /// 交换好友技能id
        /// </summary>
        Skill_ChangeFriend,

        /// <summary>
        /// 好友援助技能ID
        /// </summary>
        Skill_FriendHelp,

        /// <summary>
        /// 强力射击技能id
        /// </summary>
        Skill_DeadShoot,

        /// <summary>
        /// 手榴弹技能id
        /// </summary>
        Skill_HandGrenade,

        /// <summary>
        /// 额外心球技能id
        /// </summary>
        Skill_ExtraHeart,

        /// <summary>
        /// 随机技能id
        /// </summary>
        Skill_RandomSkill,

        /// <summary>
        /// 分数加成技能id
        /// </summary>
        Skill_ScoreAddition,

        /// <summary>
        /// 金币加成技能id
        /// </summary>
        Skill_CoinAddition,

        /// <summary>
        /// 能量免费技能ID
        /// </summary>
        Skill_EnergyFree,

        /// <summary>
        /// 冷却时间技能ID
        /// </summary>
        Skill_CoolingTime,

        /// <summary>
        /// 强力武器技能ID
        /// </summary>
        Skill_StrongWeapon,

        /// <summary>
        /// 宝物加成技能ID
        /// </summary>
        Skill_TreasureDrop,

        /// <summary>
        /// 守护技能ID
        /// </summary>
        skill_ChargeRelieve,

        /// <summary>
        /// 随机技能ID
        /// </summary>
        Skill_Random
    };
}
