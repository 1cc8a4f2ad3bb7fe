/*
 * Reads a milestone row of six columns and splits its reward text into rewardType and
 * rewardNumber, two parallel lists in which the same index pairs a type with its amount.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class MilestoneConfig
{
    public int id;
    public string name;
    public string description;
    public int condition1;
    public string condition2;

    public List<int> rewardType;
    public List<int> rewardNumber; //获得的奖励所有可能的集合，筛选时按对应奖励类型从中筛选

    private string reward;


    public MilestoneConfig(DataConfig gc)
    {
        int startIndex = 0;
        id = int.Parse(gc.data[startIndex++]);
        name = gc.data[startIndex++];
        description = gc.data[startIndex++];
        condition1 = int.Parse(gc.data[startIndex++]);
        condition2 = gc.data[startIndex++];
        reward = gc.data[startIndex];
        AnalyseFormula();
    }
    /// <summary>
    /// 提取公式串中内容
    /// </summary>
    private void AnalyseFormula()
    {
        // Parses "type:number|type:number". Text before ':' is parsed into rewardType, and text
        // after it, ended by '|' or the end of the string, goes into rewardNumber. Example:
        // "1:100|2:5" gives rewardType [1, 2] and rewardNumber [100, 5]. A '|' adds an amount only
        // after a colon, so each entry needs one.
        rewardType = new List<int>();
        rewardNumber = new List<int>();
        StringBuilder tmpStr = null;
        string content;
        bool hasColon = false;
        foreach (char c in reward)
        {
            switch (c)
            {
                //奖励类型
                case ':':
                    if (tmpStr != null)
                    {
                        rewardType.Add(int.Parse(tmpStr.ToString()));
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
                            rewardNumber.Add(int.Parse(content));
                            tmpStr = null;
                        }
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
            // The final amount has no closing '|', so it is added here.
            content = tmpStr.ToString();
            if (hasColon)
            {
                rewardNumber.Add(int.Parse(content));
            }
        }
    }

    public override string ToString()
    {
        string msg = string.Empty;
        msg += id + ",";
        msg += name + ",";
        msg += description + ",";
        msg += condition1 + ",";
        msg += condition2 + ",";
        // The raw reward text is printed before the parsed lists, so each value appears twice.
        msg += reward + ",";
        foreach (var item in rewardType)
        {
            msg += item + ",";
        }
        foreach (var item in rewardNumber)
        {
            msg += item + ",";
        }

        return msg;
    }
}
