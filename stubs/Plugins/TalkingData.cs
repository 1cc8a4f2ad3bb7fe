// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount, TDGAItem, TDGAMission,
// TDGAVirtualCurrency): sends nothing, only logs what it is told.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AccountType { REGISTERED }

public static class TalkingDataGA
{
    internal static void Log(string text) { Debug.Log("TalkingData: " + text); }

    public static void OnStart(string appId, string channelId) { Log("OnStart " + appId + " " + channelId); }
    public static void OnEnd() { Log("OnEnd"); }
    public static void OnKill() { Log("OnKill"); }
    public static string GetDeviceId() { return SystemInfo.deviceUniqueIdentifier; }
    public static void SetVerboseLogDisabled() { Log("SetVerboseLogDisabled"); }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Log("OnEvent " + actionId + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}

public class TDGAAccount
{
    readonly string id;

    TDGAAccount(string id) { this.id = id; }

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Log("SetAccount " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountName(string name) { TalkingDataGA.Log(id + " SetAccountName " + name); }
    public void SetLevel(int level) { TalkingDataGA.Log(id + " SetLevel " + level); }
    public void SetAccountType(AccountType type) { TalkingDataGA.Log(id + " SetAccountType " + type); }
    public void SetGameServer(string server) { TalkingDataGA.Log(id + " SetGameServer " + server); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int number, double price) { TalkingDataGA.Log("OnPurchase " + item + " x" + number + " " + price); }
    public static void OnUse(string item, int number) { TalkingDataGA.Log("OnUse " + item + " x" + number); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { TalkingDataGA.Log("Mission OnBegin " + missionId); }
    public static void OnCompleted(string missionId) { TalkingDataGA.Log("Mission OnCompleted " + missionId); }
    public static void OnFailed(string missionId, string cause) { TalkingDataGA.Log("Mission OnFailed " + missionId + " " + cause); }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Log("OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    }

    public static void OnChargeSuccess(string orderId) { TalkingDataGA.Log("OnChargeSuccess " + orderId); }
    public static void OnReward(double amount, string reason) { TalkingDataGA.Log("OnReward " + amount + " " + reason); }
}
