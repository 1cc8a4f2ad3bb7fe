/// <summary>
/// Tab ids of StateTask.SwitchPanel.
/// </summary>
public static class UITaskSort
{
    public const int Daily = 0;
}
