using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Pickups and play modes met in an endless run, as the map blocks spawn them (a drop of the table ahead of the player).
public class PickupsTests
{
    static GameObject Ahead(string drop, float distance)
    {
        var data = Database.instance.dropDB.getDropData(drop);
        var player = PlayerShoot.instance.transform;
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>(data.prefab), player.position + player.forward * distance, player.rotation);
        go.GetComponent<Drop>().dropData = data;
        return go;
    }

    static readonly Dictionary<string, Func<bool>> Done = new Dictionary<string, Func<bool>>
    {
        { "DP_FreeTreasure", () => GameRuntimeData.freeTreasureInGame == 1 },
        { "DP_Typhoon", () => Arsenal.instance.equipedWeapon is TornadoLauncher },
        { "DP_Mail", () => GameDataMng.BattleInfo.HasMission() && GSPanelMission.instance.gameObject.activeSelf },
        { "DP_Left", () => PlayerShoot.instance.transform.position.x < -1.9f },
        { "DP_Tank", () => PlayerShoot.instance.HasVehicle },
        { "DP_Motor", () => PlayerShoot.instance.VehicleName == "Motor" && !Arsenal.instance.equipedWeapon.gameObject.activeSelf },
    };

    [Theory]
    [InlineData("DP_FreeTreasure")]
    [InlineData("DP_Typhoon")]
    [InlineData("DP_Mail")]
    [InlineData("DP_Left")]
    [InlineData("DP_Tank")]
    [InlineData("DP_Motor")]
    public void APickupMetInTheRunDoesItsWork(string drop)
    {
        var server = Play.Player();
        try
        {
            Application.LoadLevel("ShootLevel_2_1");
            Play.Until(() => ShootManager.instance != null && ShootManager.instance.IsRunning());
            Ahead(drop, 5f);
            Play.Until(Done[drop]);
            if (drop == "DP_Motor")
                Play.Until(() => PlayerShoot.instance.VehicleName == null && Arsenal.instance.equipedWeapon.gameObject.activeSelf);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // A second weapon pickup of the weapon already in hand leaves it in hand and shown.
    [Fact]
    public void ASecondPickupOfTheWeaponInHandKeepsItShown()
    {
        var server = Play.Player();
        try
        {
            Application.LoadLevel("ShootLevel_2_1");
            Play.Until(() => ShootManager.instance != null && ShootManager.instance.IsRunning());
            Ahead("DP_Typhoon", 5f);
            Play.Until(() => Arsenal.instance.equipedWeapon is TornadoLauncher);
            var second = Ahead("DP_Typhoon", 5f);
            Play.Until(() => second == null);
            Assert.IsType<TornadoLauncher>(Arsenal.instance.equipedWeapon);
            Assert.True(Arsenal.instance.equipedWeapon.gameObject.activeSelf);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // The Roller speeds the map up only in the modes where it rolls: when a tank ride ends in the parkour mode and
    // hands the Roller back, the map keeps its speed.
    [Fact]
    public void TheRollerHandedBackOutsideTheShooterModeLeavesTheMapAtItsSpeed()
    {
        var server = Play.Player();
        try
        {
            UserInfoUtil.AddWeapon(WeaponInfo.Create(9));
            GameDataMng.UserInfo.MainWeapon = 9;
            Application.LoadLevel("ShootLevel_2_1");
            Play.Until(() => ShootManager.instance != null && ShootManager.instance.IsRunning());
            Ahead("DP_Parkour", 5f);
            Play.Until(() => MapManager.Share.IsParkourMode());
            Ahead("DP_Tank", 5f);
            Play.Until(() => PlayerShoot.instance.HasVehicle);
            Play.Until(() => !PlayerShoot.instance.HasVehicle);
            EngineHost.Frames(10);
            Assert.Equal(1f, MapLoop.instance.SkillSpeed);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // A second tank met while in one takes its place: when the ride ends, no tank is left.
    [Fact]
    public void ASecondTankTakesThePlaceOfTheFirst()
    {
        var server = Play.Player();
        try
        {
            Application.LoadLevel("ShootLevel_2_1");
            Play.Until(() => ShootManager.instance != null && ShootManager.instance.IsRunning());
            Ahead("DP_Tank", 5f);
            Play.Until(() => PlayerShoot.instance.HasVehicle);
            var first = UnityEngine.Object.FindObjectOfType<PlayerTank>();
            Ahead("DP_Tank", 5f);
            Play.Until(() => first == null);
            Play.Until(() => !PlayerShoot.instance.HasVehicle);
            EngineHost.Frames(10);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<PlayerTank>());
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // The bonus stage's drop, at the end of a map as in the endless run, lifts the player onto the bonus map above the
    // track; its end brings the player down into the next map.
    [Fact]
    public void TheBonusStageIsEnteredAndLeft()
    {
        var server = Play.Player();
        try
        {
            Application.LoadLevel("ShootLevel_2_1");
            Play.Until(() => ShootManager.instance != null && ShootManager.instance.IsRunning());
            Play.Until(() => PlayerShoot.instance.transform.position.z > 230f);
            Ahead("DP_Bonus", 50f);
            Play.Until(() => MapManager.Share.IsBonusMode() && PlayerShoot.instance.transform.position.y > 999f);
            float gold = GameScore.Gold;
            Play.Until(() => PlayerShoot.instance.transform.position.y < 1f && ShootManager.instance.IsRunning());
            Assert.True(GameScore.Gold > gold);
            Ahead("DP_3d", 20f);
            Play.Until(() => MapManager.Share.IsShooterMode());
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }
}
