/*
 * Reads one happy-time row of five columns and turns its formula text into the reward dictionary.
 * The constructor assigns formula through the property, whose setter runs AnalyseFormula, and that
 * is how reward gets filled.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 快乐时光数据读表
/// </summary>
public class HappyTimeData
{
    public int ID;
    public string content;
    public int targetNumber;
    public string rewardContent;
    public Dictionary<int, int> reward = new Dictionary<int, int>();
    
    private string m_formula;
    
    public HappyTimeData(DataConfig gc)
    {
        int startIndex = 0;
        ID = int.Parse(gc.data[startIndex++]);
        content = gc.data[startIndex++];
        targetNumber = int.Parse(gc.data[startIndex++]);
        rewardContent = gc.data[startIndex++];
        formula = gc.data[startIndex++];
    }
    public string formula
    {
        get { return m_formula; }
        set { m_formula = value; AnalyseFormula(); }
    }
    
    /// <summary>
    /// Splits on '|' and then on ':'. "3" becomes 3 → 1 and "5:20" becomes 5 → 20, and pieces with
    /// more than one colon are skipped. An empty formula throws in int.Parse, and a repeated key
    /// makes Add throw. reward is never cleared, so setting formula again adds to it.
    /// </summary>
    void AnalyseFormula()
    {
        string[] alist = formula.Split(new char[] { '|' });

        foreach (string a in alist)
        {
            string[] blist = a.Split(new char[] { ':' });

            if (blist.Length == 1)
            { 
                int index = int.Parse(blist[0]);
                reward.Add(index, 1);
            }
            else if (blist.Length == 2)
            { 
                int index = int.Parse(blist[0]);
                int weight = int.Parse(blist[1]);
                reward.Add(index, weight);
            }
            else
                continue;
        }
    }
    
    public override string ToString()
    {
        string msg = String.Empty;
        msg += ID + ", ";
        msg += content + ", ";
        msg += targetNumber + ", ";
        msg += rewardContent + ", ";
        // Appends the dictionary's type name, not its contents.
        msg += reward + ", ";

        return msg;
    }
}
