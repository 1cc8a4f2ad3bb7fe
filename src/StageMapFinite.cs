/// <summary>
/// Chapter map of the finite stages; UserInfo.stageMapFinite starts at 1.
/// </summary>
public enum StageMapFinite
{
    Map1 = 1,
    Map2,
    Map3
}
