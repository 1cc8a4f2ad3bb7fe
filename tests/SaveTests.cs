/*
 * Checks the settings and the login history written to local storage by saving them, reading them
 * back and comparing. Each test begins with Play.Fresh and AppInfo.Get().Init() before any save or
 * load. The history test adds alice, bob, then alice again, and expects alice first and listed
 * only once.
 */
using System.Linq;
using Xunit;

// What the game keeps on this machine: the settings and the login history.
public class SaveTests
{
    [Fact]
    public void SettingsComeBackAfterSave()
    {
        Play.Fresh();
        AppInfo.Get().Init();
        var setting = new Setting();
        setting.SetMusic(false);
        setting.SetAudio(true);
        setting.SetRate(0.3f);
        setting.SetAutoLogin(false);
        setting.Save();

        var back = Setting.Load();
        Assert.False(back.IsMusicEnable());
        Assert.True(back.IsAudioEnable());
        Assert.Equal(0.3f, back.xRate);
        Assert.False(back.IsAutoLogin());
    }

    [Fact]
    public void LoginHistoryKeepsTheLatestAccountFirstOnce()
    {
        Play.Fresh();
        AppInfo.Get().Init();
        LoginHistory.Instance().SetInfo("alice");
        LoginHistory.Instance().SetInfo("bob");
        LoginHistory.Instance().SetInfo("alice");

        // Reading the History file directly checks what was written, not only the in-memory
        // instance.
        var back = GameSaveLoadMng.loadStringFromFile<LoginHistory>("History");
        Assert.Equal(new[] { "alice", "bob" }, back.accounts.Take(2));
        Assert.Single(back.accounts, a => a == "alice");
        Assert.Equal("alice", LoginHistory.Instance().GetInfo());
    }
}
