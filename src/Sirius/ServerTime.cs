using System;

/// <summary>
/// Server clock in Unix seconds: synced from each reply's field 5, then advanced by frame time.
/// Before the first sync it reads the local clock. Days and weeks (Monday first) follow the local
/// time zone.
/// </summary>
public static class ServerTime
{
    static double seconds_;

    public static bool isAvaiable { get; private set; }

    public static int CurrentSecond
    {
        get
        {
            return isAvaiable ? (int)seconds_ : (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }

    public static void SetSyncSecond(int sec)
    {
        seconds_ = sec;
        isAvaiable = true;
    }

    public static void AddTimeStep(float dt)
    {
        seconds_ += dt;
    }

    static DateTime LocalDate(int sec)
    {
        return DateTimeOffset.FromUnixTimeSeconds(sec).LocalDateTime.Date;
    }

    static int ToSecond(DateTime local)
    {
        return (int)new DateTimeOffset(local).ToUnixTimeSeconds();
    }

    /// <summary>
    /// Last second of the day that holds sec.
    /// </summary>
    public static int TodayEndTime(int sec)
    {
        return ToSecond(LocalDate(sec).AddDays(1)) - 1;
    }

    /// <summary>
    /// Last second of the week (Monday to Sunday) that holds sec.
    /// </summary>
    public static int WeekEndTime(int sec)
    {
        return ToSecond(LocalDate(sec).AddDays(8 - GetDayOfWeek(sec))) - 1;
    }

    public static bool IsToday(int sec)
    {
        return LocalDate(sec) == LocalDate(CurrentSecond);
    }

    /// <summary>
    /// 1 for Monday up to 7 for Sunday.
    /// </summary>
    public static int GetDayOfWeek(int sec)
    {
        int day = (int)LocalDate(sec).DayOfWeek;
        return day == 0 ? 7 : day;
    }

    /// <summary>
    /// Seconds left of the happy-time event, which lasts the first 7 days after registering.
    /// </summary>
    public static int GetHappyDurationTime()
    {
        return Math.Max(0, GameDataMng.UserInfo.registerTime + 604800 - CurrentSecond);
    }
}
