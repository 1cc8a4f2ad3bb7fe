/// <summary>
/// Source of a score fly-up.
/// </summary>
public enum ScoreFrom
{
    enemy,
    obstacle
}
