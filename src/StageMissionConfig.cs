/// <summary>
/// 任务配置表格
/// </summary>
public class StageMissionConfig
{
    /// <summary>
    /// Flag
    /// </summary>
    public string flag;

    /// <summary>
    /// 关卡ID
    /// </summary>
    public int stageID;

    /// <summary>
    /// 解锁任务方式
    /// </summary>
    public string description;
    
    /// <summary>
    /// 关卡是否解锁
    /// </summary>
    public bool isLocked;

    /// <summary>
    /// stagePicture
    /// </summary>
    public string stagePicture;

    
    /// <summary>
    /// StageMissionConfig构造
    /// </summary>
    /// <param name="gc">表格数据.</param>
    public StageMissionConfig(DataConfig gc)
    {
        // Unlike the finite mission table, flag is column 0 and stageID is column 1.
        int _iIndex = 0;
        flag = gc.data[_iIndex++];
        stageID = int.Parse(gc.data[_iIndex++]);
        description = gc.data[_iIndex++];
        // bool.Parse needs "True" or "False" in any letter case. Anything else throws.
        isLocked = bool.Parse(gc.data[_iIndex++]);
        stagePicture = gc.data[_iIndex++];
    }

    public override string ToString()
    {
        string _sData = string.Empty;
        _sData += flag + ", ";
        _sData += stageID + ", ";
        _sData += description + ", ";
        _sData += isLocked + ", ";
        _sData += stagePicture + ", ";
        return _sData;
    }
}
