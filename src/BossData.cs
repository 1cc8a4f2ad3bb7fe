/*
 * Holds one boss definition parsed by position from a DataConfig row: id, name, skill formula,
 * shared cooldown and duration. Assigning formula parses it into skillAndWeight and, for entries
 * that carry a third field, into skillCD, both keyed by skill id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class BossData
{

    public int ID;
    public string name;
    string m_formula;
    public Dictionary<int, int> skillAndWeight = new Dictionary<int, int>();
    public Dictionary<int, float> skillCD = new Dictionary<int, float>();

    public float shareSkillCD;
    public float durationTime;

    /// <summary>
    /// Column order is ID, name, formula, shareSkillCD, durationTime; the formula is parsed while
    /// the constructor runs.
    /// </summary>
    public BossData(DataConfig gc)
    {
        int cursor = 0;
        ID = int.Parse(gc.data[cursor++]);
        name = gc.data[cursor++];
        formula = gc.data[cursor++];
        shareSkillCD = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        durationTime = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
    }

    public string formula
    {
        get { return m_formula; }
        set
        {
            m_formula = value;
            AnalyseFormula();
        }
    }

    /// <summary>
    /// Splits on '|' then on ':'; e.g. "5|7:3|9:2:4.5" gives skillAndWeight {5:1, 7:3, 9:2} and
    /// skillCD {9:4.5}. The dictionaries are created with the object and never cleared here, so a
    /// skill id seen twice makes Add throw ArgumentException.
    /// </summary>
    void AnalyseFormula()
    {
        string[] dropGroupStrings = formula.Split('|');
        foreach (string drooGroupString in dropGroupStrings)
        {
            string[] dropString = drooGroupString.Split(':');
            if (dropString.Length == 1) //纯粹技能     id
            {
                int dropID = int.Parse(dropString[0]);
                skillAndWeight.Add(dropID, 1);
            }
            else if (dropString.Length == 2) //普通技能     id:weight
            {
                int dropID = int.Parse(dropString[0]);
                int dropWeight = int.Parse(dropString[1]);
                skillAndWeight.Add(dropID, dropWeight);
            }
            else //id:weight:cd
            {
                // Three or more parts: any fields after the third are ignored.
                int dropID = int.Parse(dropString[0]);
                int dropWeight = int.Parse(dropString[1]);
                float cd = float.Parse(dropString[2], CultureInfo.InvariantCulture);

                skillAndWeight.Add(dropID, dropWeight);
                skillCD.Add(dropID, cd);
            }
        }
    }

    /// <summary>
    /// Debug summary of the scalar fields only; the skill dictionaries are not included.
    /// </summary>
    public override string ToString()
    {
        string data = string.Empty;
        data += "ID = " + ID + ", ";
        data += "name = " + name + ", ";
        data += "shareSkillCD + " + shareSkillCD + ", ";
        data += "durationTime + " + durationTime + ", ";
        return data;
    }

}
