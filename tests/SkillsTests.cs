/*
 * Runs challenge stage 1 once for each costume id, equips that costume, presses the skill button
 * and checks that the equipped weapon becomes a Launcher whose base id matches the costume's
 * additionalSkillID. The mission count read before the press is the baseline, and it must rise
 * within 150 frames. The same launcher must still be the equipped weapon after those frames.
 */
using UnityEngine;
using Xunit;

// The costume skills: each costume's skill weapon, switched to through the skill button in challenge stage 1.
public class SkillsTests
{
    [Theory]
    [InlineData(1000)] [InlineData(1003)] [InlineData(1004)] [InlineData(1005)] [InlineData(1006)] [InlineData(1007)]
    [InlineData(1008)] [InlineData(1009)] [InlineData(1010)] [InlineData(2000)] [InlineData(2002)] [InlineData(2003)]
    [InlineData(2004)] [InlineData(2005)] [InlineData(2006)] [InlineData(2007)] [InlineData(2008)]
    public void TheCostumesSkillButtonFiresItsLauncherWhoseProjectileKillsTheStagesSoldiers(int costume)
    {
        var server = Play.Player();
        try
        {
            // The costume is marked as owned before it is selected, and finite stage 1 is set
            // before the scene loads.
            GameDataMng.UserInfo.costumeList[costume] = true;
            GameDataMng.UserInfo.currentSelectCostume = costume;
            GameRuntimeData.stageIDFinite = 1;
            GameDataMng.UserInfo.StageMode = StageModeType.Finite;
            Application.LoadLevel("ShootLevel_2_1");
            // The falling star lands ahead of the player, later than the others reach the soldiers.
            EngineHost.Frames(costume == 1007 ? 350 : 300);
            int kills = GSStageMission.Share.GetMissionNumber();
            Program.Run("click ButtonSkillLong");
            var launcher = Arsenal.instance.equipedWeapon;
            Assert.Equal(GameDataMng.GameInfo.CostumeConfigs[costume].additionalSkillID, launcher.weaponData.GetBaseData().id);
            Assert.IsAssignableFrom<Launcher>(launcher);
            EngineHost.Frames(150);
            Assert.True(GSStageMission.Share.GetMissionNumber() > kills);
            Assert.Same(launcher, Arsenal.instance.equipedWeapon);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }
}
