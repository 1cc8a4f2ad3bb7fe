/*
 * Plays the whole start-up path from the first scene in SceneTable: sign-in, nickname entry for a
 * new account, the first guide, the home page, starting an infinite run, the run's guide prompts,
 * a pause and the return to the main menu. Each step is a Program.Run command naming a UI path. It
 * goes after a Play.UntilShown or Play.Until wait, since scenes and panels appear only after
 * frames run. At the end it logs out and logs in again with an empty name and password plus the
 * platform id, and checks that the account carries the typed nickname.
 */
using System;
using Sirius.Protocol;
using UnityEngine;
using Xunit;

// The start as the host runs it: sign-in, a new player, the menus, a run and back.
public class StartTests
{
    static void Run(string command) { Program.Run(command); }

    [Fact]
    public void NewPlayerSignsInPlaysARunAndComesBackToTheMenus()
    {
        Play.Fresh();
        // Share is cleared, so the flow begins with no guide manager left from an earlier test.
        GuideManager.Share = null;
        var server = Play.Server();
        try
        {
            Application.LoadLevel(SceneTable.First);
            // Signed in through the platform stand-in; a new account gets the nickname panel.
            Play.Until(() => GameDataMng.UserInfo != null);
            Play.UntilShown("Anchorbottom/btnEnter");
            Run("type InputAccount Tester");
            Run("click btnEnter");
            Play.Until(() => Application.loadedLevelName == "MainMenu");
            Play.UntilShown("buttonConfirm");
            Run("click buttonConfirm");
            Play.UntilShown("Guide1/buttonknow");
            Run("click buttonknow");
            Play.UntilShown("Panel - HomePage(Clone)");

            Run("click m_enterStage");
            Play.UntilShown("InfiniteMode");
            Run("click InfiniteMode");
            Play.UntilShown("Grid/Template_Item(Clone)/ButtonItem");
            Run("click Grid/Template_Item(Clone)/ButtonItem");
            Play.UntilShown("ButtonStart");
            Run("click ButtonStart");
            Play.Until(() => Application.loadedLevelName == "PreLoading");
            Play.Until(() => Application.loadedLevelName == "ShootLevel_2_1");
            Play.UntilShown("m_mileageLabel");
            Play.Until(() => ShootManager.instance.IsRunning() && GameScore.Mileage > 5);
            Assert.Equal(((int)GameScore.Mileage).ToString(), GameObject.Find("m_mileageLabel").GetComponent<UILabel>().text);

            // The first run's guide stops time for each move, the last for the skill button; a pause after it resumes.
            foreach (var move in new[] { "swipe left", "swipe right", "swipe up", "click ButtonSkillLong" })
            {
                // Each guide step stops time by setting timeScale to 0; the move is sent only
                // then, and the loop waits for timeScale 1 before the next step.
                Play.Until(() => Time.timeScale == 0f);
                Run(move);
                Play.Until(() => Time.timeScale == 1f);
            }
            Assert.IsType<TornadoLauncher>(Arsenal.instance.equipedWeapon);
            Run("click m_pause");
            Run("click Button - Resume");
            float mileage = GameScore.Mileage;
            Play.Until(() => GameScore.Mileage > mileage + 10);

            Run("click m_pause");
            // Pausing sets timeScale to 0 at once, so this check needs no wait.
            Assert.Equal(0f, Time.timeScale);
            Run("click Button - MainMenu");
            Play.Until(() => Application.loadedLevelName == "MainMenu");
            Play.UntilShown("Panel - HomePage(Clone)");
            Assert.Empty(Play.Errors);

            // The new player was saved on the server.
            QueryManager.instance.Logout();
            var param = new CommDictParam();
            param.AddParam("name", "");
            param.AddParam("pass", "");
            param.AddParam("plat", PlatformHelper.PlatType.ToString());
            // Environment.UserName is sent as platid; the reply must carry the nickname typed at
            // the start.
            param.AddParam("platid", Environment.UserName);
            NetQuery got = null;
            QueryManager.instance.Query("AccountLogin", param, x => got = x, typeof(UserInfo));
            Play.Until(() => got != null);
            Assert.Equal("Tester", ((UserInfo)got.Ret_obj).Account);
        }
        finally { server.Stop(); }
    }
}
