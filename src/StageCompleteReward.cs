/// <summary>
/// 关卡结算奖励表
/// </summary>
public class StageCompleteReward
{
    /// <summary>
    /// 奖励ID
    /// </summary>
    public int rewardID;

    /// <summary>
    /// 奖励个数
    /// </summary>
    public int rewardAmount;

    /// <summary>
    /// 奖励名称
    /// </summary>
    public string name;

    /// <summary>
    /// 奖励图标的精灵名
    /// </summary>
    public string spriteName;

    /// <summary>
    /// 章节里程碑解锁个数
    /// </summary>
    public int targetStage;

    /// <summary>
    /// 带参数的构造，直接将表格数据存入进来
    /// </summary>
    /// <param name="gc">表格数据</param>
    public StageCompleteReward(DataConfig gc)
    {
        // Columns are read in this order: reward ID, amount, name, sprite name and target stage
        // count. Only columns 0, 1 and 4 are parsed as integers.
        int _iIndex = 0;
        rewardID = int.Parse(gc.data[_iIndex++]);
        rewardAmount = int.Parse(gc.data[_iIndex++]);
        name = gc.data[_iIndex++];
        spriteName = gc.data[_iIndex++];
        targetStage = int.Parse(gc.data[_iIndex++]);
    }

    public override string ToString()
    {
        string _sData = string.Empty;
        _sData += rewardID + ", ";
        _sData += rewardAmount + ", ";
        _sData += name + ", ";
        _sData += spriteName + ", ";
        _sData += targetStage + ", ";
        return _sData;
    }
}
