/// <summary>
/// State of the run as ShootManager sees it.
/// </summary>
public enum ShootStatus
{
    Idle,
    Running,
    Transition,
    Dead,
    Final
}
