using System;
using Sirius.Protocol;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared by the tests: a fresh engine with the host's scene table, a fresh data folder, the errors the
// game logged, and the server stand-in on a free loopback port.
static class Play
{
    public static readonly List<string> Errors = new List<string>();
    static bool hooked;

    public static void Fresh()
    {
        if (!hooked)
        {
            EngineHost.Log += (type, text) => { if (type == LogType.Error || type == LogType.Exception) Errors.Add(text); };
            SceneTable.Register();
            hooked = true;
        }
        EngineHost.Reset();
        EngineHost.DataRoot = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Errors.Clear();
        GameDataMng.UserInfo = null;
    }

    public static GameServerStandIn Server()
    {
        var server = new GameServerStandIn();
        server.Start(0);
        Environment.SetEnvironmentVariable("GAME_SERVER", "ws://127.0.0.1:" + server.Port);
        return server;
    }

    // Runs frames until done holds, at most 6000 frames (100 s of game time).
    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 6000 && !done(); i++)
        {
            EngineHost.Frame();
            Thread.Sleep(1);
        }
        Assert.True(done(), "timed out");
    }

    // Until the object is shown and its screen has started.
    public static void UntilShown(string name)
    {
        Until(() => GameObject.Find(name) != null);
        EngineHost.Frames(2);
    }

    public static NetQuery Login(string name)
    {
        NetQuery got = null;
        var param = new CommDictParam();
        param.AddParam("name", name);
        param.AddParam("pass", "pw");
        param.AddParam("deviceid", "dev");
        param.AddParam("plat", "0");
        param.AddParam("platid", "");
        QueryManager.instance.Query("AccountLogin", param, x => got = x, typeof(UserInfo));
        Until(() => got != null);
        return got;
    }

    // Logged in on the server stand-in as a new player who has seen the comic and the guides.
    public static GameServerStandIn Player()
    {
        Fresh();
        GuideManager.Share = null;
        var server = Server();
        GameDataMng.UserInfo = (UserInfo)Login("tester").Ret_obj;
        GameDataMng.UserInfo = new UserInfo("Tester") { finishComic = true, finishGuide = true };
        GuideManager.Share.FinishAllGuide();
        return server;
    }

    // In MainMenu on the screen that chooseModel names.
    public static GameServerStandIn Menus(int chooseModel)
    {
        var server = Player();
        GameRuntimeData.chooseModel = chooseModel;
        Application.LoadLevel("MainMenu");
        Until(() => UIStateManager.share != null && UIStateManager.share.mStateCurrent != null);
        EngineHost.Frames(10);
        return server;
    }
}
