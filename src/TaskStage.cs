using System.Collections.Generic;

/// <summary>
/// 任务条件切片
/// </summary>
public class TaskStage
{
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
    /// 购买图标编号
    /// icons 生成formulaIcon 注意格式
    /// </summary>
    /// <value>The icon formula.</value>
    public string formulaIcon
    {
        get { return m_formulaIcon; }
        // Parsing happens on assignment and keeps appending to icons. A duplicate ID throws.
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
        // Parsing happens on assignment and keeps appending to rewards. A duplicate ID throws.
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
        // The format is "id:iconName|id". A bare ID stores null as its icon name.
        foreach (string group in groups)
        {
            //解析 ID和等级
            string[] para = group.Split(new char[] { ':' });
            //如果没有等级
            if (para.Length == 1)
            {
                int itemId = int.Parse(para[0]);
                icons.Add(itemId, null);
                continue;
            }
            int iId = int.Parse(para[0]);
            string iIconName = para[1];
            icons.Add(iId, iIconName);
        }
    }

    /// <summary>
    /// 格式串解析
    /// </summary>
    private void AnalyseFormularReward()
    {
        //以'|'分组
        string[] groups = formulaReward.Split(new char[] { '|' });
        // The format is "itemId:count|itemId". A bare ID means a count of 1. For example, "5:2|6"
        // gives {5:2, 6:1}.
        foreach (string group in groups) 
        {
            //解析滑板ID和数量
            string[] para = group.Split(new char[] { ':' });
            //如果没有数量
            if (para.Length == 1)
            {
                int itemId = int.Parse(para[0]);
                rewards.Add(itemId, 1);
                continue;
            }
            int iItemId = int.Parse(para[0]);
            int num = int.Parse(para[1]);
            rewards.Add(iItemId, num);
        }
    }
}
