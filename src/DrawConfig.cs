/*
 * Holds one draw entry: an ID and Type followed by a variable number of triples, each read as ID,
 * Number and Ratio into the nested config class.
 */
using System;
using System.Collections.Generic;

public class DrawConfig
{
    public int ID;
    public int Type;
    public List<config> Ratios = new List<config>();
    public DrawConfig() { }

    /// <summary>
    /// After ID and Type, the remaining columns are consumed three at a time; e.g.
    /// [7,1,100,2,50,101,1,30] gives (100,2,50) and (101,1,30).
    /// </summary>
    public DrawConfig(DataConfig gc)
    {
        int cursor = 0;
        ID = int.Parse(gc.data[cursor++]);
        Type = int.Parse(gc.data[cursor++]);
        while (cursor < gc.data.Count)
        {
            Ratios.Add(AddRatio(gc, ref cursor));
        }
    }

    config AddRatio(DataConfig gc, ref int start)
    {
        config c = new config() {
            ID = int.Parse(gc.data[start++]),
            Number = int.Parse(gc.data[start++]),
            Ratio = int.Parse(gc.data[start++])
        };
        return c;
    }

    public class config
    {
        public int ID;
        public int Number;
        public int Ratio;
    }
}
