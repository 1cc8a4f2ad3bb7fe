/*
 * Indexes drop rows both by id and by name, building each DropData once and resolving a name
 * lookup through the id dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropDB
{
    private Dictionary<int, DropData> dropData;     //id为key的字典
    private Dictionary<string, int> nameDic;        //name为key的字典


    /// <summary>
    /// A repeated id or name makes Add throw ArgumentException and stops construction.
    /// </summary>
    public DropDB(List<DataConfig> list_gc)
    {
        dropData = new Dictionary<int, DropData>(list_gc.Count);
        nameDic = new Dictionary<string, int>(list_gc.Count);

        foreach (DataConfig gc in list_gc)
        {
            DropData line = new DropData(gc);

            dropData.Add(line.id, line);
            nameDic.Add(line.name, line.id);
        }
    }

    /// <summary>
    /// Returns null for an unknown name instead of throwing.
    /// </summary>
    public DropData getDropData(string enemy_type)
    {
        if (nameDic.ContainsKey(enemy_type))
        {
            return dropData[nameDic[enemy_type]];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Puts each drop's summary on its own line.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;

        foreach (KeyValuePair<int, DropData> p in dropData)
        {
            str += p.Value + "\n";
        }

        return str;
    }

}
