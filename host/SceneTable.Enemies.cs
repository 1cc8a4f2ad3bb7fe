// The scene table, enemies and the boss: a prefab for each barrier class and enemy action that the barrier
// table names (Prefabs/Barriers/<name>), the challenge maps that meet them (stages 4, 5, 6, 8, 10 and the boss
// map), the boss's HP bar in the HUD and the boss-mode switch.
using UnityEngine;

public static partial class SceneTable
{
    // Spawn points beyond Entry_1..3 that the enemy maps' blocks also hold (Entry_4 middle, 5 and 7 left,
    // 6 and 8 right), so that a block can hold up to nine enemies.
    static readonly (string, float, float)[] EnemiesSpawnPoints =
        { ("Entry_4/A", 0f, 22f), ("Entry_5/A", -2f, 35f), ("Entry_6/A", 2f, 8f), ("Entry_7/A", -2f, 5f), ("Entry_8/A", 2f, 42f) };

    static void RunEnemiesPrefabs()
    {
        // Stage 4 (clowns), 5 (crates), 6 (hostages), 8 (soldiers): four blocks, then the stage's end.
        EnemiesMap("Map1_F4", "Block_Enemies_Clowns1", "Block_Enemies_Clowns2", "Block_Enemies_Clowns1", "Block_Enemies_Clowns2", "Block_Finish");
        EnemiesMap("Map1_F5", "Block_Enemies_Crates1", "Block_Enemies_Crates2", "Block_Enemies_Crates1", "Block_Enemies_Crates3", "Block_Finish");
        EnemiesMap("Map1_F6", "Block_Enemies_Hostages1", "Block_Enemies_Hostages2", "Block_Enemies_Hostages1", "Block_Enemies_Hostages2", "Block_Finish");
        EnemiesMap("Map1_F8", "Block_Enemies_Soldiers1", "Block_Enemies_Soldiers2", "Block_Enemies_Soldiers1", "Block_Enemies_Soldiers2", "Block_Finish");
        // Stage 10: its first map leads on to the boss map, whose first block holds the boss (turned to face
        // the player) and the boss-mode switch, and whose end closes the stage.
        EnemiesMap("Map1_F10", "Block_Enemies_Mixed1", "Block_Enemies_Mixed2", "Block_Enemies_Mixed1", "Block_Enemies_Mixed2");
        EngineHost.RegisterPrefab("Prefabs/Maps/Map1_Boss", go =>
        {
            EnemiesMapBlocks(go, "Block_Enemies_Boss", "", "", "", "Block_Finish");
            foreach (var block in go.GetComponentsInChildren<MapBlock>(true))
                if (block.SolutionName == "Block_Enemies_Boss")
                    Node(block.NpcGroup, "Entry_4/A").transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        });

        EngineHost.RegisterPrefab("Prefabs/Bullets/EnemyBullet", go => EnemiesBullet(go.AddComponent<SpawnerVirtualBullet>()));
        EngineHost.RegisterPrefab("Prefabs/Bullets/EnemyMissile", go => EnemiesBullet(go.AddComponent<SpawnerMissile>()));

        // Clowns: standing (Clow_Small, the run's own), flying, running and swaying, dropping from above,
        // shooting from a side step, walking up to the player.
        EnemiesPrefab<FlyingClowBarrier, FlyingAction>("FlyingClow", e =>
        {
            e.calculateBezier = true;
            e.maxHeight = 1f;
            e.LowToHighTime = e.HighToLowTime = 1f;
            e.stableFlyHighTime = e.stableFlyLowTime = 1f;
            e.m_model.AddComponent<Animator>().runtimeAnimatorController = EnemiesController("Base Layer.Fly", "IsKill", "Base Layer.Death", "IsFlyHigh", "Base Layer.FlyHigh", "IsFlyLow", "Base Layer.FlyLow");
            e.m_model.AddComponent<FlyingClowAnimator>();
        }, animator: false);
        EnemiesPrefab<ForwardEnemy, RestingAction>("CookClow", e => e.rockLevel = 2);
        EnemiesPrefab<StaticEnemy, FallAction>("Clow_Fall", null);
        EnemiesPrefab<ArmedEnemy, RestingAction>("Doraemon", e =>
        {
            e.Transverse = true;
            EnemiesGun(e, "Prefabs/Bullets/EnemyBullet");
        });
        EnemiesPrefab<TargetEnemy, RestingAction>("Smith", null);
        // Crates: standing, sliding across a lane; a taxi that burns and blows up, a barricade, a gate, a ramp.
        EnemiesPrefab<DestructibleBarrier, RestingAction>("Crate", null, attack: false, animator: false);
        EnemiesPrefab<DestructibleBarrier, TraverseAction>("Crate_Slide", null, attack: false, animator: false);
        EnemiesPrefab<TaxiCar, RestingAction>("Taxi", e =>
        {
            Node(e.gameObject, "-ModelFire").AddComponent<MeshRenderer>();
            Build(e.gameObject, "-FX_carfire", "-hit_carboom", "-ModelBoom");
        }, animator: false);
        EnemiesPrefab<AutoBarrier, RestingAction>("Barricade", e =>
        {
            e.m_model.AddComponent<Animation>();
            e.m_model.AddComponent<BarrierAnimation>();
        }, animator: false);
        EnemiesPrefab<EmptyBarrier, RestingAction>("Gate", null, body: false, attack: false, animator: false);
        EnemiesPrefab<SpeedUpBeforeJump, RestingAction>("Ramp", e =>
        {
            EnemiesTrigger(e.speedTrigger.gameObject, "CollectBox", new Vector3(0f, 1f, 5f), new Vector3(1.5f, 2f, 10f));
            EnemiesTrigger(e.jumpTrigger.gameObject, "CollectBox", new Vector3(0f, 1f, 9f), new Vector3(1.5f, 2f, 1f));
        }, body: false, attack: false, animator: false);
        // Hostages: a cage that a shot breaks, the freed hostage holding out its drop.
        EnemiesPrefab<Hostage, RestingAction>("Hostage", e =>
        {
            Build(e.gameObject, "m_cage", "-m_broken", "m_help", "m_hand");
            e.m_hand.localPosition = Vector3.up;
        }, attack: false, freed: true);
        EnemiesPrefab<VirtualEnemy, RestingAction>("Sniper", e =>
        {
            e.bulletName = "Prefabs/Bullets/EnemyMissile";
            e.m_model.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }, attack: false);
        // Soldiers: a mortar, a turret that fires bursts, a bomber that runs at the player, an empty slot.
        EnemiesPrefab<ArmedStaticEnemy, RestingAction>("Soldier_Mortar", e => EnemiesGun(e, "Prefabs/Bullets/EnemyMissile"));
        EnemiesPrefab<StaticBarrier, ShootAction>("Turret", e => EnemiesGun(e, "Prefabs/Bullets/EnemyBullet"), attack: false);
        EnemiesPrefab<ExplosiveEnemy, RunAction>("Clow_Bomber", e => e.calculateBezier = true);
        EnemiesPrefab<ExplodeEnemy, RestingAction>("Roller", null, animator: false);
        EnemiesPrefab<NullEnemy, RestingAction>("NullEnemy", null, body: false, attack: false, animator: false);
        // The boss and its obstacles.
        EngineHost.RegisterPrefab("Prefabs/Barriers/Boss_Sofa", EnemiesBoss);
        EnemiesPrefab<DestructibleBarrier, RestingAction>("BOSS_OB1", e => RunSwap(ref e.IdleAction, null), animator: false);
        EnemiesPrefab<ExplodeEnemy, RestingAction>("BOSS_OB3", null, animator: false);
    }

    // A map of the run (RunMap) whose blocks hold the enemy maps' further spawn points.
    static void EnemiesMap(string name, params string[] blocks)
    {
        EngineHost.RegisterPrefab("Prefabs/Maps/" + name, go => EnemiesMapBlocks(go, blocks));
    }

    static void EnemiesMapBlocks(GameObject map, params string[] blocks)
    {
        RunMap(map, blocks);
        foreach (var block in map.GetComponentsInChildren<MapBlock>(true))
            foreach (var (entry, x, z) in EnemiesSpawnPoints)
                Node(block.NpcGroup, entry).transform.localPosition = new Vector3(x, 0f, z);
    }

    // The HUD's boss HP bar (BossHealth, its Name label showing the HP), hidden until a boss shows.
    static void EnemiesHud(GSPanelMain main)
    {
        var bar = Node(main.gameObject, "BossHealth");
        bar.AddComponent<UISlider>();
        Node(bar, "Name").AddComponent<UILabel>();
        bar.SetActive(false);
    }

    // An enemy of class T whose IdleAction child carries action A: its model with an Animator (states Idle,
    // Attack, Death, Hit) and BarrierAnimator, the rig's bones, a body box on Rayhit that guns hit and an
    // attack box that hurts the player.
    static void EnemiesPrefab<T, A>(string name, System.Action<T> more, bool body = true, bool attack = true, bool animator = true, bool freed = false)
        where T : Barrier where A : IEnemyAction
    {
        EngineHost.RegisterPrefab("Prefabs/Barriers/" + name, go =>
        {
            var e = go.AddComponent<T>();
            e.IdleAction.AddComponent<A>();
            if (animator)
            {
                e.m_model.AddComponent<Animator>().runtimeAnimatorController = freed
                    ? EnemiesController("Base Layer.Idle", "IsAttack", "Base Layer.Attack", "ForeAnimator", "Base Layer.Freed")
                    : EnemiesController("Base Layer.Idle", "IsAttack", "Base Layer.Attack", "IsKill", "Base Layer.Death", "IsHit", "Base Layer.Hit", "ForeAnimator", "Base Layer.Idle");
                e.m_model.AddComponent<BarrierAnimator>();
            }
            Build(e.m_model, "Bip001 Pelvis/Bip001 Head");
            e.m_bodyBoxes = body ? new[] { EnemiesBody(go, new Vector3(1f, 2f, 1f)) } : new GameObject[0];
            e.m_attackBoxes = attack ? new[] { RunTrigger(Node(go, "AttackBox"), "AttackBox") } : new GameObject[0];
            RunSwap(ref e.health, go.GetComponent<Health>());
            RunSwap(ref e.bezierScript, null);
            RunSwap(ref e.barrierAnimation, null);
            RunSwap(ref e.barrierAnimator, null);
            more?.Invoke(e);
            // Complete: the class finds only what is built here (no sound, no animation unless named).
            EngineHost.Complete(go);
            EngineHost.Complete(e.m_model);
        });
    }

    // The boss: BossOne turned by its spawn point to face the player, its model's Animator (idle, attack, Die,
    // End) with BossAnimator and the Sofa's own, a wide body, an attack box for its charge, and its gun.
    static void EnemiesBoss(GameObject go)
    {
        var boss = go.AddComponent<BossOne>();
        boss.m_model.AddComponent<Animator>().runtimeAnimatorController =
            EnemiesController("Base Layer.idle", "IsAttack", "Base Layer.attack", "IsKill", "Base Layer.Die", "IsEnd", "Base Layer.End");
        boss.m_model.AddComponent<BossAnimator>();
        var sofa = Node(boss.m_model, "Sofa");
        sofa.AddComponent<Animator>().runtimeAnimatorController =
            EnemiesController("Base Layer.Idle", "IsAttack", "Base Layer.Attack", "IsKill", "Base Layer.Die", "IsEnd", "Base Layer.End");
        sofa.AddComponent<SofaAnimator>();
        Build(boss.m_model, "Bip001 Pelvis/Bip001 Head");
        boss.m_bodyBoxes = new[] { EnemiesBody(go, new Vector3(1.5f, 3f, 1.5f)) };
        boss.m_attackBoxes = new[] { RunTrigger(Node(go, "AttackBox"), "AttackBox") };
        boss.spawnPoint.localPosition = new Vector3(0f, 1f, 1f);
        RunSwap(ref boss._bulletSpawner, Resources.Load<GameObject>("Prefabs/Bullets/EnemyBullet"));
        RunSwap(ref boss.health, go.GetComponent<Health>());
        RunSwap(ref boss.bezierScript, null);
        RunSwap(ref boss.barrierAnimation, null);
        RunSwap(ref boss.barrierAnimator, null);
        RunSwap(ref boss.IdleAction, null);
        EngineHost.Complete(go);
        EngineHost.Complete(boss.m_model);
    }

    static GameObject EnemiesBody(GameObject go, Vector3 size)
    {
        var body = RunSolid(Node(go, "Body"), RunRayhitLayer, size);
        body.tag = "EnemyBodyBox";
        body.center = new Vector3(0f, size.y / 2, 0f);
        EngineHost.Complete(body.gameObject);
        return body.gameObject;
    }

    // A shooter's muzzle at chest height, turned towards the player, and the bullet it fires.
    static void EnemiesGun(Barrier e, string bullet)
    {
        e.bulletName = bullet;
        e.m_bulletMuzzle.localPosition = new Vector3(0f, 1.2f, -0.6f);
        e.m_bulletMuzzle.localRotation = Quaternion.Euler(0f, 180f, 0f);
        e.m_model.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        e.m_bulletEffect.SetActive(false);
    }

    // An enemy's bullet: a trigger the length of a step that hits the player's body.
    static void EnemiesBullet(SpawnerVirtualBullet bullet)
    {
        var box = bullet.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = Vector3.up;
        box.size = new Vector3(0.6f, 2f, 2f);
    }

    static void EnemiesTrigger(GameObject go, string tag, Vector3 at, Vector3 size)
    {
        go.tag = tag;
        go.transform.localPosition = at;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        EngineHost.Complete(go);
    }

    // Layer 0 starts in entry; each (parameter, state) pair moves it there when the parameter is set on.
    static RuntimeAnimatorController EnemiesController(string entry, params string[] transitions)
    {
        var controller = new RuntimeAnimatorController();
        controller.SetEntry(entry);
        for (int i = 0; i < transitions.Length; i += 2)
            controller.AddTransition(transitions[i], transitions[i + 1]);
        return controller;
    }
}
