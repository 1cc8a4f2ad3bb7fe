// The scene table, skills: the costume skill weapons (one Launcher each) with their projectiles, and the players of
// the costumes that carry them.
using UnityEngine;

public static partial class SceneTable
{
    static void RunSkillsPrefabs()
    {
        foreach (var costume in new[] { "HeroHoops", "HeroBowler", "HeroCap", "HeroShadow", "HeroComet", "HeroClerk", "HeroBoxer",
            "HeroStriker", "ScoutSweet", "ScoutQuake", "ScoutTraveler", "ScoutStorm", "ScoutRocket", "ScoutBlaze", "ScoutSummer" })
            EngineHost.RegisterPrefab("Prefabs/Players/" + costume, RunPlayer);
        // Balls, the cap and the file spin their first child, the model.
        RunSkill<BasketballLauncher, Basketball>("Basketball", "Basketball");
        RunSkill<Bowling, BowlingBall>("Bowling", "BowlingBall");
        RunSkill<CapThrowable, Cap>("Cap", "Cap");
        RunSkill<CurseLauncher, Curse>("Hex", "Curse");
        RunSkill<FileLauncher, FileObjScr>("File", "File");
        RunSkill<FistGloveLauncher, FistGlove>("FistGlove", "FistGlove");
        RunSkill<FootBallLauncher, FootBall>("FootBall", "FootBall");
        RunSkill<HeartLauncher, Heart>("Heart", "Heart");
        RunSkill<ImpactEarthLauncher, ImpactEarth>("ImpactEarth", "ImpactEarth");
        RunSkill<RedLightningLauncher, RedLightning>("RedLightning", "RedLightning");
        // The star and the watermelon take their first child for the effect they spawn, so they hold no model.
        RunSkill<FallStarLaunch, Star>("FallStar", "Star", bullet => RunSwap(ref bullet.model, null));
        RunSkill<WatermelonThrowable, Watermelon>("Watermelon", "Watermelon", bullet => RunSwap(ref bullet.model, null),
            w => w.spawnPoint.localPosition = Vector3.up);
        // The bag shows while the wave is thrown.
        RunSkill<ImpulseWaveLaunch, ImpulseWave>("ImpulseWave", "ImpulseWave", null, w => Node(w.gameObject, "Bag"));
        // The ring launcher spawns its lightPrefab, not obj.
        RunSkill<LightningLauncher, Lightning>("Lightning", "Lightning", null, w =>
        {
            RunSwap(ref w.lightPrefab, w.obj);
            w.obj = null;
        });
        // Two shoulder pods, Left and Right, between which the missiles' BulletSpawn moves.
        RunSkill<MissileLauncher, Missile>("Rockets", "Missile", null, w =>
        {
            Node(w.missileWeaponLeft, "Left").transform.localPosition = new Vector3(-0.5f, 1.5f, 0f);
            Node(w.missileWeaponLeft, "Left/BulletSpawn");
            Node(w.missileWeaponRight, "Right").transform.localPosition = new Vector3(0.5f, 1.5f, 0f);
        });
    }

    // A skill weapon whose launcher shoots the projectile prefab Prefabs/Skills/<bullet>, which hurts the bodies
    // (layer Rayhit) of the enemies it meets; with what a launcher or its projectile holds beyond the plain ones.
    static void RunSkill<TLauncher, TBullet>(string weapon, string bullet, System.Action<TBullet> bulletBuild = null, System.Action<TLauncher> build = null)
        where TLauncher : Launcher where TBullet : SpawnerPhysicalBullet
    {
        EngineHost.RegisterPrefab("Prefabs/Skills/" + bullet, go =>
        {
            var b = go.AddComponent<TBullet>();
            b.hitLayers = RunHits;
            bulletBuild?.Invoke(b);
        });
        EngineHost.RegisterPrefab("Prefabs/Weapons/" + weapon, go =>
        {
            var w = go.AddComponent<TLauncher>();
            RunSwap(ref w.obj, Resources.Load<GameObject>("Prefabs/Skills/" + bullet));
            build?.Invoke(w);
        });
    }
}
