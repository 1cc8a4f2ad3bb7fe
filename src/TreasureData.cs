/// <summary>
/// 宝物的数据类
/// </summary>
public class TreasureData
{
    /// <summary>
    /// 宝物ID
    /// </summary>
    public int id;

	/// <summary>
	/// 宝物名称
	/// </summary>
	public string name;

    /// <summary>
    /// 宝物UI上显示的图标的精灵名称
    /// 在UIAtlas.prefab中
    /// </summary>
    public string treasureSpriteName;

    /// <summary>
    /// 宝物出奖弹窗UI上显示的图标的背景的精灵名称
    /// 在UIAtlas.prefab中
    /// </summary>
    public string treasureBGSpriteName;

	/// <summary>
	/// 宝物描述
	/// </summary>
	public string description;

	/// <summary>
	/// 购买方式
	/// </summary>
	public int buyingType;
    
	/// <summary>
	/// 购买数量(数量为-1,则为无限购买)
	/// </summary>
	public int buyingAmount;

	/// <summary>
	/// 购买次数
	/// </summary>
	public int buyingTimes;
    
    /// <summary>
    /// 带参数的构造，直接将表格数据存入进来
    /// </summary>
    /// <param name="gc">表格数据</param>
    public TreasureData(DataConfig gc)
    {
        // There are eight columns in fixed order. A buyingAmount of -1 is the unlimited marker
        // noted on the field.
        int _iIndex = 0;
        id = int.Parse(gc.data[_iIndex++]);
        name = gc.data[_iIndex++];
        treasureSpriteName = gc.data[_iIndex++];
        treasureBGSpriteName = gc.data[_iIndex++];
        description = gc.data[_iIndex++];
        buyingType = int.Parse(gc.data[_iIndex++]);
        buyingAmount = int.Parse(gc.data[_iIndex++]);
        buyingTimes = int.Parse(gc.data[_iIndex++]);
    }

    /// <summary>
    /// This is a debug dump of every field in column order, with a trailing ", ".
    /// </summary>
    public override string ToString()
    {
        string _sData = string.Empty;
        _sData += id + ", ";
        _sData += name + ", ";
        _sData += treasureSpriteName + ", ";
        _sData += treasureBGSpriteName + ", ";
        _sData += description + ", ";
        _sData += buyingType + ", ";
        _sData += buyingAmount + ", ";
        _sData += buyingTimes + ", ";
        return _sData;
    }
}
