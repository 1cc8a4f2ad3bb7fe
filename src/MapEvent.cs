/*
 * Holds one block event. Its formula lists candidate names, some with weights, and GetOneEvent
 * picks an index into pointNames by weight. pointNames and pointWeights are parallel lists built
 * once by AnalyseFormula in the constructor, and totalWeight is their sum.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地图道具、道路数据
/// </summary>
public class MapEvent
{
    public int id; //块编号
    public string formula; //公式串
    public List<string> pointNames; //道具名 为前缀BR_的为道路名
    public List<int> pointWeights; //道具权重
    public int totalWeight; //权重和

    public MapEvent(DataConfig gc)
    {
        int startIndex = 0;
        id = int.Parse(gc.data[startIndex++]);
        formula = gc.data[startIndex];
        AnalyseFormula();
    }

    public string GetEventName(int id)
    {
        return pointNames[id];
    }

    public bool GetEventType(int id)
    {
        // True when the name at this index carries the BR_ prefix.
        return pointNames[id].StartsWith("BR_");
    }

    /// <summary>
    /// 按权重随机获得地块上一个事件
    /// </summary>
    /// <returns></returns>
    public int GetOneEvent()
    {
        // Subtracts each weight until the remaining roll falls inside an entry. Example: weights
        // [2, 3] and roll 3: 2 > 3 fails, the roll becomes 1, and 3 > 1 returns index 1; rolls 0
        // and 1 give index 0.
        int tmp = GameDataMng.Random.Next(0, totalWeight);
        for (int i = 0; i < pointWeights.Count; i++)
        {
            if (pointWeights[i] > tmp)
            {
                return i;
            }
            else
            {
                tmp -= pointWeights[i];
            }
        }
        // Reached only when the roll is at least totalWeight.
        return -1;
    }

    /// <summary>
    /// 提取公式串中内容
    /// </summary>
    private void AnalyseFormula()
    {
        // Scans one character at a time. Text before ':' is a name; text after ':' up to '|' is
        // that name's weight; a name ended by '|' or by the end of the string gets weight 1.
        // Example: "A:2|B" gives names [A, B], weights [2, 1] and totalWeight 3.
        pointNames = new List<string>();
        pointWeights = new List<int>();
        totalWeight = 0;
        StringBuilder tmpStr = null;
        string content;
        bool hasColon = false;
        foreach(char c in formula)
        {
            switch (c)
            {
                //地块包含的道具或道路名
                case ':':
                    if (tmpStr != null)
                    {
                        content = tmpStr.ToString();
                        pointNames.Add(content);
                        tmpStr = null;
                    }
                    hasColon = true;
                    break;
                //分隔符
                case '|':
                    if (tmpStr != null)
                    {
                        content = tmpStr.ToString();
                        if (hasColon)
                        {
                            hasColon = false;
                            pointWeights.Add(int.Parse(content));
                        }
                        else
                        {
                            pointNames.Add(content);
                            pointWeights.Add(1);
                        }
                        tmpStr = null;
                    }
                    break;
                //内容字符
                default:
                    if (tmpStr == null)
                        tmpStr = new StringBuilder();
                    tmpStr.Append(c);
                    break;
            }
        }
        //收尾
        if (tmpStr != null)
        {
            // Handles the last piece, which has no closing '|'.
            content = tmpStr.ToString();
            if (hasColon)
            {
                hasColon = false;
                pointWeights.Add(int.Parse(content));
            }
            else
            {
                pointNames.Add(content);
                pointWeights.Add(1);
            }
            tmpStr = null;
        }
        foreach(int i in pointWeights)
        {
            totalWeight += i;
        }
    }

    public override string ToString()
    {
        string msg = string.Empty;
        msg += id + " ";
        msg += formula + " ";
        msg += totalWeight + ";";
        return msg;
    }
}
