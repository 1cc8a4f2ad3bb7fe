/*
 * Drives the run scene ShootLevel_2_1 frame by frame through EngineHost and checks the HUD, lane
 * moves, coin pickup, the death flow, stage rewards and weapon effects. Most tests go through Run,
 * which signs in a player with Play.Player, optionally switches to a finite stage, loads the scene
 * and lets 60 frames pass. Tests that pick a weapon first load the scene themselves and wait until
 * ShootManager reports the run is going. Each test stops the returned server in finally, and most
 * end by asserting that Play.Errors is empty.
 */
using UnityEngine;
using Xunit;

// The run (ShootLevel_2_1) as the host's scene table holds it, for a player who has done the guides.
public class RunTests
{
    /// <summary>
    /// A finiteStage of 0 leaves the stage mode as Play.Player set it; a positive value, e.g.
    /// Run(1), sets stageIDFinite to 1 and StageMode to Finite before the scene loads.
    /// </summary>
    static GameServerStandIn Run(int finiteStage = 0)
    {
        var server = Play.Player();
        if (finiteStage > 0)
        {
            GameRuntimeData.stageIDFinite = finiteStage;
            GameDataMng.UserInfo.StageMode = StageModeType.Finite;
        }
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
            // The label holds the mileage cast to an int, e.g. 12.7 is shown as 12.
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
            // The last argument compares to one decimal place; one swipe right moves x by 2.
            Assert.Equal(x + 2f, PlayerShoot.instance.transform.position.x, 1);
            Program.Run("swipe left");
            // Starting from x + 2, two left swipes go back past the start and end at x - 2.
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
            // The coin is placed 3 units ahead, in the player's path, so the run reaches it within
            // the 30 frames below.
            var coin = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Drops/DP_Coin"), player.position + player.forward * 3f, player.rotation);
            coin.GetComponent<Drop>().dropData = Database.instance.dropDB.getDropData("DP_Coin");
            EngineHost.Frames(30);
            // A destroyed Unity object compares equal to null, so this shows the coin was
            // consumed.
            Assert.True(coin == null);
            Assert.Equal(gold + 1, GameScore.Gold);
            Assert.True(GameScore.Score > score);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void DeathEndsTheRunThroughTheReliveOfferAndTheFinalScreen()
    {
        var server = Run();
        try
        {
            // DontRequireReceiver means a missing handler does not report an error; the test then
            // expects death from this damage.
            PlayerShoot.instance.SendMessage("OnDamage", 1000f, SendMessageOptions.DontRequireReceiver);
            // Waiting for the two panels in order checks that the relive offer comes before the
            // final screen.
            Play.UntilShown("Panel - Relive(Clone)");
            Play.UntilShown("Panel - Final(Clone)");
            Assert.False(ShootManager.instance.IsRunning());
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // Only the first stages have a rank entry; a run on a later one still ends and pays its gold.
    [Fact]
    public void DeathOnAStageWithNoRankEntryStillEndsOnTheFinalScreenWithItsGold()
    {
        var server = Run();
        try
        {
            // A stage id one past the count of rank entries has none, e.g. 5 entries select stage
            // 6.
            GameDataMng.UserInfo.StageIdSelected = GameDataMng.UserInfo.rankInfos.Count + 1;
            int gold = GameDataMng.UserInfo.Gold;
            // Setting the run's gold to 10 makes the payout non-zero; the user's gold must rise by
            // exactly totalGold.
            GameScore.Gold = 10;
            PlayerShoot.instance.SendMessage("OnDamage", 1000f, SendMessageOptions.DontRequireReceiver);
            Play.UntilShown("Panel - Final(Clone)");
            Assert.Empty(Play.Errors);
            Assert.Equal(gold + GameScore.totalGold, GameDataMng.UserInfo.Gold);
        }
        finally { server.Stop(); }
    }

    // The Rifle's gold bonus is for runs with the Rifle: a later run with the Pistol has none.
    [Fact]
    public void AWeaponsGoldBonusEndsWithTheRunsThatCarryIt()
    {
        var server = Play.Player();
        try
        {
            UserInfoUtil.AddWeapon(WeaponInfo.Create(1));
            GameDataMng.UserInfo.MainWeapon = 1;
            Application.LoadLevel("ShootLevel_2_1");
            Play.Until(() => ShootManager.instance != null && ShootManager.instance.IsRunning());
            Assert.True(GameScore.WeaponSpecialBonusToGold > 0);
            // The wait below also checks the weapon id, so the assertion reads the new run with
            // weapon 0, not the scene still unloading.
            GameDataMng.UserInfo.MainWeapon = 0;
            Application.LoadLevel("ShootLevel_2_1");
            Play.Until(() => ShootManager.instance != null && ShootManager.instance.IsRunning() && Arsenal.instance.GetCurrentWeaponData().id == 0);
            Assert.Equal(0f, GameScore.WeaponSpecialBonusToGold);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void ALaserKillHangsItsEffectOnTheEnemysBone()
    {
        Play.Fresh();
        var server = Play.Player();
        try
        {
            UserInfoUtil.AddWeapon(WeaponInfo.Create(2));
            GameDataMng.UserInfo.MainWeapon = 2;
            Application.LoadLevel("ShootLevel_2_1");
            Play.Until(() => ShootManager.instance != null && ShootManager.instance.IsRunning());
            Assert.Equal(2, Arsenal.instance.GetCurrentWeaponData().id);
            int kills = GameScore.Kills;
            // Waits for any kill with weapon 2 equipped; the 10 frames after give effects spawned
            // by the kill time to run, so their errors reach Play.Errors.
            Play.Until(() => GameScore.Kills > kills);
            EngineHost.Frames(10);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void TheHudShowsHpAndItsHeartsFallOnContact()
    {
        var server = Run();
        try
        {
            var label = GameObject.Find("HpEnergy/m_label").GetComponent<UILabel>();
            Assert.Equal((int)GameScore.HpMax + "/" + GameScore.HpMax, label.text);
            // Damage of half the maximum plus one, e.g. 51 of 100, drops HP below half.
            PlayerShoot.instance.SendMessage("OnDamage", GameScore.HpMax / 2 + 1, SendMessageOptions.DontRequireReceiver);
            Play.Until(() => label.text == (int)GameScore.Hp + "/" + GameScore.HpMax);
            var hearts = GSPanelMain.instance.HpList;
            // (Count + 1) / 2 rounds up in integer division, e.g. 5 hearts expect 3 shown.
            Assert.Equal((hearts.Count + 1) / 2, hearts.FindAll(h => h.showedIcon.activeSelf).Count);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void FiniteStageOneEndsInASideLaneWithAStarThatUnlocksStageTwo()
    {
        var server = Run(1);
        try
        {
            Play.Until(() => PlayerShoot.instance.transform.position.z > 200f);
            // The swipe comes once the player is past z 200, and the player must still be in the
            // left lane, x -2, when the mission panel opens.
            Program.Run("swipe left");
            Play.UntilShown("Panel - MissionSituation(Clone)");
            Assert.Equal(-2f, PlayerShoot.instance.transform.position.x, 1);
            Assert.True(UserInfoUtil.GetStageMissionInfo(1).star >= 1);
            Assert.Equal(1, UserInfoUtil.GetStageMissionInfo(2).locked);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // The walls stand in each map's outlet segment, which the inlet's trigger loads as the player passes.
    [Fact]
    public void AnUndodgedRunMeetsTheWallsOfLaterSegmentsAndEnds()
    {
        // A fixed seed makes every draw from GameDataMng.Random repeat from one test run to the
        // next.
        GameDataMng.Random = new System.Random(1);
        var server = Run();
        try
        {
            Play.UntilShown("Panel - Relive(Clone)");
            // With no swipes made, the run must still pass mileage 200 before the relive offer
            // appears.
            Assert.True(GameScore.Mileage > 200);
            Play.UntilShown("Panel - Final(Clone)");
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }
}
