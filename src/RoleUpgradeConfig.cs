using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 玩家所需的信息
/// </summary>
public class RoleUpgradeConfig
{
    /// <summary>
    /// 角色ID
    /// </summary>
    public int RoleID;

    /// <summary>
    /// 达到最高级时允许升到的等级
    /// </summary>
    public int MaxLevel;
    
    /// <summary>
    /// 基础围墙血量
    /// </summary>
    public int BaseHP;

    /// <summary>
    /// 后续围墙血量
    /// </summary>
    public int GrowthHP;
    
    /// <summary>
    /// 基础护甲数量
    /// </summary>
    public int BaseArmor;

    /// <summary>
    /// 后续护甲数量
    /// </summary>
    public int GrowthArmor;

    /// <summary>
    /// 基础分数倍率
    /// </summary>
    public float BaseScoreAdd;

    /// <summary>
    /// 后续分数倍率
    /// </summary>
    public float GrowthScoreAdd;

    /// <summary>
    /// 基础经验倍率
    /// </summary>
    public float BaseExpAdd;

    /// <summary>
    /// 后续经验倍率
    /// </summary>
    public float GrowthExpAdd;

    /// <summary>
    /// 基础星星倍率
    /// </summary>
    public float BaseSkillAdd;
    
    /// <summary>
    /// 后续星星倍率
    /// </summary>
    public float GrowthSkillAdd;

    /// <summary>
    /// 基础金币倍率
    /// </summary>
    public float BaseGoldAdd;

    /// <summary>
    /// 后续金币倍率
    /// </summary>
    public float GrowthGoldAdd;

    /// <summary>
    /// 基础升级道具ID
    /// </summary>
    public int BaseItem;

    /// <summary>
    /// 基础花费钻石
    /// </summary>
    public int BasePrice;

    /// <summary>
    /// 升满级需要的道具
    /// </summary>
    public int CostMax;

    /// <summary>
    /// 奖励道具
    /// </summary>
    public Dictionary<int, RoleUpgradeStage> StageConfigs = new Dictionary<int, RoleUpgradeStage>();

    /// <summary>
    /// The empty constructor leaves every field at its default and StageConfigs empty.
    /// </summary>
    public RoleUpgradeConfig()
    {
    }

    /// <summary>
    /// 根据表格配置进行初始化
    /// </summary>
    /// <param name="gcList">Gcs.</param>
    /// <param name="start">Start.</param>
    public RoleUpgradeConfig(List<DataConfig> gcList, ref int start)
    {
        // This consumes one header row (first cell >= 0) followed by its stage rows (first cell <
        // 0). It advances start past every row it uses.
        bool headerRead = false;
        while (start < gcList.Count)
        {
            DataConfig _gc = gcList[start];
            int _iIndex = 0;
            int _iLevel = int.Parse(_gc.data[_iIndex++]);
            // A non-negative first cell marks a header row, and that cell is the RoleID. A
            // negative first cell marks a stage row.
            if (_iLevel >= 0)
            {
                // When a header appears after the first header or after stages have been collected,
                // it belongs to the next role. The method returns without advancing, so start
                // points at that header.
                if (StageConfigs.Count > 0 || headerRead)
                {
                    return;
                }
                headerRead = true;
                RoleID = _iLevel;
                MaxLevel = int.Parse(_gc.data[_iIndex++]);
                BaseHP = int.Parse(_gc.data[_iIndex++]);
                GrowthHP = int.Parse(_gc.data[_iIndex++]);
                BaseArmor = int.Parse(_gc.data[_iIndex++]);
                GrowthArmor = int.Parse(_gc.data[_iIndex++]);
                BaseScoreAdd = float.Parse(_gc.data[_iIndex++], CultureInfo.InvariantCulture);
                GrowthScoreAdd = float.Parse(_gc.data[_iIndex++], CultureInfo.InvariantCulture);
                BaseExpAdd = float.Parse(_gc.data[_iIndex++], CultureInfo.InvariantCulture);
                GrowthExpAdd = float.Parse(_gc.data[_iIndex++], CultureInfo.InvariantCulture);
                BaseSkillAdd = float.Parse(_gc.data[_iIndex++], CultureInfo.InvariantCulture);
                GrowthSkillAdd = float.Parse(_gc.data[_iIndex++], CultureInfo.InvariantCulture);
                BaseGoldAdd = float.Parse(_gc.data[_iIndex++], CultureInfo.InvariantCulture);
                GrowthGoldAdd = float.Parse(_gc.data[_iIndex++], CultureInfo.InvariantCulture);
                BaseItem = int.Parse(_gc.data[_iIndex++]);
                BasePrice = int.Parse(_gc.data[_iIndex++]);
                CostMax = int.Parse(_gc.data[_iIndex++]);
            }
            else
            {
                // In a stage row the first cell is only a marker. Level is taken from column 1,
                // not column 0.
                RoleUpgradeStage _stage = new RoleUpgradeStage
                {
                    Level = int.Parse(_gc.data[_iIndex++]),
                    AddedID = int.Parse(_gc.data[_iIndex++]),
                    AddedNum = int.Parse(_gc.data[_iIndex++]),
                    FixedID = int.Parse(_gc.data[_iIndex++]),
                    FixedNum = int.Parse(_gc.data[_iIndex++]),
                    AddedScore = float.Parse(_gc.data[_iIndex++], CultureInfo.InvariantCulture)
                };
                // If two stage rows share a Level, Dictionary.Add throws ArgumentException.
                StageConfigs.Add(_stage.Level, _stage);
            }
            ++start;
        }
    }

    /// <summary>
    /// 找到对应等级的奖励
    /// </summary>
    public RoleUpgradeStage GetUpgradeStage(int level)
    {
        // This returns the last stage whose Level is <= level, so stage rows must be listed in
        // ascending Level. For example, with stages at 5, 10 and 20, level 12 gives stage 10. It
        // returns null when level is below the first stage.
        RoleUpgradeStage re = null;
        foreach (KeyValuePair<int, RoleUpgradeStage> _pair in StageConfigs)
        {
            if (level >= _pair.Value.Level)
            {
                re = _pair.Value;
                // This keeps scanning while stages still qualify and stops at the first Level
                // above the argument.
                continue;
            }
            break;
        }
        return re;
    }
}

/// <summary>
/// 玩家升级阶段表
/// </summary>
public class RoleUpgradeStage
{
    /// <summary>
    /// 此阶段对应的等级值
    /// </summary>
    public int Level;
    
    /// <summary>
    /// 少金币时可奖励的道具ID
    /// </summary>
    public int AddedID;
    
    /// <summary>
    /// 少金币时可奖励的道具数量
    /// </summary>
    public int AddedNum;
    
    /// <summary>
    /// 固定奖励道具ID
    /// </summary>
    public int FixedID;
    
    /// <summary>
    /// 固定奖励道具数量
    /// </summary>
    public int FixedNum;
    
    /// <summary>
    /// 此阶段配置的积分倍率
    /// </summary>
    public float AddedScore;

    public int GetID()
    {
        // The fixed reward takes priority whenever FixedNum > 0. Otherwise the Added pair is used.
        return IsFixed()?FixedID:AddedID;
    }

    public int GetNum()
    {
        return IsFixed() ? FixedNum : AddedNum;
    }

    /// <summary>
    /// The decision is based on the count alone, so a FixedID paired with FixedNum 0 is ignored.
    /// </summary>
    public bool IsFixed()
    {
        return FixedNum > 0;
    }

    public RoleUpgradeStage()
    {
    }
}
