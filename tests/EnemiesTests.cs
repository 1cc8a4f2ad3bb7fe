using System.Linq;
using UnityEngine;
using Xunit;

// Challenge stages' enemies and the boss, played by a player who swipes to the lane of the nearest enemy ahead.
public class EnemiesTests
{
    static void PlayStage(int stage, System.Action eachFrame = null)
    {
        GameRuntimeData.stageIDFinite = stage;
        GameDataMng.UserInfo.StageMode = StageModeType.Finite;
        Application.LoadLevel("ShootLevel_2_1");
        EngineHost.Frames(60);
        for (int i = 0; GameObject.Find("Panel - MissionSituation(Clone)") == null; i++)
        {
            Assert.True(i < 6000, "timed out");
            EngineHost.Frame();
            eachFrame?.Invoke();
            var p = PlayerShoot.instance.transform.position;
            var next = Object.FindObjectsOfType<Barrier>()
                .Where(b => b.transform.position.z > p.z + 2 && b.transform.position.z < p.z + 30 && b.m_bodyBoxes.Length > 0 && b.GetComponent<Health>().HealthValue > 0)
                .OrderBy(b => b.transform.position.z).FirstOrDefault();
            if (next != null && i % 30 == 0 && Mathf.Abs(next.transform.position.x - p.x) > 1f)
                Program.Run(next.transform.position.x > p.x ? "swipe right" : "swipe left");
        }
        EngineHost.Frames(2);
    }

    // Clowns (4), crates (5), hostages (6) and soldiers (8) die to the gun, and count to the stage's mission.
    [Theory]
    [InlineData(4)] [InlineData(5)] [InlineData(6)] [InlineData(8)]
    public void TheStagesEnemiesDieAndEarnItsMission(int stage)
    {
        var server = Play.Player();
        try
        {
            PlayStage(stage);
            Assert.True(GSStageMission.Share.GetMissionNumber() >= GameDataMng.GameInfo.StageFiniteMissionConfigs[stage].starTwo);
            Assert.True(UserInfoUtil.GetStageMissionInfo(stage).star >= 2);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // Stage 8's bomber, left unshot, runs at the player along the track and blows up on contact, hurting the player.
    [Fact]
    public void TheBomberRunsAtThePlayerAndBlowsUpOnContact()
    {
        var server = Play.Player();
        try
        {
            var start = new System.Collections.Generic.Dictionary<ExplosiveEnemy, float>();
            float ran = 0, hp = 0;
            bool hurt = false;
            PlayStage(8, () =>
            {
                foreach (var b in Object.FindObjectsOfType<ExplosiveEnemy>())
                {
                    b.GetComponent<Health>().invincible = true;
                    if (!start.ContainsKey(b)) start[b] = b.transform.position.z;
                    if (ran == 0 && b.transform.position.z < start[b] && !b.m_bodyBoxes[0].activeSelf)
                    {
                        ran = start[b] - b.transform.position.z;
                        hurt = GameScore.Hp < hp;
                    }
                }
                hp = GameScore.Hp;
            });
            Assert.True(ran > 5f, "ran " + ran);
            Assert.True(hurt);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }

    // Stage 10 leads on to the boss map: the boss shows its HP bar, uses its skills and dies, and the stage ends with its star.
    [Fact]
    public void TheBossFightsAndItsDeathWinsTheBossStage()
    {
        var server = Play.Player();
        try
        {
            var skills = new System.Collections.Generic.HashSet<Boss.BossStatus>();
            PlayStage(10, () =>
            {
                if (Boss.instance && GameObject.Find("BossHealth")) skills.Add(Boss.instance.bossStatus);
            });
            Assert.True(skills.Overlaps(new[] { Boss.BossStatus.SkillCrash, Boss.BossStatus.Shoot, Boss.BossStatus.SkillObstacle }));
            Assert.True(Boss.instance == null);
            // The map loaded after the boss map is one that stage 10's row names (its maps loop like other stages').
            Assert.All(Object.FindObjectsOfType<MapScript>(), m => Assert.StartsWith("Map1_", m.name));
            Assert.True(UserInfoUtil.GetStageMissionInfo(10).star >= 1);
            Assert.Empty(Play.Errors);
        }
        finally { server.Stop(); }
    }
}
