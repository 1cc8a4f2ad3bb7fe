/// <summary>
/// 段位的数据类
/// </summary>
public class RankData
{
    /// <summary>
    /// 此段位的分数下限
    /// </summary>
    public int lowRank;

    /// <summary>
    /// 此段位的分数上限
    /// </summary>
    public int highRank;

    /// <summary>
    /// 奖励宝藏ID
    /// </summary>
    public int rewardTreasureID;

    /// <summary>
    /// 带参数的构造，直接将表格数据存入进来
    /// </summary>
    /// <param name="gc">表格数据</param>
    public RankData(DataConfig gc)
    {
        // Columns are read in this order: lowRank, highRank, rewardTreasureID. A non-numeric cell
        // makes int.Parse throw.
        int _iIndex = 0;
        lowRank = int.Parse(gc.data[_iIndex++]);
        highRank = int.Parse(gc.data[_iIndex++]);
        rewardTreasureID = int.Parse(gc.data[_iIndex++]);
    }

    /// <summary>
    /// This is a debug dump. It ends with a trailing ", ".
    /// </summary>
    public override string ToString()
    {
        string _sData = string.Empty;
        _sData += lowRank + ", ";
        _sData += highRank + ", ";
        _sData += rewardTreasureID + ", ";
        return _sData;
    }
}
