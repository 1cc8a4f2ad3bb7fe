/*
 * Thin gate in front of the TalkingDataGA analytics SDK: every call is forwarded only while
 * TDLevel is at least 100 and is otherwise a no-op. Methods that return SDK objects return null
 * when forwarding is off. Lowering TDLevel below 100 at runtime disables all later calls at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkingDataHelper
{
    /// <summary>
    /// The default of 100 meets the threshold, so forwarding is on unless this is changed.
    /// </summary>
    public static int TDLevel = 100;

    static bool EnableExport
    {
        get
        {
            return TDLevel >= 100;
        }
    }
    /// <summary>
    /// Returns null when forwarding is off, so callers must handle a missing device id.
    /// </summary>
    public static string GetDeviceId()
    {
        string deviceInfo = null;
        if (EnableExport)
        {
            deviceInfo = TalkingDataGA.GetDeviceId();
        }
        return deviceInfo;
    }
    /// <summary>
    /// Forwards the application id and channel to the SDK's start call; later events depend on this
    /// having run while forwarding was enabled.
    /// </summary>
    public static void OnStart(string appID, string channelId)
    {
        if (EnableExport)
        {
            TalkingDataGA.OnStart(appID, channelId);
        }
    }
    public static void OnEnd()
    {
        if (EnableExport)
        {
            TalkingDataGA.OnEnd();
        }

    }
    public static void OnKill()
    {
        if (EnableExport)
        {
            TalkingDataGA.OnKill();
        }
    }
    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        if (EnableExport)
        {
            TalkingDataGA.OnEvent(actionId, parameters);
        }
    }
    public static void SetVerboseLogDisabled()
    {
        if (EnableExport)
        {
            TalkingDataGA.SetVerboseLogDisabled();
        }
    }

    /// <summary>
    /// Sets the account.
    /// 
    /// Sets the account for analysis. 
    /// If you already have your player account management system, 
    /// you can use TalkingDataGA.OnRegister() instead.
    /// </summary>
    /// <returns>The account.</returns>
    /// <param name="accountId">Account identifier.</param>
    public static TDGAAccount SetAccount(string accountId)
    {
        TDGAAccount account = null;
        if (EnableExport)
        {
            account = TDGAAccount.SetAccount(accountId);
        }
        return account;
    }


    /// <summary>
    /// Reports an item bought with virtual currency, passing quantity and price straight through.
    /// </summary>
    public static void OnPurchaseItem(string item, int itemNumber, double priceInVirtualCurrency)
    {
        if (EnableExport)
        {
            TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
        }
    }

    public static void OnUseItem(string item, int itemNumber)
    {
        if (EnableExport)
        {
            TDGAItem.OnUse(item, itemNumber);
        }
    }

    public static void OnBeginMission(string missionId)
    {
        if (EnableExport)
        {
            TDGAMission.OnBegin(missionId);
        }
    }
    public static void OnCompletedMission(string missionId)
    {
        if (EnableExport)
        {
            TDGAMission.OnCompleted(missionId);
        }
    }
    public static void OnFailedMission(string missionId, string failedCause)
    {
        if (EnableExport)
        {
            TDGAMission.OnFailed(missionId, failedCause);
        }
    }

    /// <summary>
    /// Pairs with OnChargeSuccess through the same orderId; only the request is reported here.
    /// </summary>
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        if (EnableExport)
        {
            TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
        }
    }

    public static void OnChargeSuccess(string orderId)
    {
        if (EnableExport)
        {
            TDGAVirtualCurrency.OnChargeSuccess(orderId);
        }
    }
    /// <summary>
    /// Reports virtual currency granted for the given reason.
    /// </summary>
    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        if (EnableExport)
        {
            TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
        }
    }

}
