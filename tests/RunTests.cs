using UnityEngine;
using Xunit;

// The run (ShootLevel_2_1) as the host's scene table holds it, for a player who has done the guides.
public class RunTests
{
    static GameServerStandIn Run()
    {
        var server = Play.Player();
        Application.LoadLevel("ShootLevel_2_1");
        EngineHost.Frames(60);
        return server;
    }

    [Fact]
    public void RunStartsAndTheHudShowsTheMileage()
    {
        var server = Run();
        try
        {
            EngineHost.Frames(240);
            Assert.True(ShootManager.instance.IsRunning());
            Assert.True(GameScore.Mileage > 10);
            Assert.Equal(((int)GameScore.Mileage).ToString(), GameObject.Find("m_mileageLabel").GetComponent<UILabel>().text);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void SwipeMovesThePlayerOneLane()
    {
        var server = Run();
        try
        {
            float x = PlayerShoot.instance.transform.position.x;
            Program.Run("swipe right");
            EngineHost.Frames(30);
            Assert.Equal(x + 2f, PlayerShoot.instance.transform.position.x, 1);
            Program.Run("swipe left");
            Program.Run("swipe left");
            EngineHost.Frames(60);
            Assert.Equal(x - 2f, PlayerShoot.instance.transform.position.x, 1);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void CoinMetByThePlayerIsCollected()
    {
        var server = Run();
        try
        {
            float gold = GameScore.Gold, score = GameScore.Score;
            var player = PlayerShoot.instance.transform;
            var coin = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Drops/DP_Coin"), player.position + player.forward * 3f, player.rotation);
            coin.GetComponent<Drop>().dropData = Database.instance.dropDB.getDropData("DP_Coin");
            EngineHost.Frames(30);
            Assert.True(coin == null);
            Assert.Equal(gold + 1, GameScore.Gold);
            Assert.True(GameScore.Score > score);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void TheSkillButtonFiresTheCostumesSkillWhoseProjectileHurts()
    {
        var server = Run();
        try
        {
            var player = PlayerShoot.instance.transform;
            var target = new GameObject("Target").AddComponent<Health>();
            target.HealthValue = 100;
            target.transform.position = player.position + player.forward * 4f;
            var body = new GameObject("Body");
            body.layer = 10;
            body.AddComponent<BoxCollider>();
            body.transform.SetParent(target.transform, false);
            Program.Run("click ButtonSkillLong");
            Assert.IsType<TornadoLauncher>(Arsenal.instance.equipedWeapon);
            Play.Until(() => target.HealthValue < 100);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void DeathEndsTheRunThroughTheReliveOfferAndTheFinalScreen()
    {
        var server = Run();
        try
        {
            PlayerShoot.instance.SendMessage("OnDamage", 1000f, SendMessageOptions.DontRequireReceiver);
            Play.UntilShown("Panel - Relive(Clone)");
            Play.UntilShown("Panel - Final(Clone)");
            Assert.False(ShootManager.instance.IsRunning());
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }
}
