/*
 * Uses the user center, never binds, and logs into the game server with empty first two arguments
 * and the SDK session.
 */
using UnityEngine;

public class MGPlatformHelper : PlatformHelper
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

    public override void LoginFinish(string session)
    {
        //使用session直接请求游戏服务器
        StateAccount.instance.LoginGame(string.Empty, string.Empty, session);
    }

}
