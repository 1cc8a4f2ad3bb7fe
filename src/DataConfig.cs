/*
 * Holds one parsed table row as a list of column strings, which each data class reads by position.
 */
using System.Collections.Generic;

public class DataConfig {

    public List<string> data { get; set; }

    public DataConfig() { }

    public override string ToString()
    {
        string ToString = string.Empty;

        foreach(string d in data)
        {
            ToString += d + ",";
        }

        return ToString;
    }
}
