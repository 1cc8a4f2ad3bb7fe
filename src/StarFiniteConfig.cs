/// <summary>
/// 关卡结算奖励表
/// </summary>
public class StarFiniteConfig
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
    public int targetNumber;

    /// <summary>
    /// 解锁此关卡情景
    /// </summary>
    public string description;

    /// <summary>
    /// 带参数的构造，直接将表格数据存入进来
    /// </summary>
    /// <param name="gc">表格数据</param>
    public StarFiniteConfig(DataConfig gc)
    {
        // The columns follow StageCompleteReward's order, with an extra description column at the
        // end.
        int _iIndex = 0;
        rewardID = int.Parse(gc.data[_iIndex++]);
        rewardAmount = int.Parse(gc.data[_iIndex++]);
        name = gc.data[_iIndex++];
        spriteName = gc.data[_iIndex++];
        targetNumber = int.Parse(gc.data[_iIndex++]);
        description = gc.data[_iIndex++];
    }

    /// <summary>
    /// This is a debug dump of all six fields in column order.
    /// </summary>
    public override string ToString()
    {
        string _sData = string.Empty;
        _sData += rewardID + ", ";
        _sData += rewardAmount + ", ";
        _sData += name + ", ";
        _sData += spriteName + ", ";
        _sData += targetNumber + ", ";
        _sData += description + ", ";
        return _sData;
    }
}
