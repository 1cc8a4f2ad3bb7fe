/// <summary>
/// Play mode of a run: finite stages with missions, the endless run, and the manual and plot modes.
/// </summary>
public enum StageModeType
{
    Finite,
    Infinite,
    Manual,
    Plot
}
