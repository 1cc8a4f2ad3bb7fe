/*
 * Builds a name-keyed lookup of map blocks from table rows. The loop has no increment because each
 * MapBlockData constructor moves i past its own rows. A repeated block name makes Add throw, and
 * GetMapBlockData returns null for unknown names.
 */
using System.Collections.Generic;

/// <summary>
/// 地图方块数据读表
/// </summary>
public class MapBlockDB
{
    private Dictionary<string, MapBlockData> blockData;

    public MapBlockDB(List<DataConfig> list_gc)
    {
        blockData = new Dictionary<string, MapBlockData>();
        for (int i = 0; i < list_gc.Count;)
        {
            MapBlockData tmp = new MapBlockData(list_gc, ref i);
            blockData.Add(tmp.name, tmp);
        }
    }
    
    public MapBlockData GetMapBlockData(string blockName)
    {
        if (blockData.ContainsKey(blockName))
        {
            return blockData[blockName];
        }
        return null;
    }
}
