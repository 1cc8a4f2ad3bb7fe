using UnityEngine;
using Xunit;

// The costume skills: each costume's skill weapon, switched to through the skill button in a run.
public class SkillsTests
{
    [Theory]
    [InlineData(1003)] [InlineData(1004)] [InlineData(1005)] [InlineData(1006)] [InlineData(1007)]
    [InlineData(1008)] [InlineData(1009)] [InlineData(1010)] [InlineData(2002)] [InlineData(2003)]
    [InlineData(2004)] [InlineData(2005)] [InlineData(2006)] [InlineData(2007)] [InlineData(2008)]
    public void TheCostumesSkillButtonFiresItsLauncherWhoseProjectileHurts(int costume)
    {
        var server = Play.Player();
        try
        {
            GameDataMng.UserInfo.costumeList[costume] = true;
            GameDataMng.UserInfo.currentSelectCostume = costume;
            Application.LoadLevel("ShootLevel_2_1");
            EngineHost.Frames(60);
            // A target whose body (Rayhit) lies along the player's lane ahead.
            var player = PlayerShoot.instance.transform;
            var target = new GameObject("Target").AddComponent<Health>();
            target.HealthValue = 1000;
            target.transform.position = player.position;
            var body = new GameObject("Body");
            body.layer = 10;
            var box = body.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 1f, 30f);
            box.size = new Vector3(1f, 2f, 50f);
            body.transform.SetParent(target.transform, false);
            Program.Run("click ButtonSkillLong");
            var launcher = Arsenal.instance.equipedWeapon;
            Assert.Equal(GameDataMng.GameInfo.CostumeConfigs[costume].additionalSkillID, launcher.weaponData.GetBaseData().id);
            Assert.IsAssignableFrom<Launcher>(launcher);
            Play.Until(() => target.HealthValue < 1000);
            Assert.Equal(BarrierKilledType.BySkill, target.GetKilledType);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }
}
