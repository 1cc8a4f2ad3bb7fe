/*
 * Exercises the client's query layer against a local server started by Play.Server: a user saved
 * and read back on the next login, a leaderboard commit seen after a refresh, and the error paths
 * for an unknown query and for a stopped server. Each test resets game state with Play.Fresh
 * before starting the server. Replies arrive as callbacks, so the tests poll with Play.Until until
 * a callback has set a local flag. The server is stopped in finally, so a failed assertion does
 * not leave it running; the last test stops it itself, before its save.
 */
using System.Collections.Generic;
using System.Linq;
using Sirius.Protocol;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    [Fact]
    public void SavedUserComesBackOnTheNextLogin()
    {
        Play.Fresh();
        var server = Play.Server();
        try
        {
            var first = Play.Login("alice");
            Assert.Equal(0, first.Ret);
            GameDataMng.UserInfo = (UserInfo)first.Ret_obj;
            // The first login of this name comes back with no account set.
            Assert.True(string.IsNullOrEmpty(GameDataMng.UserInfo.Account));

            var user = new UserInfo("Alice") { Gold = 1234 };
            for (int i = 0; i < 300; i++) user.userItems[1000 + i] = i;
            GameDataMng.UserInfo = user;
            // With 300 items in userItems, the serialized user is larger than 1024 bytes, so the
            // save and reload carry a payload over a kilobyte.
            Assert.True(TSirius.SerializeObject(user).Length > 1024);
            bool saved = false;
            UserInfoUtil.Save(() => saved = true);
            Play.Until(() => saved);

            // After the logout, the values checked below come from the reply to a second login,
            // not from GameDataMng.
            QueryManager.instance.Logout();
            var again = (UserInfo)Play.Login("alice").Ret_obj;
            Assert.Equal("Alice", again.Account);
            Assert.Equal(1234, again.Gold);
            Assert.Equal(user.userItems, again.userItems);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void CommittedScoreShowsOnTheLeaderboard()
    {
        Play.Fresh();
        var server = Play.Server();
        try
        {
            Assert.Equal(0, Play.Login("bob").Ret);
            bool committed = false;
            var param = new CommDictParam();
            param.AddParam("uid", "u-bob");
            param.AddParam("nick", "Bob");
            param.AddParam("icon", "boy1");
            param.AddParam("tbl", (int)Leaderboard.Office);
            param.AddParam("score", 4321);
            QueryManager.instance.Query("RankCommit", param, x => committed = x.Ret == 0, null);
            Play.Until(() => committed);

            // The refresh answers later, so the test polls until the entry appears rather than
            // reading the list at once.
            GameDataMng.ServerInfo.RefreshLeaderboard(Leaderboard.Office);
            Play.Until(() => GameDataMng.ServerInfo.GetLeaderboard(Leaderboard.Office).Any(r => r.Uid == "u-bob"));
            Assert.Equal(4321, GameDataMng.ServerInfo.GetLeaderboard(Leaderboard.Office).First(r => r.Uid == "u-bob").Score);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void UnknownQueryReachesTheErrorHandler()
    {
        Play.Fresh();
        var server = Play.Server();
        try
        {
            // The test looks for the error handler's message box in the scene, so a UI root object
            // is created first.
            SceneState.mUIRoot = new GameObject("UIRoot");
            NetQuery got = null;
            QueryManager.instance.Query("NoSuchQuery", new CommDictParam(), x => got = x);
            Play.Until(() => got != null);
            // Only the range is checked: any code at or above kNetErr_SysBase passes.
            Assert.True(got.Ret >= QueryManager.kNetErr_SysBase);
            var box = Object.FindObjectOfType<UIMessageBox>();
            Assert.NotNull(box);
            Assert.Equal(got.Err_msg, box.mdata.body);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void ServerGoneEndsInTheNetworkErrorDialog()
    {
        Play.Fresh();
        var server = Play.Server();
        SceneState.mUIRoot = new GameObject("UIRoot");
        GameDataMng.UserInfo = (UserInfo)Play.Login("carol").Ret_obj;
        // The server is stopped before the save, so the request fails and the test waits for the
        // retry dialog with the text it expects.
        server.Stop();
        UserInfoUtil.Save();
        Play.Until(() => Object.FindObjectOfType<UIMessageBox>() != null);
        Assert.Equal("网络错误, 是否重试?", Object.FindObjectOfType<UIMessageBox>().mdata.body);
    }
}
