/*
 * Default platform variant: asks for the user center, skips binding, logs in without forcing,
 * leaves QuickLogin empty and sends the SDK session straight to the game server.
 */
using UnityEngine;
using UnityEngine.UI;

public class TencentPlatformHelper : PlatformHelper
{
    public override bool NeedCenter
    {
        get
        { return true; }
    }

    public override bool NeedBind
    {
        get
        { return false; }
    }

    public override void Login()
    {
        impLogin(false);
    }

    public override void QuickLogin()
    {
    }

    /// <summary>
    /// 使用sdk直接登陆
    /// </summary>
    /// <param name="session"></param>
    public override void LoginFinish(string session)
    {
        //使用session直接请求游戏服务器
        StateAccount.instance.LoginGame(string.Empty, string.Empty, session);
    }
}
