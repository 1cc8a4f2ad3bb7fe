/// <summary>
/// 道具数据读表类
/// </summary>
public class PropData
{
    /// <summary>
    /// Reads one prop row of eleven columns in fixed order: seven integers through int.Parse, which
    /// throws on empty or non-numeric cells, and four strings kept as they are. ToString lists the
    /// same eleven fields in the same order.
    /// </summary>
    public int id;
    //道具名字
    public string name;

    //道具贴图名字
    public string propSpriteName;

  
    /// <summary>
    /// Read from the fourth column, between the prop sprite and the base level.
    /// </summary>
    public string buyingSpriteName;
    /// <summary>
    /// 基础等级
    /// </summary>
    public int baseLevel;
    /// <summary>
    /// 最高等级
    /// </summary>
    public int maxLevel;

    /// <summary>
    /// 初始值
    /// </summary>
    public int baseValue;

    /// <summary>
    /// 每级增幅值
    /// </summary>
    public int addedPerLevel;

    /// <summary>
    /// 属性描述
    /// </summary>
    public string description;

    /// <summary>
    /// These are the last two columns of the row, and both are parsed as integers.
    /// </summary>
    public int buyingType;
    public int buyingAmount;

    public PropData(DataConfig gc)
    {
        int startIndex = 0;
        id = int.Parse(gc.data[startIndex++]);
        name = gc.data[startIndex++];
        propSpriteName = gc.data[startIndex++];
        buyingSpriteName = gc.data[startIndex++];
        baseLevel = int.Parse(gc.data[startIndex++]);
        maxLevel = int.Parse(gc.data[startIndex++]);
        baseValue = int.Parse(gc.data[startIndex++]);
        addedPerLevel = int.Parse(gc.data[startIndex++]);
        description = gc.data[startIndex++];
        buyingType = int.Parse(gc.data[startIndex++]);
        buyingAmount = int.Parse(gc.data[startIndex++]);
    }

    public override string ToString()
    {
        // Every field is followed by ", ", the last one included.
        string index = string.Empty;
        index += id + ", ";
        index += name + ", ";
        index += propSpriteName + ", ";
        index += buyingSpriteName + ", ";
        index += baseLevel + ", ";
        index += maxLevel + ", ";
        index += baseValue + ", ";
        index += addedPerLevel + ", ";
        index += description + ", ";
        index += buyingType + ", ";
        index += buyingAmount + ", ";

        return index;
    }
}
