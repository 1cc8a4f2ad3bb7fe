using System.Collections.Generic;

/// <summary>
/// 任务类
/// </summary>
public class TaskData
{
    /// <summary>
    /// 任务ID
    /// </summary>
    public int id;

    /// <summary>
    /// 任务类型
    /// </summary>
    public int type;
    
    public int key;

    /// <summary>
    /// 任务名
    /// </summary>
    public string name;

    /// <summary>
    /// 判断条件
    /// </summary>
    public string coditionName;

    /// <summary>
    /// 需求值
    /// </summary>
    public int valueNeed;

    /// <summary>
    /// 购买图标编号icons
    /// formulaIcon 注意格式
    /// </summary>
    private string m_formulaIcon;

    /// <summary>
    /// 奖励物品ID rewards
    /// formulaReward 注意格式
    /// </summary>
    private string m_formulaReward;

    /// <summary>
    /// The icons.
    /// </summary>
    public Dictionary<int, string> icons = new Dictionary<int, string>();
    
    /// <summary>
    /// The rewards.
    /// </summary>
    public Dictionary<int, int> rewards = new Dictionary<int, int>();
    
    /// <summary>
    /// 奖励道具
    /// </summary>
    public Dictionary<int, TaskStage> StageConfigs = new Dictionary<int, TaskStage>();

    /// <summary>
    /// Initializes a new instance of the <see cref="TaskData"/> class.
    /// </summary>
    /// <param name="gcList">Gc list.</param>
    /// <param name="start">Start.</param>
    public TaskData(List<DataConfig> gcList, ref int start)
    {
        // This consumes one header row (id >= 0) and the stage rows that follow it (id < 0). It
        // stops at the next header, leaving start there.
        bool _headerRead = false;
        while (start < gcList.Count)
        {
            DataConfig _gc = gcList[start];
            int _iIndex = 0;
            int _rowId = int.Parse(_gc.data[_iIndex++]);
            // A negative row id marks a stage row, and id keeps the header's value.
            if (_rowId >= 0)
            {
                // A header after the first header or collected stages belongs to the next task.
                // The method returns without advancing start.
                if (StageConfigs.Count > 0 || _headerRead)
                {
                    return;
                }
                _headerRead = true;
                id = _rowId;
                key = int.Parse(_gc.data[_iIndex++]);
                type = int.Parse(_gc.data[_iIndex++]);
                name = _gc.data[_iIndex++];
                coditionName = _gc.data[_iIndex++];
                valueNeed = int.Parse(_gc.data[_iIndex++]);
                // Assigning formulaIcon and formulaReward parses them immediately into icons and
                // rewards.
                formulaIcon = _gc.data[_iIndex++];
                formulaReward = _gc.data[_iIndex++];
            }
            else
            {
                // In stage rows, the stage key is column 1, and the columns shift by one relative
                // to the header because column 0 is only a marker.
                TaskStage _stage = new TaskStage
                {
                    key = int.Parse(_gc.data[_iIndex++]),
                    type = int.Parse(_gc.data[_iIndex++]),
                    name = _gc.data[_iIndex++],
                    coditionName = _gc.data[_iIndex++],
                    valueNeed = int.Parse(_gc.data[_iIndex++]),
                    formulaIcon = _gc.data[_iIndex++],
                    formulaReward = _gc.data[_iIndex++]
                };
                // If two stage rows share a key, Add throws ArgumentException.
                StageConfigs.Add(_stage.key, _stage);
            }
            ++start;
        }
    }

    /// <summary>
    /// 购买图标编号
    /// icons 生成formulaIcon 注意格式
    /// </summary>
    /// <value>The icon formula.</value>
    public string formulaIcon
    {
        get { return m_formulaIcon; }
        // Each assignment appends to icons without clearing it, so reassigning with the same IDs
        // throws.
        set
        {
            m_formulaIcon = value;
            AnalyseFormulaIcon();
        }
    }

    /// <summary>
    /// 奖励物品ID
    /// reward 生成formulaReward 注意格式
    /// </summary>
    /// <value>The reward formula.</value>
    public string formulaReward
    {
        get { return m_formulaReward; }
        // Each assignment appends to rewards without clearing it, so reassigning with the same IDs
        // throws.
        set
        {
            m_formulaReward = value;
            AnalyseFormularReward();
        }
    }

    /// <summary>
    /// 格式串解析
    /// </summary>
    private void AnalyseFormulaIcon()
    {
        //以'|'分组
        string[] groups = formulaIcon.Split(new char[] { '|' });
        // The format is "id:iconName|id". A bare ID stores a null icon name, so "7:star|9" gives
        // {7:"star", 9:null}.
        foreach (string group in groups)
        {
            //解析 ID和等级
            string[] para = group.Split(new char[] { ':' });
            //如果没有等级
            if (para.Length == 1)
            {
                int itemId = int.Parse(para[0]); 
                icons.Add(itemId, null);
            }
            else
            {
                int iId = int.Parse(para[0]);
                string iIconName = para[1];
                icons.Add(iId, iIconName);
            }
        }
    }

    /// <summary>
    /// 格式串解析
    /// </summary>
    private void AnalyseFormularReward()
    {
        //以'|'分组
        string[] groups = formulaReward.Split(new char[] { '|' });
        // The format is "itemId:count|itemId". A bare ID means a count of 1, so "1001:3|1002"
        // gives {1001:3, 1002:1}. An empty string makes int.Parse throw.
        foreach (string group in groups) 
        {
            //解析滑板ID和数量
            string[] para = group.Split(new char[] { ':' });
            //如果没有数量
            if (para.Length == 1)
            {
                int itemId = int.Parse(para[0]);
                rewards.Add(itemId, 1);
            }
            else
            {
                int itemId = int.Parse(para[0]);
                int num = int.Parse(para[1]);
                rewards.Add(itemId, num);
            }
        }
    }
}
