using System.Collections.Generic;

/// <summary>
/// Local config of one guide step in GuideManager.
/// </summary>
public class stGuide
{
    public int id;
    public int parentId;
    public List<int> sucessIds;
    public int max;
    public int end;
}
