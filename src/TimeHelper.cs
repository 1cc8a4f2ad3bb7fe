/// <summary>
/// Countdown text for the header, e.g. 599 seconds gives "09:59".
/// </summary>
public static class TimeHelper
{
    public static string Format(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }
}
