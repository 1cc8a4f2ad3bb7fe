/*
 * Builds one obstacle definition from a DataConfig row, reading its columns strictly by position
 * into numeric, flag and text fields. The last two text columns are drop formulas. Assigning them
 * through their properties parses them at once: the first goes into the BossObstacle weight
 * dictionary, and the second into the parallel dropNames and dropWeights lists. Both parsers write
 * hasDrop, so after construction it reflects the second formula, which the constructor assigns
 * last. The parameterless constructor leaves the formulas unparsed and all three collections null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


public class BarrierData
{
    public int id;
    public string name;
    public string condition;
    public float hp;
    public int scoreAddition;
    public float speed;
    public float distance;
    public float weaponDamage;
    public float weaponInfo;
    public float speedY;
    public float g_time;
    public float weaponDistance;
    public float weaponCD;
    public float weaponPause;
    public float weaponExDamage;
    public float weaponExInfo;
    public float deadTime;
    public float liveTime;
    public float displayDistance;
    public float attackAnimate;
    public bool isInvincible;
    public bool isHasDropIcon;
    public float dropDistance;
    public bool isBossObstacle;
    string m_formula;
    string m_anotherFormula;
    public string prefab;

    /// <summary>
    /// Maps an entry name to its weight, parsed from anotherFormula; null until that property has
    /// been assigned.
    /// </summary>
    public Dictionary<string, int> BossObstacle;

    public List<string> dropNames;
    public List<int> dropWeights;

    /// <summary>
    /// Reads 27 columns in this exact order; dropDistance is read before isHasDropIcon, which is
    /// the reverse of their declaration order. Float columns use the invariant culture so a '.'
    /// decimal separator parses on any device locale. A missing column throws
    /// ArgumentOutOfRangeException, and malformed text throws FormatException.
    /// </summary>
    public BarrierData(DataConfig gc)
    {
        int cursor = 0;
        id = int.Parse(gc.data[cursor++]);
        name = gc.data[cursor++];
        condition = gc.data[cursor++];
        hp = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        scoreAddition = int.Parse(gc.data[cursor++]);
        speed = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        distance = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        weaponDamage = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        weaponInfo = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        speedY = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        g_time = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        weaponDistance = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        weaponCD = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        weaponPause = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        weaponExDamage = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        weaponExInfo = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        deadTime = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        liveTime = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        displayDistance = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        attackAnimate = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        isInvincible = bool.Parse(gc.data[cursor++]);
        dropDistance = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        isHasDropIcon = bool.Parse(gc.data[cursor++]);
        isBossObstacle = bool.Parse(gc.data[cursor++]);
        // The order of these two assignments decides hasDrop, because the later property's parser
        // overwrites the flag.
        anotherFormula = gc.data[cursor++];
        formula = gc.data[cursor++];
        prefab = gc.data[cursor++];
    }

    /// <summary>
    /// Parses anotherFormula as '|'-separated entries of either name or name:weight, where a bare
    /// name gets weight 1; e.g. "A|B:3" gives {A:1, B:3}. The literal "Null" yields no entries and
    /// clears hasDrop. An entry with two or more colons is skipped, and a repeated name makes
    /// Dictionary.Add throw ArgumentException.
    /// </summary>
    void AnalyseAnotherFormula()
    {
        // Recreated on every assignment, so entries from an earlier value are discarded even when
        // the new value is "Null".
        BossObstacle = new Dictionary<string, int>();
        if (anotherFormula == "Null")
        {
            hasDrop = false;
            return;
        }
        hasDrop = true;

        string[] dropGroupStrings = anotherFormula.Split('|');
        foreach (string drooGroupString in dropGroupStrings)
        {
            string[] dropString = drooGroupString.Split(':');
            if (dropString.Length == 1)
            {
                BossObstacle.Add(dropString[0], 1);
                continue;
            }
            else if (dropString.Length == 2)
            {
                // A non-numeric weight throws FormatException and leaves the entries already added
                // in the dictionary.
                int dropWeight = int.Parse(dropString[1]);
                BossObstacle.Add(dropString[0], dropWeight);
            }
        }

    }

    /// <summary>
    /// Same grammar as AnalyseAnotherFormula, but results go into two parallel lists, so index i of
    /// dropNames pairs with index i of dropWeights, and duplicate names are kept; e.g. "A:2|B|A:5"
    /// gives names [A, B, A] and weights [2, 1, 5].
    /// </summary>
    void AnalyseFormula()
    {
        dropNames = new List<string>();
        dropWeights = new List<int>();
        if (formula == "Null")
        {
            hasDrop = false;
            return;
        }
        hasDrop = true;

        string[] dropGroupStrings = formula.Split('|');
        foreach (string drooGroupString in dropGroupStrings)
        {
            string[] dropString = drooGroupString.Split(':');
            if (dropString.Length == 1)
            {
                dropNames.Add(dropString[0]);
                dropWeights.Add(1);
                continue;
            }
            else if (dropString.Length == 2)
            {
                int dropWeight = int.Parse(dropString[1]);
                dropNames.Add(dropString[0]);
                dropWeights.Add(dropWeight);
            }
        }

    }

    public BarrierData()
    {
    }

    /// <summary>
    /// Assigning through this property is what triggers parsing; writing m_formula directly would
    /// leave dropNames, dropWeights and hasDrop unchanged.
    /// </summary>
    public string formula
    {
        get { return m_formula; }
        set
        {
            m_formula = value;
            AnalyseFormula();
        }
    }
    public string anotherFormula
    {
        get { return m_anotherFormula; }
        set
        {
            m_anotherFormula = value;
            AnalyseAnotherFormula();
        }
    }

    /// <summary>
    /// Builds a one-line debug summary covering only a subset of the fields, each followed by ", ".
    /// </summary>
    public override string ToString()
    {
        string data = string.Empty;
        data += "id = " + id + ", ";
        data += "name = " + name + ", ";
        data += "condition + " + condition + ", ";
        data += "hp = " + hp + ", ";
        data += "speed = " + speed + ", ";
        data += "scoreAddition = " + scoreAddition + ", ";
        data += "weaponDamage = " + weaponDamage + ", ";
        data += "weaponInfo = " + weaponInfo + ", ";
        data += "weaponCD = " + weaponCD + ", ";
        data += "weaponExDamage = " + weaponExDamage + ", ";
        data += "displayDistance = " + displayDistance + ", ";
        data += "attackAnimate = " + attackAnimate + ", ";
        data += "isInvincible = " + isInvincible + ", ";
        data += "isHasDropIcon = " + isHasDropIcon + ", ";
        data += "prefab = " + prefab + ", ";

        return data;
    }

    /// <summary>
    /// Written by both formula parsers: true unless the most recently parsed formula was the
    /// literal "Null".
    /// </summary>
    public bool hasDrop { get; set; }
}
