 /*
  * Indexes mission rows two ways, id to config and name to id, so a mission can be fetched by its
  * name. Both maps are presized to the row count, and a repeated id or name makes Add throw while
  * they are built.
  */
 using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MissionConfigDB
{
    public Dictionary<int, MissionConfig> MissionConfigData;
    public Dictionary<string, int> MissionConfigName;

    public MissionConfigDB(List<DataConfig> list_gc)
    {
        MissionConfigData = new Dictionary<int, MissionConfig>(list_gc.Count);
        MissionConfigName = new Dictionary<string, int>(list_gc.Count);
        foreach (DataConfig gc in list_gc)
        {
            MissionConfig temp = new MissionConfig(gc);
            MissionConfigData.Add(temp.id, temp);
            MissionConfigName.Add(temp.name, temp.id);
        }
    }

    //给出任务名称，返回任务类
    public MissionConfig getMissionConfigData(string missionType)
    {
        // Unknown names return null rather than throwing.
        if (MissionConfigName.ContainsKey(missionType))
        {
            return MissionConfigData[MissionConfigName[missionType]];
        }
        return null;
    }
    
    public override string ToString()
    {
        string msg = string.Empty;
        
        foreach (KeyValuePair<int, MissionConfig> kv in MissionConfigData)
        {
            // Each mission is formatted by MissionConfig.ToString, one per line.
            msg += kv.Value + "\n";
        }

        return msg;
    }
}
