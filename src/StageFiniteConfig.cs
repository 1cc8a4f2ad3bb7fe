/*
 * Builds one finite stage from a block of table rows: a header row with stage id, map location,
 * time limit, three star-reward strings and the unlock star count, then any following rows whose
 * first cell contains "Map". The constructor advances the shared start index past the whole block,
 * so a caller can call it repeatedly over the list to build stages one after another. Each reward
 * string is turned into a dictionary from the first integer of a pair to the second, after the map
 * rows are read.
 */
using System.Collections.Generic;
using System;
using System.Text;

/// <summary>
/// 关卡礼包数据集
/// </summary>
public class StageFiniteConfig
{
    /// <summary>
    /// 关卡ID
    /// </summary>
    public int stageId;

    /// <summary>
    ///关卡最大数量
    /// </summary>
    public int stageMax;


    /// <summary>
    ///关地图位置
    /// </summary>
    public string mapLocation;

    /// <summary>
    ///时间
    /// </summary>
    public int limitedTime;

    /// <summary>
    ///解锁所需星星数
    /// </summary>
    public int starUnlockAmount;

    /// <summary>
    ///地图关卡数据
    /// </summary>
    public Dictionary<int, MapFiniteLevelInfo> mapSolution;

    /// <summary>
    ///获得一颗星奖励
    /// </summary>
    public Dictionary<int, int> starOneReward;

    /// <summary>
    ///获得两颗星奖励
    /// </summary>
    public Dictionary<int, int> starTwoReward;

    /// <summary>
    ///获得三颗星奖励
    /// </summary>
    public Dictionary<int, int> starThreeReward;

    /// <summary>
    /// StageFiniteConfig只读构造
    /// </summary>
    /// <param name="gcList">表格数据.</param>
    public StageFiniteConfig(List<DataConfig> gcList, ref int start)
    {
        DataConfig gc = gcList[start++];
        int index = 0;

        //路径ID
        stageId = int.Parse(gc.data[index++]);
        //设置地图参数
        mapLocation = gc.data[index++];
        //设置关卡时间
        limitedTime = int.Parse(gc.data[index++]);
        //星星一奖励
        string starOne = gc.data[index++];
        //星星二奖励
        string starTwo = gc.data[index++];
        //星奖励三
        string starThree = gc.data[index++];
        //解锁所需星星数
        starUnlockAmount = int.Parse(gc.data[index++]);
        //设置关卡对应的路径参数
        mapSolution = new Dictionary<int, MapFiniteLevelInfo>();
        //路径编号
        int levelCount = 1;
        // Rows are consumed only while column 0 contains "Map"; the loop stops at the first other
        // row and leaves start on it for the caller.
        while (start < gcList.Count && gcList[start].data[0].Contains("Map"))
        {
            int ii = 0;
            //名称
            string mapLevelName = gcList[start].data[ii++];
            //路径次数
            int mapLoopTime = int.Parse(gcList[start++].data[ii]);
            //新建Level信息
            MapFiniteLevelInfo mapInfo = new MapFiniteLevelInfo();
            //记录关卡信息
            mapInfo.mapLevelName = mapLevelName;
            mapInfo.mapLoopTime = mapLoopTime;
            //路径数量
            mapSolution.Add(levelCount, mapInfo);
            // Map rows are keyed from 1 in read order, so stageMax equals the highest key.
            levelCount++;
        }
        //设置关卡数量
        stageMax = mapSolution.Count;
        AnalyseFormula(ref starOneReward, starOne);
        AnalyseFormula(ref starTwoReward, starTwo);
        AnalyseFormula(ref starThreeReward, starThree);
    }

    public override string ToString()
    {
        // Concatenating onto null gives the same text as starting from an empty string; stageId
        // and the star rewards are not included.
        string ret = null;
        //设置参数MapLocation
        ret += mapLocation + " ,";
        ret += limitedTime + " ,";
        //关卡地图
        foreach (KeyValuePair<int, MapFiniteLevelInfo> item in mapSolution)
        {
            ret += item.Key + " : " + item.Value + " ,";
        }
        //解锁所需星星数
        ret += starUnlockAmount + " ,";
        return ret;
    }

    /// <summary>
    /// Parses "id:amount|id:amount" one character at a time: text before ':' becomes an id, text
    /// after it an amount, and the two lists are paired by position. For "3:2|7:1", list1 gets 3
    /// and 7 and list2 gets 2 and 1, giving {3:2, 7:1}.
    /// </summary>
    private void AnalyseFormula(ref Dictionary<int, int> rewardDictionary, string reward)
    {
        List<int> list1 = new List<int>();
        List<int> list2 = new List<int>();
        // Assigning through ref replaces the field, so an empty string yields an empty dictionary
        // rather than null.
        rewardDictionary = new Dictionary<int, int>();
        StringBuilder fsb = null;
        String index;
        bool bAfterIndex = false;
        foreach (var token in reward)
        {
            if (':' == token)
            {
                if (null != fsb)
                {
                    list1.Add(int.Parse(fsb.ToString()));
                    fsb = null;
                }
                bAfterIndex = true;
            }
            else if ('|' == token)
            {
                if (null != fsb)
                {
                    index = fsb.ToString();
                    if (bAfterIndex)
                    {
                        bAfterIndex = false;
                        list2.Add(int.Parse(index));
                        fsb = null;
                    }
                }
            }
            else
            {
                if (null == fsb)
                {
                    fsb = new StringBuilder();
                }
                fsb.Append(token);
            }
        }
        // The last amount has no closing '|', so it is taken from the buffer after the loop.
        if (null != fsb)
        {
            index = fsb.ToString();
            if (bAfterIndex)
            {
                list2.Add(int.Parse(index));
            }
        }
        for (int i = 0; i < list1.Count; i++)
        {
            // Add throws on a repeated id.
            rewardDictionary.Add(list1[i], list2[i]);
        }
    }
}


/// <summary>
/// 章节Map中Solution的信息
/// </summary>
public class MapFiniteLevelInfo
{
    /// <summary>
    /// 名称.
    /// </summary>
    public string mapLevelName;
    /// <summary>
    /// 次数.
    /// </summary>
    public int mapLoopTime;

    public override string ToString()
    {
        return mapLevelName + ": " + mapLoopTime;
    }
}
