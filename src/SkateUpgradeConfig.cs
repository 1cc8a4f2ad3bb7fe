using System.Collections.Generic;

/// <summary>
/// 滑板升级表格数据
/// </summary>
public class SkateUpgradeConfig
{
    /// <summary>
    /// 滑板ID
    /// </summary>
    public int id;

    /// <summary>
    /// 滑板名称
    /// </summary>
    public string name;

    /// <summary>
    /// 升级上限
    /// </summary>
    public int maxLevel;

    /// <summary>
    /// 升到此级需要的材料ID
    /// </summary>
    public int costID;
    
    /// <summary>
    /// 消耗材料数量
    /// </summary>

    public int costNum;

    /// <summary>
    /// 此级的等级
    /// </summary>
    public int level;

    /// <summary>
    /// 升到此级前置条件，key 前置滑板ID value 前置滑板等级
    /// </summary>
    public Dictionary<int, int> advancePreLevel = new Dictionary<int, int>();

    /// <summary>
    /// 升到此级的前置条件的格式串
    /// </summary>
    private string m_formula;

    /// <summary>
    /// 如果有特化升级时的设定
    /// </summary>
    public Dictionary<int, SkateStage> skateStage = new Dictionary<int, SkateStage>();

    /// <summary>
    /// 根据表格配置生成
    /// </summary>
    /// <param name="gcList">Gcs.</param>
    /// <param name="start">Start.</param>
    public SkateUpgradeConfig(List<DataConfig> gcList, ref int start)
    {
        // This consumes one header row (id > 0) and the stage rows that follow it (id <= 0). It
        // stops at the next header without consuming it.
        while (start < gcList.Count)
        {
            DataConfig _gc = gcList[start];
            int _iIndex = 0;
            //此句为滑板ID
            int _rowID = int.Parse(_gc.data[_iIndex++]);
            // A positive first cell starts a skate. Zero or a negative value marks a stage row.
            if (_rowID > 0)
            {
                // If a header or stages were already read, this header belongs to the next skate. start
                // is left on it for the caller.
                if(skateStage.Count > 0 || id > 0)
                {
                    return;
                }
                id = _rowID;
                name = _gc.data[_iIndex++];
                maxLevel = int.Parse(_gc.data[_iIndex++]);
                level = int.Parse(_gc.data[_iIndex++]);
                costID = int.Parse(_gc.data[_iIndex++]);
                costNum = int.Parse(_gc.data[_iIndex++]);
                // Assigning formula parses it immediately into advancePreLevel. An empty cell
                // makes int.Parse throw.
                formula = _gc.data[_iIndex++];
            }
            else
            {
                // In a stage row, level comes from column 1. The marker in column 0 is not
                // stored.
                SkateStage _stage = new SkateStage
                {
                    level = int.Parse(_gc.data[_iIndex++]),
                    costID = int.Parse(_gc.data[_iIndex++]),
                    costNum = int.Parse(_gc.data[_iIndex++]),
                    formula = _gc.data[_iIndex++]
                };
                // If two stage rows share a level, Dictionary.Add throws ArgumentException.
                skateStage.Add(_stage.level, _stage);
            }
            ++start;
        }
    }


    /// <summary>
    /// 升到此级的前置条件的格式串
    /// </summary>
    public string formula
    {
        get { return m_formula; }
        // Every assignment re-parses the string and adds to advancePreLevel. It never clears the
        // dictionary, so setting formula twice with the same skate ID throws.
        set
        {
            m_formula = value;
            AnalyseFormula();
        }
    }

    /// <summary>
    /// 格式串解析
    /// </summary>
    private void AnalyseFormula()
    {
        //以'|'分组
        string[] groups = m_formula.Split('|');
        // The format is "skateID:level|skateID". For example, "3:2|5" gives {3:2, 5:1}.
        for (int index = 0; index < groups.Length; ++index)
        {
            string group = groups [index];
            //解析滑板ID和等级
            string[] para = group.Split(':');
            //如果没有等级说明只需要一级
            if (para.Length == 1)
            {
                advancePreLevel.Add(int.Parse(para [0]), 1);
                continue;
            }
            int skateID = int.Parse(para [0]);
            int level = int.Parse(para [1]);
            advancePreLevel.Add(skateID, level);
        }
    }
    /// <summary>
    /// 获取某级的花费材料id
    /// </summary>
    /// <returns>The level.</returns>
    /// <param name="level">Level.</param>
    public int GetCostID(int level)
    {
        // Level 1 uses the header row's costs. Higher levels look up skateStage and throw
        // KeyNotFoundException if that level has no stage row. Zero or negative returns -1.
        if(level <= 0)
        {
            return -1;
        }
        if (level == 1)
        {
            return costID;
        }
        return skateStage[level].costID;
    }

    /// <summary>
    /// 获取某级的花费材料数量
    /// </summary>
    /// <returns>The level.</returns>
    /// <param name="level">Level.</param>
    public int GetCostNum(int level)
    {
        // This follows the same level rules as GetCostID: -1 for level <= 0, the header for level
        // 1, and skateStage otherwise.
        if(level <= 0)
        {
            return -1;
        }
        if (level == 1)
        {
            return costNum;
        }
        return skateStage[level].costNum;
    }

    /// <summary>
    /// This returns null for level &lt;= 0. It hands back the live dictionary, not a copy, so
    /// callers that modify it change the config.
    /// </summary>
    public Dictionary<int, int> GetAdvancePreLevel(int level)
    {
        if(level <= 0)
        {
            return null;
        }
        if (level == 1)
        {
            return advancePreLevel;
        }
        return skateStage[level].advancePreLevel;
    }
}

/// <summary>
/// 滑板升级表格数据，与此表格的不同在于，此表格记录部分不同的信息
/// </summary>
public class SkateStage
{
    /// <summary>
    /// 升到此级需要的材料ID
    /// </summary>
    public int costID;

    /// <summary>
    /// 消耗材料数量
    /// </summary>
    public int costNum;

    /// <summary>
    /// 此级的等级
    /// </summary>
    public int level;

    /// <summary>
    /// 升到此级前置条件，key 前置滑板ID value 前置滑板等级
    /// </summary>
    public Dictionary<int, int> advancePreLevel = new Dictionary<int, int>();

    /// <summary>
    /// 升到此级的前置条件的格式串
    /// </summary>
    private string m_formula;


    /// <summary>
    /// 升到此级的前置条件的格式串
    /// </summary>
    public string formula
    {
        get { return m_formula; }
        set
        {
            // This parses as soon as the value is assigned. Repeated assignment keeps adding
            // entries, and duplicate IDs throw.
            m_formula = value;
            AnalyseFormula();
        }
    }

    /// <summary>
    /// 格式串解析
    /// </summary>
    private void AnalyseFormula()
    {
        //以'|'分组
        string[] groups = m_formula.Split('|');
        // The format is "skateID:level|...". A bare ID means level 1, so "4|7:3" gives {4:1, 7:3}.
        for (int index = 0; index < groups.Length; ++index)
        {
            string group = groups [index];
            //解析滑板ID和等级
            string[] para = group.Split(':');
            //如果没有等级说明只需要一级
            if (para.Length == 1)
            {
                advancePreLevel.Add(int.Parse(para [0]), 1);
                continue;
            }
            int skateID = int.Parse(para [0]);
            int level = int.Parse(para [1]);
            advancePreLevel.Add(skateID, level);
        }
    }
}
