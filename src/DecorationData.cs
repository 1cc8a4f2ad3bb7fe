/*
 * Defines three row types for decorations. DecorationData parses one base row by position and
 * turns its last column, a produce formula of bool:int pairs, into DecorationOdds with a
 * hand-written character scanner. DecorationUpgradeData consumes a run of rows from a shared list,
 * a header row followed by stage rows, and advances the caller's index so consecutive records can
 * be read one after another. Its getters answer level 1 from the header and other levels from the
 * matching DecorationUpgradeStage, falling back to zero.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

public class DecorationData
{
 ///DecoartionData////
    public Dictionary<bool, int> DecorationOdds;
    public int id;
    public string name;
    public int fragmentNum;
    public string fragmentIcon;
    public string decorationIcon;
    public bool isAwesome;
    public int quality;
    public string effectCondition;
    public int maxLvEffectID;
    public int maxLvAddtion;
    public string desciption1;
    public string desciption2;
    public string fullMaxDescription;

    public DecorationData() { }

    /// <summary>
    /// Reads thirteen stored columns, then a fourteenth produce-formula column that is parsed into
    /// DecorationOdds but not kept as text.
    /// </summary>
    public DecorationData(DataConfig gc)
    {
        int cursor = 0;
        id = int.Parse(gc.data[cursor++]);
        name = gc.data[cursor++];
        fragmentNum = int.Parse(gc.data[cursor++]);
        fragmentIcon = gc.data[cursor++];
        decorationIcon = gc.data[cursor++];
        isAwesome = bool.Parse(gc.data[cursor++]);
        quality = int.Parse(gc.data[cursor++]);
        effectCondition = gc.data[cursor++];
        maxLvEffectID = int.Parse(gc.data[cursor++]);
        maxLvAddtion = int.Parse(gc.data[cursor++]);
        desciption1 = gc.data[cursor++];
        desciption2 = gc.data[cursor++];
        fullMaxDescription = gc.data[cursor++];
        string ProduceFormula = gc.data[cursor++];
        // DecorationOdds is replaced through the ref parameter; the parameterless constructor
        // leaves it null.
        AnalyseFormula(ref DecorationOdds, ProduceFormula);
    }

    public override string ToString()
    {
        string data = string.Empty;
        data += id + ", ";
        data += name + ", ";
        data += fragmentNum + ", ";
        data += fragmentIcon + ", ";
        data += decorationIcon + ", ";
        data += isAwesome + ",";
        data += quality + ", ";
        data += effectCondition + ",";
        data += maxLvEffectID + ", ";
        data += maxLvAddtion + ", ";
        data += desciption1 + ", ";
        data += desciption2 + ",";
        data += fullMaxDescription + ", ";
        return data;
    }

    /// <summary>
    /// Scans the formula one character at a time. Text before ':' becomes a bool, and text after
    /// it, ending at '|' or the end of the string, becomes that pair's int. E.g. "true:3|false:5":
    /// "true" is added at the first ':', "3" at '|', "false" at the second ':', and "5" after the
    /// loop, giving {true:3, false:5}. An empty string yields an empty dictionary.
    /// </summary>
    private void AnalyseFormula(ref Dictionary<bool, int> rewardDictionary, string reward)
    {
        List<bool> DecorationType = new List<bool>();
        List<int> DecorationCondition = new List<int>();

        rewardDictionary = new Dictionary<bool, int>();
        StringBuilder stringBuilder = null;
        string tmp;
        // Records that the current pair already has its bool, so the buffered digits that follow
        // are its value.
        bool colonFlag = false;

        foreach (char c in reward)
        {
            if (c == ':')
            {
                if (stringBuilder != null)
                {
                    // bool.Parse throws FormatException unless the buffered text is true or false
                    // in some letter case.
                    DecorationType.Add(bool.Parse(stringBuilder.ToString()));
                    stringBuilder = null;
                }
                colonFlag = true;
            }
            else if (c == '|')
            {
                if (stringBuilder != null)
                {
                    tmp = stringBuilder.ToString();
                    if (colonFlag)//完成一组配置
                    {
                        colonFlag = false;
                        DecorationCondition.Add(int.Parse(tmp));
                        stringBuilder = null;

                    }
                }
            }
            else
            {
                //缓存数值数据
                if (stringBuilder == null) stringBuilder = new StringBuilder();
                stringBuilder.Append(c);
            }
        }

        //最后一贯物品配置没有 ‘|’，需要单独加进来
        if (stringBuilder != null)
        {
            tmp = stringBuilder.ToString();
            if (colonFlag)
            {
                DecorationCondition.Add(int.Parse(tmp));
            }
        }

        //将生成的掉落选择存库
        for (int i = 0; i < DecorationType.Count; i++)
        {
            // Pairs the two lists by index, so each bool must be followed by an integer. Because
            // the key is a bool, the dictionary holds at most two entries, and a repeated true or
            // false throws ArgumentException.
            rewardDictionary.Add(DecorationType[i], DecorationCondition[i]);
        }
    }
}

public class DecorationUpgradeData
{
    ///DecorationUpgradeData///
    public int id;
    public int originalLevel;
    public int originalAddedId;
    public int originalAddedNum;
    public int originalNeedFragment;
    public int originalAttributeID1;
    public float originalAttributeAddtion1;
    public int originalAttributeID2;
    public float originalAttributeAddtion2;
    public int maxLevel;
    public Dictionary<int, DecorationUpgradeStage> decorationStageConfigs = new Dictionary<int, DecorationUpgradeStage>();

    public DecorationUpgradeData() { }
    /// <summary>
    /// Reads rows from gcList beginning at start until the next record's header. E.g. rows [3,…],
    /// [-1,2,…], [-1,3,…], [4,…] with start 0 give id 3 and stages 2 and 3, and leave start at 3
    /// for the next call.
    /// </summary>
    public DecorationUpgradeData(List<DataConfig> gcList, ref int start) {
        bool headerRead = false;
        while (start < gcList.Count) {
            DataConfig gc = gcList[start];
            int cursor = 0;
            // The first column decides the row kind: non-negative marks a header and is the record
            // id, while negative marks a stage row whose real level is in the next column.
            int level = int.Parse(gc.data[cursor++]);
            // A second non-negative header ends the record, even when no stage followed the first.
            if (level >= 0) {
                if (decorationStageConfigs.Count > 0 || headerRead) {
                    // Returns without advancing start, so the caller's index still points at the
                    // next record's header.
                    return;
                }
                else {
                    id = level;
                    headerRead = true;
                    originalLevel = int.Parse(gc.data[cursor++]);
                    originalAddedId = int.Parse(gc.data[cursor++]);
                    originalAddedNum = int.Parse(gc.data[cursor++]);
                    originalNeedFragment = int.Parse(gc.data[cursor++]);
                    // maxLevel sits between the fragment count and the attribute columns in the
                    // header row.
                    maxLevel = int.Parse(gc.data[cursor++]);
                    originalAttributeID1 = int.Parse(gc.data[cursor++]);
                    originalAttributeAddtion1 = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
                    originalAttributeID2 = int.Parse(gc.data[cursor++]);
                    originalAttributeAddtion2 = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
                }
            }
            else {
                DecorationUpgradeStage temp = new DecorationUpgradeStage() {
                    level = int.Parse(gc.data[cursor++]),
                    AddedId = int.Parse(gc.data[cursor++]),
                    AddedNum = int.Parse(gc.data[cursor++]),
                    NeedFragment = int.Parse(gc.data[cursor++]),
                    attributeID1 = int.Parse(gc.data[cursor++]),
                    attributeAddtion1 = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture),
                    attributeID2 = int.Parse(gc.data[cursor++]),
                    attributeAddtion2 = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture)
                };
                // A repeated stage level within one record makes Add throw ArgumentException.
                decorationStageConfigs.Add(temp.level, temp);
            }
            // Advances only after a row has been consumed; when the list runs out, start ends
            // equal to gcList.Count.
            start++;
        }
    }

    /// <summary>
    /// Level 1 always comes from the header, even if a stage row with level 1 exists. Other levels
    /// use that level's stage, and an absent stage yields 0; e.g. level 5 with stages only for 2 to
    /// 4 returns 0.
    /// </summary>
    public int GetUpgradePrice(int level)
    {
        if (level == 1) return originalAddedNum;
        var config = GetUpgradeStage(level);
        if (config != null)
        {
            if (config.AddedNum != 0)
                return config.AddedNum;
        }
        return 0;
    }

    /// <summary>
    /// Follows the same header-for-level-1 rule; both an absent stage and a stored 0 yield 0.
    /// </summary>
    public int GetUpgradeNeedFragment(int level)
    {
        if (level == 1) return originalNeedFragment;
        var config = GetUpgradeStage(level);
        if (config != null && config.NeedFragment != 0)
        {
            return config.NeedFragment;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 for an absent stage, which a caller cannot tell apart from a stage whose attribute
    /// id is 0.
    /// </summary>
    public int GetGetUpgradeAttributeID1(int level)
    {
        if (level == 1) return originalAttributeID1;
        var config = GetUpgradeStage(level);
        if (config != null)
            return config.attributeID1;
        return 0;
    }

    public int GetGetUpgradeAttributeID2(int level)
    {
        if (level == 1) return originalAttributeID2;
        var config = GetUpgradeStage(level);
        if (config != null)
        {
            return config.attributeID2;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0.0f when no stage has this level.
    /// </summary>
    public float GetUpgradeAttributeAddtion1(int level)
    {
        if (level == 1) return originalAttributeAddtion1;
        var config = GetUpgradeStage(level);
        if (config != null)
        {
            return config.attributeAddtion1;
        }
        return 0.0f;
    }

    public float GetUpgradeAttributeAddtion2(int level)
    {
        if (level == 1) return originalAttributeAddtion2;
        var config = GetUpgradeStage(level);
        if (config != null)
        {
            return config.attributeAddtion2;
        }
        return 0.0f;
    }

    /// <summary>
    /// Scans the stages, comparing each key to level, and returns null when none matches.
    /// </summary>
    private DecorationUpgradeStage GetUpgradeStage(int level)
    {
        foreach (var config in decorationStageConfigs)
        {
            if (level == config.Key)
                return config.Value;
        }
        return null;
    }
}

/// <summary>
/// One stage row of an upgrade record, stored in decorationStageConfigs under its level.
/// </summary>
public class DecorationUpgradeStage
{
    public int level;
    public int AddedId;
    public int AddedNum;
    public int NeedFragment;
    public int attributeID1;
    public float attributeAddtion1;
    public int attributeID2;
    public float attributeAddtion2;

    public DecorationUpgradeStage() { }

    public override string ToString()
    {
        // Starts as null, which string concatenation treats as empty text.
        string data = null;
        data += level.ToString() + ", ";
        data += AddedId.ToString() + ", ";
        data += AddedNum.ToString() + ", ";
        data += attributeID1.ToString() + ", ";
        data += attributeAddtion1.ToString() + ", ";
        data += attributeID2 + ", ";
        data += attributeAddtion2 + ", ";
        return data;
    }
}
