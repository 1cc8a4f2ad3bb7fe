using System.Collections.Generic;

/// <summary>
/// Query parameters, sent as a map of strings; numbers travel as their decimal text.
/// </summary>
public class CommDictParam : Dictionary<string, string>
{
    public void AddParam(string key, string value)
    {
        this[key] = value;
    }

    public void AddParam(string key, int value)
    {
        this[key] = value.ToString();
    }
}
