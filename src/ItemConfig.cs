/*
 * 道具数据读表
 */


public class ItemConfig
{
    /// <summary>
    /// Holds one item row. The parameterless constructor lets GameInfo.AddOneItem create entries
    /// with only ID set, and the DataConfig constructor reads five columns in order, parsing only
    /// ID as an integer.
    /// </summary>
    public int ID;
    public string Name;
    public string Image;
    public string ImageWithFrame;
    public string Desc;
    public ItemConfig()
    {
        
    }
    
    /// <summary>
    /// 读表方法
    /// </summary>
    /// <param name="gc"></param>
    public ItemConfig(DataConfig gc)
    {
        int startIndex = 0;
        ID = int.Parse(gc.data[startIndex++]);
        Name = gc.data[startIndex++];
        Image = gc.data[startIndex++];
        ImageWithFrame = gc.data[startIndex++];
        Desc = gc.data[startIndex++];
    }
}
