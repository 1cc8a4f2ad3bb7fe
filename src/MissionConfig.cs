/*
 * Reads a mission row of fifteen columns in fixed order. The last two are formula strings, and
 * their property setters parse them straight into icons and rewards, so both dictionaries are
 * filled by the time the constructor returns.
 */
using System;
using System.Collections.Generic;

//任务数据读表
public class MissionConfig
{
    public int id;
    public string name;
    public string description;
    public string destination;
    public string condition;
    public int conditionNumber;
    public int maxNumber;
    public int type;
    public string image;

    public int time;
    public int startTime;
    public int endTime;

    public int rewardTreasureID;//奖励一个宝箱的ID

    private string m_formulaIcon;
    public Dictionary<int, string> icons = new Dictionary<int, string>();

    private string m_formulaReward;
    public Dictionary<int, int> rewards = new Dictionary<int, int>();

    public MissionConfig(DataConfig gc)
    {
        int startIndex = 0;
        id = int.Parse(gc.data[startIndex++]);
        name = gc.data[startIndex++];
        description = gc.data[startIndex++];
        destination = gc.data[startIndex++];
        condition = gc.data[startIndex++];
        conditionNumber = int.Parse(gc.data[startIndex++]);
        maxNumber = int.Parse(gc.data[startIndex++]);
        type = int.Parse(gc.data[startIndex++]);
        image = gc.data[startIndex++];
        time = int.Parse(gc.data[startIndex++]);
        startTime = int.Parse(gc.data[startIndex++]);
        endTime = int.Parse(gc.data[startIndex++]);
        rewardTreasureID = int.Parse(gc.data[startIndex++]);
        // Assigned through the properties rather than the backing fields, so the parsing runs.
        formulaIcon = gc.data[startIndex++];
        formulaReward = gc.data[startIndex++];
    }

    //获得图标公式
    public string formulaIcon
    {
        get { return m_formulaIcon; }
        set { m_formulaIcon = value; AnalyseFormulaIcon(); }
    }

    //获得奖励公式
    public string formulaReward
    {
        get { return m_formulaReward; }
        set { m_formulaReward = value; AnalyseFormularReward(); }
    }

    /// <summary>
    /// Splits on '|' and then on ':'. "3" maps 3 to null and "4:icon" maps 4 to "icon"; a piece
    /// with more colons keeps only the text after the first one. An empty string throws in
    /// int.Parse, a repeated index makes Add throw, and setting the property again adds to the
    /// existing entries.
    /// </summary>
    void AnalyseFormulaIcon()
    {
        string[] alist = formulaIcon.Split(new char[] { '|' });

        foreach (string a in alist)
        {
            string[] blist = a.Split(new char[] { ':' });

            if (blist.Length == 1)
            {
                int index = int.Parse(blist[0]);
                icons.Add(index, null);
            }
            else
            {
                int index = int.Parse(blist[0]);
                string item = blist[1];
                icons.Add(index, item);
            }

        }
    }

    /// <summary>
    /// Same layout as the icon formula, but the values are integers and default to 1, so "7|8:50"
    /// gives 7 → 1 and 8 → 50.
    /// </summary>
    void AnalyseFormularReward()
    {
        string[] alist = formulaReward.Split(new char[] { '|' });

        foreach (string a in alist)
        {
            string[] blist = a.Split(new char[] { ':' });

            if (blist.Length == 1)
            {
                int index = int.Parse(blist[0]);
                rewards.Add(index, 1);
            }
            else
            {
                int index = int.Parse(blist[0]);
                int item = int.Parse(blist[1]);
                rewards.Add(index, item);
            }

        }
    }

    public override string ToString()
    {
        string msg = string.Empty;
        // icons and rewards are left out of this text.
        msg += id + ", ";
        msg += name + ", ";
        msg += description + ", ";
        msg += destination + ", ";
        msg += condition + ", ";
        msg += conditionNumber + ",";
        msg += maxNumber + ",";
        msg += type + ",";
        msg += image + ",";
        msg += time + ",";
        msg += startTime + ",";
        msg += endTime + ",";
        msg += rewardTreasureID + ", ";

        return msg;
    }
}
