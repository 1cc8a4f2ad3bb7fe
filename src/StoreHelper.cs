using System;
using LitJson;
using UnityEngine;

/// <summary>
/// In-app purchase base. getInstance makes the helper of PlatformHelper.PlatType (as
/// PlatformFactory does for login); a subclass's LocalBuy hands the order to its platform SDK,
/// whose answer comes back through MainManager's OnPay* callbacks. A paid order is confirmed
/// with the pay server (GAME_PAY_SERVER) before any diamonds are granted.
/// </summary>
public class StoreHelper : MonoBehaviour
{
    static StoreHelper instance;
    static readonly string confirmUrl = Environment.GetEnvironmentVariable("GAME_PAY_SERVER");

    protected string orderId;

    public static StoreHelper getInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("StoreHelper");
            DontDestroyOnLoad(go);
            switch (PlatformHelper.PlatType)
            {
                case PlatformType.zy:
                    instance = go.AddComponent<ZYStoreHelper>();
                    break;
                case PlatformType.wg:
                    instance = go.AddComponent<WGStoreHelper>();
                    break;
                case PlatformType.mg:
                    instance = go.AddComponent<MGStoreHelper>();
                    break;
                case PlatformType.baidu:
                    instance = go.AddComponent<BaiduStoreHelper>();
                    break;
                case PlatformType.tencent:
                    instance = go.AddComponent<TencentStoreHelper>();
                    break;
                case PlatformType.eg:
                    instance = go.AddComponent<EGStoreHelper>();
                    break;
                default:
                    instance = go.AddComponent<AppStoreHelper>();
                    break;
            }
            instance.Init();
        }
        return instance;
    }

    public virtual void Init()
    {
    }

    /// <summary>
    /// pid is the price; the order id is the one UIChargeItem made for the charge request.
    /// </summary>
    public void Buy(string pid)
    {
        orderId = GameRuntimeData.orderId;
        LocalBuy(pid, orderId);
    }

    protected virtual void LocalBuy(string pid, string order_id)
    {
    }

    public virtual void OnSucceed(string note)
    {
        ConfirmOrder(orderId);
    }

    public virtual void OnCanceled(string note)
    {
        UIMessageBox.Create(note);
    }

    public virtual void OnFailed(string note)
    {
        UIMessageBox.Create(note);
    }

    protected void ConfirmOrder(string id)
    {
        JsonData body = new JsonData();
        body["orderId"] = id;
        WebRequestManager.getInstance().Post(confirmUrl, body, ConfirmCallback);
    }

    /// <summary>
    /// The pay server's answer: on success its "diamond" count is granted and saved.
    /// </summary>
    protected virtual void ConfirmCallback(JsonData msg)
    {
        if (!Utility.WebSucceed(msg))
            return;
        int diamond = (int)msg["diamond"];
        UserInfoUtil.AddDiamond(diamond);
        GameDataMng.UserInfo.activityRecordInfo.totalityChargeDiamond += diamond;
        GameDataMng.UserInfo.activityRecordInfo.isFirstRecharge = true;
        GameRuntimeData.diamondChange = true;
        TalkingDataHelper.OnChargeSuccess((string)msg["orderId"]);
        UserInfoUtil.Save();
        if (UIStateManager.share)
        {
            UIStateManager.share.ShowCommon(true);
            UIStateManager.share.RefreshCharge();
        }
    }
}
