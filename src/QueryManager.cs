/*
 * Unity component that owns a NetManager, sets up its logging and server-error hook, and drives it
 * every frame from Update. Game code sends requests through Query, which forwards to NetManager
 * and turns any exception into a logged error and a null result. Server errors reach OnServerError
 * before the request's own callback and are shown as single-button message boxes; a need-login
 * result also returns the player to the GameStart scene. Update also advances ServerTime, opens
 * one retry dialog once automatic reconnects are used up, and shows a waiting indicator after 800
 * ms without traffic.
 */
using System;
using UnityEngine;
using System.IO;
using Sirius.Protocol;

public class QueryManager : MonoBehaviour
{
    #region Net_Constat

    /// <summary>
    /// Result code of a successful reply. Codes of kNetErr_SysBase and above are handled as server
    /// errors by OnServerError, while NetManager uses -1 for a connection failure or timeout and -2
    /// for an unparseable reply.
    /// </summary>
    public const int kNetErr_Success = 0;

    /// <summary>
    /// 系统错误
    /// </summary>
    public const int kNetErr_SysBase = 1000;

    /// <summary>
    /// 需重登录
    /// </summary>
    public const int kNetErr_NeedLogin = 1001;

    /// <summary>
    /// 超时
    /// </summary>
    public const int kNetErr_Timeout = 1002;

    /// <summary>
    /// 非法请求
    /// </summary>
    public const int kNetErr_IllegalRequest = 1003;

    /// <summary>
    /// 参数错误
    /// </summary>
    public const int kNetErr_IllegalParameter = 1004;

    /// <summary>
    /// 未知命令
    /// </summary>
    public const int kNetErr_UnKnownCmd = 1005;

    /// <summary>
    /// 服务端异常
    /// </summary>
    public const int kNetErr_Exception = 1006;

    /// <summary>
    /// 版本不符，客户端需要更新
    /// </summary>
    public const int kNetErr_ClientNeedUpdate = 1009;

    #endregion

    float next_get_time_;

    NetManager netManager;

    /// <summary>
    /// The retry dialog now on screen; while it is non-null, Update will not open a second one
    /// until the player answers.
    /// </summary>
    UIMessageBox ui_msgbox_ = null;

    /// <summary>
    /// Waiting indicator, created by ShowUIWait the first time it must be shown and afterwards only
    /// shown or hidden.
    /// </summary>
    UIConenctWaiting uiWaiting = null;

    public static QueryManager instance
    {
        get
        {
            return MainManager.getInstance().QueryMgr_;
        }
    }

    public SirusUserInfo UserInfo
    {
        get
        {
            return netManager.root_user_info;
        }
    }

    /// <summary>
    /// Uses the built-in address unless the GAME_SERVER environment variable is set, in which case
    /// its value is used.
    /// </summary>
    public void Init()
    {
        string http;
        http = "ws://203.0.113.10:910";
        http = Environment.GetEnvironmentVariable("GAME_SERVER") ?? http;

        Init(http);
    }

    /// <summary>
    /// Calling this again replaces the connection: the old NetManager is disposed first, which
    /// closes its socket, and its pending requests are not moved to the new one.
    /// </summary>
    public void Init(string address)
    {
        if (netManager != null)
        {
            netManager.Dispose();
            netManager = null;
        }

        netManager = new NetManager();
        netManager.log_function_ = Debug.Log;
        // NetManager calls this hook for each reply it parses, before the request's own callback.
        netManager.qry_err_handler_ = OnServerError;
        netManager.Init(address);
    }

    void OnServerError(NetQuery qry)
    {
        // Only 1001, 1006 and other codes of 1000 or more show a box; results below 1000, such as
        // -1 or -2 from NetManager, are left to the request's callback. Because 1001 and 1006 are
        // tested first, kNetErr_ClientNeedUpdate (1009) falls into the last branch and shows the
        // server's message.
        if (qry.Ret == kNetErr_NeedLogin) 
        {
            MessageBoxData msgBoxData = new MessageBoxData();
            msgBoxData.body = "需要重新登录!";
            msgBoxData.Single = true;
            // Whatever button is pressed, the player is sent back to the GameStart scene.
            UIMessageBox.Create(msgBoxData, (y) =>
            {
                //登出
                SceneManager.Share.GotoNextScene("GameStart");
            });
        }
        else if(qry.Ret == kNetErr_Exception)
        {
            MessageBoxData msgBoxData = new MessageBoxData();
            msgBoxData.body = "服务器执行错误!";
            msgBoxData.Single = true;
            UIMessageBox.Create(msgBoxData, (y) =>
            {

            });
        }
        else if (qry.Ret >= kNetErr_SysBase)
        {
            MessageBoxData msgBoxData = new MessageBoxData();
            msgBoxData.body = qry.Err_msg;
            msgBoxData.Single = true;
            UIMessageBox.Create(msgBoxData, (y) =>
            {

            });
        }
    }

    /// <summary>
    /// Returns null instead of throwing when NetManager rejects the call, for example for an empty
    /// name or a call from a thread other than the one that ran Init, so callers must check for
    /// null.
    /// </summary>
    public NetQuery Query(string name, object content, System.Action<NetQuery> executor, System.Type retType = null)
    {
        try
        {
            return netManager.Query(name, content, executor, retType);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        return null;
    }

    public void Logout()
    {
        netManager.Logout();
    }

    private void Update()
    {
        // Processes received messages, sends, timeouts and reconnects first, so the checks below
        // see this frame's state.
        netManager.Update(Time.deltaTime);

        // Unscaled time keeps server time advancing while the game's time scale is paused or
        // slowed.
        if (ServerTime.isAvaiable)
            ServerTime.AddTimeStep(Time.unscaledDeltaTime);


        if (ui_msgbox_ == null)
        {
            // True only after NetManager has used up its automatic reconnect attempts with
            // requests still pending; the dialog's answer decides whether to retry or fail them
            // all.
            if (netManager.isNetworkError)
            {
                MessageBoxData msgBoxData = new MessageBoxData();
                msgBoxData.body = "网络错误, 是否重试?";
                ui_msgbox_ = UIMessageBox.Create(SceneState.mUIRoot, msgBoxData, (x) =>
                {
                    ui_msgbox_ = null;

                    // A button result of 1 means retry; any other result fails every pending
                    // request.
                    netManager.HandleNetworkError(x == 1);

                });
            }
        }

        // Wait_Time is milliseconds since the socket last saw activity, so the indicator appears
        // only after 800 ms of silence while connecting or while a reply is awaited; a reply that
        // arrives within 300 ms never shows it.
        if (netManager.isConnecting && netManager.Wait_Time > 800)
        {
            ShowUIWait(true);
        }
        else
        {
            ShowUIWait(false);
        }
    }

    void OnDestroy()
    {
        // Closes the socket and detaches the receive handler.
        netManager.Dispose();
    }

    /// <summary>
    /// Creates the indicator only when it must be shown, and afterwards calls SetActive only when
    /// the active state differs, not on every frame.
    /// </summary>
    void ShowUIWait(bool value)
    {
        if(uiWaiting == null)
        {
            if (value)
            {
                uiWaiting = UIConenctWaiting.Create(null);
            }
        }
        else
        {
            if(uiWaiting.gameObject.activeSelf != value)
            {
                uiWaiting.gameObject.SetActive(value);
            }
        }
    }
}
