/// <summary>
/// Tips数据.
/// </summary>
public class TipsData
{
    /// <summary>
    /// ID.
    /// </summary>
    public string id;
    /// <summary>
    /// 提示内容.
    /// </summary>
    public string tip;

    public TipsData()
    {
    }

    /// <summary>
    /// 通过DataConfig构造.
    /// </summary>
    /// <param name="gc">数据.</param>
    public TipsData(DataConfig gc)
    {
        // There are two string columns. id is kept as text, not parsed.
        int _iIndex = 0;
        id = gc.data[_iIndex++];
        tip = gc.data[_iIndex];
    }
}
