/*
 * Base platform adapter whose defaults run login, logout, session lookup and the user center
 * through an Android Java helper class, send a finished login's session to the game server and
 * return to the GameStart scene after logout; subclasses override the NeedCenter and NeedBind
 * flags and the login hooks. Init must run before any imp call because it creates the static class
 * handle they all use.
 */
using UnityEngine;

public class PlatformHelper
{
    private float clientVersion;
    private string downloadUrl;
    /// <summary>
    /// Shared by this class and its subclasses but separate from the store helpers' own static
    /// handles; null until impInitSdk runs.
    /// </summary>
    private static AndroidJavaClass platHelperJavaClass;
    /// <summary>
    /// Defaults to tencent; PlatformFactory reads it only when it first builds the helper.
    /// </summary>
    public static PlatformType PlatType = PlatformType.tencent;

    public virtual bool NeedCenter //使用原始登陆方式使用
    {
        get
        { return false; }
    }

    public virtual bool NeedBind
    {
        get
        { return true; }
    }

    public virtual void Init()
    {
        impInitSdk();
    }

    public void SetUpdateInfo(float clientVersion, string downloadUrl)
    {
        this.clientVersion = clientVersion;
        this.downloadUrl = downloadUrl;
    }

    public virtual void CheckUpdate()
    {
        CheckUpdateSelf();
    }


    //自已的检测更新
    protected void CheckUpdateSelf()
    {
    }

    //不检测像新
    protected void NotCheckUpdate()
    {
    }


    public virtual void Login()
    {
        // Non-forced login; TencentPlatformHelper overrides this with the same call.
        impLogin(false);
    }

    /// <summary>
    /// 使用sdk直接登陆
    /// </summary>
    /// <param name="session"></param>
    public virtual void LoginFinish(string session)
    {
        //使用session直接请求游戏服务器
        StateAccount.instance.LoginGame(string.Empty, string.Empty, session);
    }

    public virtual bool IsLogin()
    {
        // Asks the Java side on each call; a null or empty session id counts as logged out.
        return !string.IsNullOrEmpty(GetSID());
    }

    public virtual string GetSID()
    {
        return impGetSID();
    }

    public virtual void QuickLogin()
    {
    }

    public virtual void Logout()
    {
        impLogout();
    }

    public virtual void LogoutFinish(string data)
    {
        SceneManager.Share.GotoNextScene("GameStart");
    }

    public virtual void SwitchAccount()
    {
    }

    public virtual void EnterUserCenter()
    {
        impEnterUserCenter();
    }

    public virtual void OnLogout()
    {
    }

    public virtual void Bind()
    {

    }

    public virtual void OnBind(string data)
    {

    }

    public virtual bool IsBind()
    {
        return false;
    }

    #region SDK方法
    protected void impInitSdk()
    {
        // Each Init creates a fresh handle before telling the SDK to initialise.
        platHelperJavaClass = new AndroidJavaClass("com.lorberen.platform.platHelper");
        platHelperJavaClass.CallStatic("InitSDK");
    }

    protected void impLogin(bool bForce)
    {
        platHelperJavaClass.CallStatic("Login", bForce);
    }

    protected void impLogout()
    {
        platHelperJavaClass.CallStatic("Logout");
    }

    protected string impGetSID()
    {
        return platHelperJavaClass.CallStatic<string>("GetSessionId");
    }

    protected void impEnterUserCenter()
    {
        platHelperJavaClass.CallStatic("EnterUserCenter");
    }

    protected bool impGetDebugMode()
    {
        return platHelperJavaClass.CallStatic<bool>("GetDebugMode");
    }

    public void SetExtraInfo(int id, string val = "")
    {
        platHelperJavaClass.CallStatic("SetExtraInfo",id,val);
    }

    #endregion

}
