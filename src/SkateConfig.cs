/// <summary>
/// 滑板表格数据
/// </summary>
public class SkateConfig
{
    /// <summary>
    /// 滑板ID
    /// </summary>
    public int id;

    /// <summary>
    /// 滑板名字
    /// </summary>
    public string name;

    /// <summary>
    /// 滑板获取方式
    /// </summary>
    public int getPath;

    /// <summary>
    /// 对应的道具id，购买和解锁是购买道具
    /// </summary>
    public int itemId;

    /// <summary>
    /// 消费金额（购买和解锁是消费道具数量）
    /// </summary>
    public int cost;

    /// <summary>
    /// 功能效果
    /// </summary>
    public string functionEffect;

    /// <summary>
    /// 滑板对应的ui刷新预制
    /// </summary>
    public string UIprefab;

    /// <summary>
    /// 滑板对应的游戏预制
    /// </summary>
    public string gamePrefab;

    /// <summary>
    /// 滑板对应的动画
    /// </summary>
    public int animationID;

    /// <summary>
    /// 滑板介绍
    /// </summary>
    public string introduce;

    /// <summary>
    /// SkateConfig构造函数
    /// </summary>
    /// <param name="gc">DataConfig数据.</param>
    public SkateConfig(DataConfig gc)
    {
        // There are ten columns in fixed order. String columns are stored as they are. Column 2,
        // column 3, column 4 and column 8 must be integers, or int.Parse throws.
        int _index = 0;
        id = int.Parse(gc.data[_index++]);
        name = gc.data[_index++];
        getPath = int.Parse(gc.data[_index++]);
        itemId = int.Parse(gc.data[_index++]);
        cost = int.Parse(gc.data[_index++]);
        functionEffect = gc.data[_index++];
        UIprefab = gc.data[_index++];
        gamePrefab = gc.data[_index++];
        animationID = int.Parse(gc.data[_index++]);
        introduce = gc.data[_index++];
    }
}
