/*
 * Reads one map header row with mapId and mapLocation, then reads each following row whose first
 * cell contains "Map" as a level name and its loop count. Levels are numbered from 1 in row order,
 * so mapSolution[1] is the first level row. start ends on the first row that does not match.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 地图数据
/// </summary>
public class MapConfig
{
    public int mapId;

    public string mapLocation; //地图资源目录

    //<梯度,<关卡名字， 循环次数>>
    public Dictionary<int, MapLevelInfo> mapSolution;

    public MapConfig(List<DataConfig> gcList, ref int start)
    {
        DataConfig gc = gcList[start++];
        int startIndex = 0;
        mapId = int.Parse(gc.data[startIndex++]);
        // The header's remaining cells after mapLocation are not read.
        mapLocation = gc.data[startIndex];

        mapSolution = new Dictionary<int, MapLevelInfo>();

        int solution = 1;
        while (start < gcList.Count && gcList[start].data[0].Contains("Map"))
        {
            MapLevelInfo levelInfo = new MapLevelInfo();
            startIndex = 0;
            levelInfo.mapLevelName = gcList[start].data[startIndex++];
            levelInfo.mapLoopTime = int.Parse(gcList[start].data[startIndex]);
            mapSolution.Add(solution++, levelInfo);
            start++;
        }
    }

    public override string ToString()
    {
        // Starts from null; string concatenation treats null as empty, so the result begins with
        // mapId.
        string msg = null;
        msg += mapId + " ,";
        msg += mapLocation + " ,";
        foreach (KeyValuePair<int, MapLevelInfo> kv in mapSolution)
        {
            msg += kv.Key + " ," + kv.Value.mapLevelName + " ," + kv.Value.mapLoopTime + " .";
        }

        return msg;
    }
}
