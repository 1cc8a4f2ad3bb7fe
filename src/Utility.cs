using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Small helpers shared by the menus and the weapons. Dates follow ServerTime in local time.
/// </summary>
public static class Utility
{
    public enum BOOLEANSTATE
    {
        False,
        True,
    }

    static DateTime Now()
    {
        return DateTimeOffset.FromUnixTimeSeconds(ServerTime.CurrentSecond).LocalDateTime;
    }

    /// <summary>
    /// Damage factor against enemies: a costume whose effect type is 2 adds its strength in percent.
    /// </summary>
    public static float HarmRate()
    {
        if (GameRuntimeData.GetCostumeAdditionalEffectType() == 2)
            return 1f + GameRuntimeData.GetCostumeAdditonalEffectStrength() * 0.01f;
        return 1f;
    }

    /// <summary>
    /// A web reply succeeded when its "code" is 0.
    /// </summary>
    public static bool WebSucceed(JsonData msg)
    {
        return msg.ContainsKey("code") && (int)msg["code"] == 0;
    }

    /// <summary>
    /// Joins one random entry of each column of the nickname table.
    /// </summary>
    public static string GetRandomName(List<List<string>> names)
    {
        string name = string.Empty;
        for (int col = 0; col < names[0].Count; col++)
        {
            List<string> parts = new List<string>();
            foreach (List<string> row in names)
            {
                if (col < row.Count && row[col] != string.Empty)
                    parts.Add(row[col]);
            }
            if (parts.Count > 0)
                name += parts[GameDataMng.Random.Next(parts.Count)];
        }
        return name;
    }

    public static string GetRandomIconName()
    {
        return "boy" + GameDataMng.Random.Next(1, 6);
    }

    /// <summary>
    /// Save path of an account's file; with an empty account, the folder of all accounts.
    /// </summary>
    public static string GetAccountPath(string account)
    {
        return "Account/" + account;
    }

    public static int GetDaysOfNowMonth()
    {
        DateTime now = Now();
        return DateTime.DaysInMonth(now.Year, now.Month);
    }

    public static int GetTheDayOfNowMonth()
    {
        return Now().Day;
    }

    /// <summary>
    /// Time left until the weekly version change at the end of the week.
    /// </summary>
    public static TimeSpan GetTimeToNextVersion()
    {
        int now = ServerTime.CurrentSecond;
        return TimeSpan.FromSeconds(ServerTime.WeekEndTime(now) + 1 - now);
    }

    /// <summary>
    /// True when the last login fell in an earlier month.
    /// </summary>
    public static bool IsFirstLandThisMonth()
    {
        DateTime last = DateTimeOffset.FromUnixTimeSeconds(GameDataMng.UserInfo.LastLoginTime).LocalDateTime;
        DateTime now = Now();
        return last.Year != now.Year || last.Month != now.Month;
    }

    /// <summary>
    /// Free energy windows: 12:00-14:00 and 18:00-20:00.
    /// </summary>
    public static bool IsRewardPowerTime1()
    {
        int hour = Now().Hour;
        return hour >= 12 && hour < 14;
    }

    public static bool IsRewardPowerTime2()
    {
        int hour = Now().Hour;
        return hour >= 18 && hour < 20;
    }

    /// <summary>
    /// Draws one entry of a DrawConfig by its ratio: type gets the item id, the count is returned.
    /// </summary>
    public static int Draw(int config, ref int type)
    {
        List<DrawConfig.config> ratios = GameDataMng.GameInfo.DrawConfig[config].Ratios;
        int total = 0;
        foreach (DrawConfig.config c in ratios)
            total += c.Ratio;
        int pick = GameDataMng.Random.Next(total);
        foreach (DrawConfig.config c in ratios)
        {
            pick -= c.Ratio;
            if (pick < 0)
            {
                type = c.ID;
                return c.Number;
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs onEnough when the player has price diamonds, otherwise offers the diamond shop.
    /// </summary>
    public static void CheckDiamond(GameObject root, int price, Action onEnough)
    {
        if (UserInfoUtil.CheckDiamond(price))
        {
            onEnough();
            return;
        }
        UIMessageBox.Create(root, new MessageBoxData("钻石不足，是否去充值"), delegate (int n)
        {
            if (n == MessageBoxData.OK)
                UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
        });
    }
}
