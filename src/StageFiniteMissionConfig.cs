/// <summary>
/// 任务配置表格
/// </summary>
public class StageFiniteMissionConfig
{
    /// <summary>
    /// 关卡ID
    /// </summary>
    public int stageID;

    /// <summary>
    /// Flag
    /// </summary>
    public string flag;

    /// <summary>
    /// 任务描述
    /// </summary>
    public string description;

    /// <summary>
    /// 图片
    /// </summary>
    public string spriteName;

    /// <summary>
    /// 任务条件类别
    /// </summary>
    public string conditionType;

    /// <summary>
    /// 系统任务完成所需要达成条件的显示值
    /// </summary>
    public int conditionShow;

    /// <summary>
    /// 系统任务达成条件-默认参数
    /// </summary>
    public int conditionDefault;

    /// <summary>
    /// 关卡时间
    /// </summary>
    public int time;

    /// <summary>
    /// 关卡一星
    /// </summary>
    public int starOne;

    /// <summary>
    /// 关卡二星
    /// </summary>
    public int starTwo;

    /// <summary>
    /// 关卡三星
    /// </summary>
    public int starThree;

    /// <summary>
    /// StageFiniteMissionConfig构造
    /// </summary>
    /// <param name="gc">表格数据.</param>
    public StageFiniteMissionConfig(DataConfig gc)
    {
        // There are eleven columns in fixed order. Every numeric one goes through int.Parse and
        // throws on text.
        int _iIndex = 0;
        stageID = int.Parse(gc.data[_iIndex++]);
        flag = gc.data[_iIndex++];
        description = gc.data[_iIndex++];
        spriteName = gc.data[_iIndex++];
        conditionType = gc.data[_iIndex++];
        conditionShow = int.Parse(gc.data[_iIndex++]);
        conditionDefault = int.Parse(gc.data[_iIndex++]);
        time = int.Parse(gc.data[_iIndex++]);
        starOne = int.Parse(gc.data[_iIndex++]);
        starTwo = int.Parse(gc.data[_iIndex++]);
        starThree = int.Parse(gc.data[_iIndex++]);
    }

    /// <summary>
    /// The dump lists conditionType before spriteName, which is the reverse of the column order.
    /// </summary>
    public override string ToString()
    {
        string _sData = string.Empty;
        _sData += stageID + ", ";
        _sData += flag + ", ";
        _sData += description + ", ";
        _sData += conditionType + ", ";
        _sData += spriteName + ", ";
        _sData += conditionShow + ", ";
        _sData += conditionDefault + ", ";
        _sData += time + ", ";
        _sData += starOne + ", ";
        _sData += starTwo + ", ";
        _sData += starThree + ", ";
        return _sData;
    }
}
