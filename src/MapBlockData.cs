/*
 * Reads one block header with name and path, then reads each following row as a MapEvent keyed by
 * its id. It stops at a row whose first cell contains "Block" or at the end of the list, leaving
 * start on that next header.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地图碎片数据
/// </summary>
public class MapBlockData
{
    public string name;
    public string path;
    public Dictionary<int, MapEvent> mapEvent;

    public MapBlockData(List<DataConfig> list_gc, ref int start)
    {
        DataConfig gc = list_gc[start];
        int startIndex = 0;

        name = gc.data[startIndex++];
        path = gc.data[startIndex++];
        mapEvent = new Dictionary<int, MapEvent>();

        start++;
        while (start < list_gc.Count && !list_gc[start].data[0].Contains("Block"))
        {
            MapEvent eve = new MapEvent(list_gc[start]);
            mapEvent.Add(eve.id, eve);
            start++;
        }
    }
}
