// The scene table, the run: PreLoading and ShootLevel_2_1 with the HUD, player and map prefabs.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class SceneTable
{
    const int RunGroundLayer = 8, RunRayhitLayer = 10;
    const float RunMapLength = 300f;

    // Spawn points of a map block's event entries: Entry_1 (enemies or coins) in the middle lane, where the
    // gun shoots, Entry_2 left, Entry_3 right.
    static readonly (string, float, float)[] RunSpawnPoints =
        { ("Entry_1/A", 0f, 0f), ("Entry_2/A", -2f, 15f), ("Entry_3/A", 2f, 30f), ("Entry_1/B", 0f, 45f) };

    static void PreLoading() { Root<PreLoading>("PreLoading"); }

    // Managers first: ShootManager's Awake makes the data that PropManager's Awake loads the maps with.
    static void ShootLevel()
    {
        Root<ShootManager>("ShootManager");
        Root<MapManager>("MapManager");
        Root<PropManager>("PropManager");
        var loop = Root<MapLoop>("MapLoop");
        loop.m_groundLayer = new LayerMask { value = 1 << RunGroundLayer };
        loop.m_spawnLength = 5f;
        var rig = Root<FollowPlayer>("PlayerCenter");
        var cam = Node(rig.rootRotate, "Main Camera");
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0f, 3f, -6f);
        cam.AddComponent<Camera>();
        cam.AddComponent<Animation>();
    }

    static void RunPrefabs()
    {
        EngineHost.RegisterPrefab("UI/Prefab/pfShoot_Portrait", RunShootUI);
        foreach (var costume in new[] { "Hero", "HeroGold", "HeroStar", "Scout", "ScoutCrystal", "Heavy" })
            EngineHost.RegisterPrefab("Prefabs/Players/" + costume, RunPlayer);
        RunSkill<TornadoLauncher, Tornado>("Typhoon", "Tornado");
        RunSkill<ThunderLauncher, Thunder>("Thunder", "Thunder");
        // Endless maps carry the guide boxes of the first run's tutorial (which locks swipes until it is done).
        foreach (var map in new[] { "Map1_1", "Map1_2" })
            EngineHost.RegisterPrefab("Prefabs/Maps/" + map, go => RunMap(go, "Block_1_1", "Block_Guide", "Block_1_1", "Block_Guide", "Block_Wall"));
        // Stage 1 asks for soldiers: one in each of its first four blocks' spawn points, then the stage's end.
        EngineHost.RegisterPrefab("Prefabs/Maps/Map1_F1", go => RunMap(go, "Block_Soldiers", "Block_Soldiers", "Block_Soldiers", "Block_Soldiers", "Block_Finish"));
        foreach (var enemy in new[] { "Soldier", "Clow_Small" })
            EnemiesPrefab<StaticEnemy, RestingAction>(enemy, null);
        // An obstacle in a lane: nothing to shoot at, its attack box costs the player the table's damage.
        EnemiesPrefab<StaticBarrier, RestingAction>("Wall", null, body: false, animator: false);
        RunPickup<Score>("DP_Coin");
        RunPickup<ScoreCash>("DP_ScoreCash");
        RunPickup<HpRation>("DP_HpRation");
        RunPickup<Skill>("DP_Magnet");
        RunPickup<SpeedUp>("DP_SpeedUp");
        RunPickup<Terminal>("DP_Terminal", 12f);
        RunPickup<WorldMode>("DP_3d");
        RunPickup<GuideBox>("DP_GuideBox");
        RunEnemiesPrefabs();
        RunWeaponsPrefabs();
        RunSkillsPrefabs();
        RunPickupsPrefabs();
    }

    // pfShoot_Portrait: GSStateManager with its UI camera, the HUD anchor and the panel templates (assets, so
    // that only their copies under the anchor run).
    static void RunShootUI(GameObject ui)
    {
        var states = ui.AddComponent<GSStateManager>();
        RunSwap(ref states.panelSettings, null);
        RunSwap(ref states.panelSuccess, null);
        RunSwap(ref states.panelFailure, null);
        var cam = Node(ui, "Camera");
        cam.AddComponent<Camera>().orthographic = true;
        cam.AddComponent<UICamera>();
        RunSwap(ref states.panelGame, RunTemplate<GSPanelMain>("Panel - Main", RunHud));
        RunSwap(ref states.panelPause, RunTemplate<GSPause>("Panel - Pause", p =>
        {
            p.buttonResume.name = "Button - Resume";
            p.buttonRestart.name = "Button - Restart";
            p.buttonMainMenu.name = "Button - MainMenu";
        }));
        RunSwap(ref states.panelRelive, RunTemplate<GSPanelRelive>("Panel - Relive", p =>
        {
            p.buttonRelive.name = "Button - Relive";
            p.buttonQuit.name = "Button - Quit";
            Build(p.gameObject, "AnchorScale", "{NumberThree,NumberTwo,NumberOne,Diamond,Label,FreeLabel,LabelLife,Label - Hit}");
        }));
        RunSwap(ref states.panelFinal, RunTemplate<StateFinal>("Panel - Final", p => Build(p.gameObject, "AnchorScale", "AllInfos/Info",
            "{Score,HistoryScore,TotalGold,Mileage,Enemy,Barrier,Gold,Money,Treasure,ScoreBonus,GoldBonus}",
            "{Button - RoleUpgrade,Button - WeaponUpgrade,Button - MainMenu,Button - SkateUpgrade,Button - Restart}")));
        RunSwap(ref states.panelTimer, RunTemplate<GSTimer>("Panel - Timer", t =>
        {
            t.m_block.SetActive(false);
            t.m_tween2.enabled = t.m_tween1.enabled = false;
        }));
        RunSwap(ref states.panelMissionSituation, RunTemplate<GSMissionSituation>("Panel - MissionSituation", p =>
        {
            Build(p.gameObject, "AnchorScale", "{Success,Description,Button - Return,Button - Restart,Button - Return2}",
                "{StarOne,StarTwo,StarThree}/-SpriteStarM", "Reward/{-Item_Template/{Content,SpriteName},-CoinReward}");
            p.stars = new[] { Node(p.gameObject, "-Star1"), Node(p.gameObject, "-Star2"), Node(p.gameObject, "-Star3") };
        }));
    }

    // The main HUD: distance (m_mileageLabel), score (Score/m_score), hearts, power-up buttons, the skill
    // button and the stage mission.
    static void RunHud(GSPanelMain main)
    {
        foreach (UITweener t in new UITweener[] { main.m_tweenHurtHint, main.m_HintBarrierTween, main.m_ShootHeadTween })
            t.enabled = false;
        main.m_maskBlack.gameObject.SetActive(false);
        main.m_panelMission.SetActive(false);
        Build(main.gameObject, "SliderHP", "AnchorCenter", "EggIcon/EggNum", "EggTexture", "Heart", "Sprite - Frame", "Sprite - Mileage",
            "{ButtonFastforward,ButtonGuard,ButtonMagnet,ButtonCustomShield}/Block", "ButtonCustomShield/Label");
        Build(main.m_sliderEnery, "Player");
        var input = Node(main.gameObject, "Input").AddComponent<GSModuleInput>();
        input.buttonSkillLong.name = "ButtonSkillLong";
        Build(input.buttonSkillLong, "Block1", "fx_skillbutton", "CountDown");
        input.buttonSkillLong.AddComponent<SkillButtonTap>();
        Build(input.guideBox, "Texture");
        input.spriteArrowHead.SetActive(false);
        Build(Node(main.gameObject, "Score").AddComponent<GSModuleScore>().gameObject, "-GoldenNumber");
        Node(main.gameObject, "HpEnergy").AddComponent<GSModuleHpEnergy>();
        Build(Node(main.gameObject, "StageMission").AddComponent<GSStageMission>().gameObject, "Background", "Label1");
        EnemiesHud(main);
        RunPickupsMissionPanel(main.m_panelMission);
    }

    // The skill button's wiring in the HUD prefab (an event delegate on PlayerShoot's SwitchWeapon, which is not
    // public): a tap switches the player to the costume's skill weapon, and back. A message to the player's
    // object would reach Arsenal.SwitchWeapon as well, and switch twice.
    class SkillButtonTap : MonoBehaviour
    {
        void OnClick()
        {
            typeof(PlayerShoot).GetMethod("SwitchWeapon", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(PlayerShoot.instance, null);
        }
    }

    // The player: tagged Player, its capsule standing on its feet, the model's Animator going to RunShoot1
    // when shooting and to Killed when killed, weapons under weaponScale, effects under Effect, the model
    // named Model (RollAttack moves it).
    static void RunPlayer(GameObject player)
    {
        player.tag = "Player";
        var shoot = player.AddComponent<PlayerShoot>();
        shoot.m_model.name = "Model";
        player.GetComponent<CharacterController>().center = Vector3.up;
        var controller = new RuntimeAnimatorController();
        controller.AddTransition("IsShoot", "Base Layer.RunShoot1");
        controller.AddTransition("IsKill", "Base Layer.Killed");
        shoot.m_model.AddComponent<Animator>().runtimeAnimatorController = controller;
        RunSwap(ref player.AddComponent<PlayerAnimator>().playerModel, shoot.m_model);
        var skill = player.AddComponent<PlayerSkill>();
        foreach (var fx in new[] { skill.chargeEffect, skill.plasmaEffect, skill.holyShieldEffect, skill.acquiredEffect })
            fx.SetActive(false);
        player.AddComponent<AdornmentAnimator>();
        player.AddComponent<Arsenal>();
        Build(player, "weaponScale", "Effect", "P_M_Body");
    }

    // A map along +z: its path ends at the merge point (where the next map starts), ground below it, and two
    // segments holding the map blocks (by solution name) every 50 units with their spawn points: the inlet the
    // first half, the outlet the rest. The player meets each segment's load trigger (across the lanes) before its
    // blocks: the inlet's loads the outlet, the outlet's despawns the inlet, which the player has passed.
    static void RunMap(GameObject map, params string[] blocks)
    {
        var script = map.AddComponent<MapScript>();
        script.catmullRomPath.points = new[] { new Vector3(0f, 0f, -RunMapLength), new Vector3(0f, 0f, -RunMapLength / 2), Vector3.zero };
        script.catmullRomPath.offset = script.mergePoint.localPosition = new Vector3(0f, 0f, RunMapLength);
        map.AddComponent<MapSection>();
        var ground = RunSolid(Node(map, "Ground"), RunGroundLayer, new Vector3(12f, 1f, RunMapLength + 40f));
        ground.center = new Vector3(0f, -0.5f, RunMapLength / 2);
        var inlet = RunSegment(map, "Segment_1", MapSegment.SegmentState.Inlet, blocks, 0, (blocks.Length + 1) / 2);
        inlet.nextSegments = new[] { RunSegment(map, "Segment_2", MapSegment.SegmentState.Outlet, blocks, (blocks.Length + 1) / 2, blocks.Length).gameObject };
    }

    static MapSegment RunSegment(GameObject map, string name, MapSegment.SegmentState tag, string[] blocks, int from, int to)
    {
        var segment = Node(map, name).AddComponent<MapSegment>();
        segment.segmentTag = tag;
        var trigger = RunTrigger(Node(segment.gameObject, "NextMapsLoadTrigger"), "Untagged");
        trigger.transform.localPosition = new Vector3(0f, 1f, from == 0 ? 10f : 50f + 50f * from);
        trigger.GetComponent<BoxCollider>().size = new Vector3(12f, 2f, 1f);
        RunSwap(ref segment.nextMapsLoadTriggerGO, trigger);
        for (int i = from; i < to; i++)
        {
            var block = Node(segment.gameObject, "MapBlock_" + (i + 1)).AddComponent<MapBlock>();
            block.transform.localPosition = new Vector3(0f, 0f, 50f + 50f * i);
            block.SolutionName = blocks[i];
            foreach (var (entry, x, z) in RunSpawnPoints)
                Node(block.NpcGroup, entry).transform.localPosition = new Vector3(x, 0f, z);
        }
        return segment;
    }

    // A pickup: its collect box, a trigger tagged CollectBox at body height (the stage's end across the lanes).
    static void RunPickup<T>(string name, float width = 1f) where T : Drop
    {
        EngineHost.RegisterPrefab("Prefabs/Drops/" + name, go =>
            RunTrigger(go.AddComponent<T>().m_collectBox, "CollectBox").GetComponent<BoxCollider>().size = new Vector3(width, 1f, 1f));
    }

    static GameObject RunTrigger(GameObject box, string tag)
    {
        box.tag = tag;
        box.transform.localPosition = Vector3.up;
        box.AddComponent<TriggerBox>();
        box.AddComponent<BoxCollider>().isTrigger = true;
        EngineHost.Complete(box);
        return box;
    }

    static BoxCollider RunSolid(GameObject go, int layer, Vector3 size)
    {
        go.layer = layer;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    // A panel template: a blank asset (not in the scene) carrying state T.
    static GameObject RunTemplate<T>(string name, Action<T> build) where T : Component
    {
        var panel = Resources.Load<GameObject>("UI/Prefab/pfShoot_Portrait/" + name);
        build(panel.AddComponent<T>());
        return panel;
    }

    // Points a field at value instead of the blank child made for it.
    static void RunSwap<T>(ref T field, T value) where T : Object
    {
        Object.DestroyImmediate(field is Component c ? c.gameObject : field);
        field = value;
    }
}
