/*
 * Works out a weapon's upgrade price from its level, using consecutive config rows: one header row
 * followed by stage rows keyed by level. GetCurStage finds the stage that covers a level. GetPrice
 * walks the stages up to that stage to decide which item is paid and how much. Both scans depend
 * on StageConfigs enumerating in ascending Level.
 */
using System;
using System.Collections.Generic;

public class WeaponUpgradeConfig
{
    public int WeaponID;
    public int BaseLevel;
    public int MaxLevel;
    public int OrigID;
    public int OrigNum;
    public int MaxCost;

    public Dictionary<int, WeaponUpgradeStage> StageConfigs = new Dictionary<int, WeaponUpgradeStage>();

    public WeaponUpgradeConfig()
    {
    }

    /// <summary>
    /// Consumes rows from start onward and leaves start on the first row it did not use, so the
    /// next construction can continue from there. Column 0 sets the row kind. A value of 0 or more
    /// is a header with weapon id, OrigID, OrigNum, BaseLevel, MaxLevel and MaxCost. A value below
    /// 0 is a stage with Level, AddedID, AddedNum, FixedID and FixedNum, starting at column 1. Two
    /// stages with the same Level make Dictionary.Add throw.
    /// </summary>
    public WeaponUpgradeConfig(List<DataConfig> gcList, ref int start)
    {
        bool headerRead = false;
        while (start < gcList.Count)
        {
            DataConfig gameConfig = gcList[start];

            int j = 0;
            int id = int.Parse(gameConfig.data[j++]);

            if (id >= 0)
            {
                // A header that comes after the first header or after stages starts the next
                // weapon, so the loop stops without consuming it.
                if (this.StageConfigs.Count > 0 || headerRead)
                {
                    break;
                }

                headerRead = true;
                this.WeaponID = id;
                this.OrigID = int.Parse(gameConfig.data[j++]);
                this.OrigNum = int.Parse(gameConfig.data[j++]);
                this.BaseLevel = int.Parse(gameConfig.data[j++]);
                this.MaxLevel = int.Parse(gameConfig.data[j++]);
                this.MaxCost = int.Parse(gameConfig.data[j++]);
            }
            else
            {
                WeaponUpgradeStage star = new WeaponUpgradeStage
                {
                    Level = int.Parse(gameConfig.data[j++]),
                    AddedID = int.Parse(gameConfig.data[j++]),
                    AddedNum = int.Parse(gameConfig.data[j++]),
                    FixedID = int.Parse(gameConfig.data[j++]),
                    FixedNum = int.Parse(gameConfig.data[j++])
                };

                this.StageConfigs.Add(star.Level, star);
            }

            start += 1;
        }
    }

    /// <summary>
    /// Returns false, with id 0 and price 0, when level is below every stage. Example: OrigID 100
    /// with stages at levels 1 and 5, both AddedID 100, with AddedNum 10 and 20 and no fixed
    /// amounts. Level 3 gives 2 times 10 = 20. Level 6 first adds 3 times 10 + 20 = 50 at stage 1,
    /// then 1 times 20 at stage 5, giving 70.
    /// </summary>
    public bool GetPrice(int level, out int id, out int price)
    {
        WeaponUpgradeStage curStar = GetCurStage(level);
        if (curStar == null)
        {
            id = 0;
            price = 0;
            return false;
        }

        id = this.OrigID;
        price = 0;
        if (curStar.FixedNum > 0)
        {
            id = curStar.FixedID;
            price = curStar.FixedNum;
        }
        else
        {
            List<int> arrLevel = new List<int>(this.StageConfigs.Keys);

            for (int n = 0; n < arrLevel.Count; n++)
            {
                if (arrLevel[n] > curStar.Level)
                {
                    break;
                }

                WeaponUpgradeStage star = this.StageConfigs[arrLevel[n]];
                // When the paid item changes between stages, the amount gathered so far is
                // dropped, so only the cost in the latest item counts.
                if (id != star.GetID())
                {
                    price = 0;
                    id = star.GetID();
                }

                if (star.IsFixed())
                {
                    price = star.FixedNum;
                    continue;
                }

                int n_next = n + 1;
                if (n_next < arrLevel.Count)
                {
                    WeaponUpgradeStage starNext = this.StageConfigs[arrLevel[n_next]];
                    if (level < starNext.Level)
                    {
                        price += (level - star.Level) * star.AddedNum;
                    }
                    else
                    {
                        // If the next stage is fixed, its amount replaces the running price
                        // instead of adding to it.
                        if (starNext.IsFixed())
                        {
                            price = starNext.GetNum();
                        }
                        else
                        {
                            price += (starNext.Level - star.Level - 1) * star.AddedNum + starNext.GetNum();
                        }
                    }
                }
                else
                {
                    price += (level - star.Level) * star.AddedNum;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the last stage whose Level is at or below level, stopping at the first higher one.
    /// Returns null when level is under the first stage.
    /// </summary>
    public WeaponUpgradeStage GetCurStage(int level)
    {
        WeaponUpgradeStage curStar = null;
        foreach (KeyValuePair<int, WeaponUpgradeStage> kvp in this.StageConfigs)
        {
            if (level >= kvp.Value.Level)
            {
                curStar = kvp.Value;
            }
            else
            {
                break;
            }
        }

        return curStar;
    }
}
