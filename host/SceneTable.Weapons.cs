// The scene table, the guns: each Prefabs/Weapons/<name> of the weapon table carries its gun class, with the
// children, bullet prefabs and hit layers (the enemies' bodies, Rayhit) that the class looks up; and the vehicles' guns.
using System;
using UnityEngine;

public static partial class SceneTable
{
    static LayerMask RunHits { get { return new LayerMask { value = 1 << RunRayhitLayer }; } }

    static void RunWeaponsPrefabs()
    {
        // Bullets and effects the guns spawn.
        EngineHost.RegisterPrefab("Prefabs/Weapons/Bullets/Bullet", go => go.AddComponent<SpawnerVirtualBullet>());
        EngineHost.RegisterPrefab("Prefabs/Weapons/Bullets/Shell", go => go.AddComponent<Grenade>().hitLayers = RunHits);
        EngineHost.RegisterPrefab("Prefabs/Weapons/Bullets/Flame", go => go.AddComponent<FistGlove>().hitLayers = RunHits);
        // The rocket's trigger meets the enemies' body boxes (tag EnemyBodyBox); the stand-in sends trigger
        // messages where one side is a character controller.
        EngineHost.RegisterPrefab("Prefabs/Weapons/Bullets/Rocket", go =>
        {
            go.AddComponent<SpawnerRocket>();
            var box = go.AddComponent<CharacterController>();
            box.isTrigger = true;
            box.height = 1f;
        });
        foreach (var fx in new[] { "Blast", "GroundFire" })
            EngineHost.RegisterPrefab("Prefabs/Weapons/Effects/" + fx, go => go.AddComponent<SelfDestroy>());
        EngineHost.RegisterPrefab("Prefabs/Weapons/Effects/LaserSpark", go => go.AddComponent<Spark>());

        foreach (var gun in new[] { "Pistol", "Rifle" })
            RunGun<VirtualBulletGun>(gun, w =>
            {
                w.hitLayers = RunHits;
                RunSwap(ref w.bulletPrefab, RunAsset("Bullets/Bullet"));
                RunSwap(ref w.enhancedBulletPrefab, RunAsset("Bullets/Bullet"));
                RunMuzzle(w.spawnPoint);
            });
        RunGun<LaserGun>("Laser", w =>
        {
            w.hitLayers = RunHits;
            RunMuzzle(w.laserBeam.AddComponent<LaserController>());
        });
        RunGun<ProjectileLauncher>("Cannon", w =>
        {
            RunSwap(ref w.bulletPrefab, RunAsset("Bullets/Shell"));
            RunMuzzle(w.spawnPoint);
        });
        RunGun<Dagger>("Hammer", w => w.hitLayers = RunHits);
        RunGun<GatlinGun>("Blaster", w =>
        {
            w.hitLayers = RunHits;
            RunMuzzle(w.effectBeam.transform);
        });
        RunGun<FlameThrower>("Flamer", w =>
        {
            w.hitLayers = RunHits;
            RunSwap(ref w.bulletPrefab, RunAsset("Bullets/Flame"));
            RunMuzzle(w.spawnPoint);
            RunMuzzle(w.flameSpout.transform);
        });
        RunGun<RocketPropelledGrenade>("RPG", w =>
        {
            w.hitLayers = RunHits;
            RunSwap(ref w.bulletPrefab, RunAsset("Bullets/Rocket"));
            RunMuzzle(w.spawnPoint);
            RunMuzzle(w.flameSpout.transform);
        });
        RunGun<CurseAttack>("Curse", w =>
        {
            w.hitLayers = RunHits;
            RunMuzzle(w.effectBeam.transform);
        });
        RunGun<RollAttack>("Roller", w => w.hitLayers = RunHits);
    }

    // The vehicles' guns, on the vehicle drops (Motor and Wing find them on their own object) and the tank: the wing's
    // twin beams, the motorbike's twin bullets.
    static void RunWingGun(WingLaserGun w)
    {
        w.hitLayers = RunHits;
        RunSwap(ref w.laserSpark, RunAsset("Effects/LaserSpark"));
        RunSwap(ref w.groundFire, RunAsset("Effects/GroundFire"));
        RunMuzzle(w.laserBeam.AddComponent<LaserController>(), -0.8f);
        RunMuzzle(w.laserBeamOff.AddComponent<LaserController>(), 0.8f);
    }

    static void RunMotorGun(VehicleGun w)
    {
        w.hitLayers = RunHits;
        RunSwap(ref w.bulletPrefab, RunAsset("Bullets/Bullet"));
        RunMuzzle(w.spawnPoint, -0.3f);
        RunMuzzle(w.spawnPointOff, 0.3f);
    }

    static void RunGun<T>(string name, Action<T> build) where T : Weapon
    {
        EngineHost.RegisterPrefab("Prefabs/Weapons/" + name, go => build(go.AddComponent<T>()));
    }

    static GameObject RunAsset(string path)
    {
        return Resources.Load<GameObject>("Prefabs/Weapons/" + path);
    }

    // A muzzle, beam or spout at the player's chest, a little ahead (x: a side of a twin gun).
    static void RunMuzzle(Component at, float x = 0f)
    {
        at.transform.localPosition = new Vector3(x, 1f, 0.5f);
    }
}
