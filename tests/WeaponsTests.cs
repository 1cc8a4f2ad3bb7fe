using UnityEngine;
using Xunit;

// The guns of the weapon shop, each in hand as the main weapon of a run.
public class WeaponsTests
{
    [Theory]
    [InlineData(0, typeof(VirtualBulletGun))]
    [InlineData(1, typeof(VirtualBulletGun))]
    [InlineData(2, typeof(LaserGun))]
    [InlineData(3, typeof(ProjectileLauncher))]
    [InlineData(4, typeof(Dagger))]
    [InlineData(5, typeof(GatlinGun))]
    [InlineData(6, typeof(FlameThrower))]
    [InlineData(7, typeof(RocketPropelledGrenade))]
    [InlineData(8, typeof(CurseAttack))]
    [InlineData(9, typeof(RollAttack))]
    public void EachShopGunHurtsAnEnemyAhead(int id, System.Type gun)
    {
        var server = Play.Player();
        try
        {
            UserInfoUtil.AddWeapon(WeaponInfo.Create(id));
            GameDataMng.UserInfo.MainWeapon = id;
            Application.LoadLevel("ShootLevel_2_1");
            // Assert.IsType requires the exact class, not a subclass.
            Play.Until(() => ShootManager.instance != null && ShootManager.instance.IsRunning());
            Assert.IsType(gun, Arsenal.instance.equipedWeapon);
            var player = PlayerShoot.instance.transform;
            var target = new GameObject("Target").AddComponent<Health>();
            target.HealthValue = 1000;
            target.transform.position = player.position + player.forward * 40f;
            var body = new GameObject("Body") { layer = 10, tag = "EnemyBodyBox" };
            body.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
            body.transform.SetParent(target.transform, false);
            // Raised one unit, the 2-unit-tall box spans from the target's origin to two units
            // above it.
            body.transform.localPosition = Vector3.up;
            // Any damage passes; if health stays at 1000, Until fails with "timed out".
            Play.Until(() => target.HealthValue < 1000);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }
}
