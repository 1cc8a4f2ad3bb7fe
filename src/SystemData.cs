/*
 * Reads system timing and scoring values from the first row of a table, in column order id, hit
 * invulnerability time, revive invulnerability time, then score per star; any further rows are not
 * read. Floats use the invariant culture, so "1.5" parses the same on every locale.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 系统数据
/// </summary>
public class SystemData
{
    /// <summary>
    /// 此段数据的ID
    /// </summary>
    public int id;
    
    /// <summary>
    /// 碰撞后无敌时间
    /// </summary>
    public float hitInvulTime;

    /// <summary>
    /// 复活后无敌时间
    /// </summary>
    public float resInvulTime;

    /// <summary>
    /// 每多少分加1颗星
    /// </summary>
    public int star2score;

    public SystemData()
    {
    }

    /// <summary>
    /// 根据表格配置生成
    /// </summary>
    public SystemData(List<DataConfig> list_gc)
    {
        // An empty list throws here.
        DataConfig gc = list_gc[0];
        int index = 0;
        //ID
        id = int.Parse(gc.data[index++]);
        hitInvulTime = float.Parse(gc.data[index++], CultureInfo.InvariantCulture);
        resInvulTime = float.Parse(gc.data[index++], CultureInfo.InvariantCulture);
        star2score = int.Parse(gc.data[index++]);
    }

    public override string ToString()
    {
        string _sData = string.Empty;
        _sData += id + ", ";
        _sData += hitInvulTime + ", ";
        _sData += resInvulTime + ", ";
        _sData += star2score + ";";
        return _sData;
    }
}
