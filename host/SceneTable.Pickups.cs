// The scene table, the run's pickups, vehicles and play modes: the drop prefabs that the drop table names, the
// tank, the vehicles, the mode drops, the bonus stage's map, the endless run's later maps and challenge stages
// 2, 3, 7 and 9.
using UnityEngine;

public static partial class SceneTable
{
    // Spawn points that the maps of this file add to each block: Entry_4 one in the middle lane, Entry_5/6/7 a
    // row of sixteen in the middle, left and right lanes.
    static readonly (string, float)[] PickupsRows = { ("Entry_5", 0f), ("Entry_6", -2f), ("Entry_7", 2f) };

    static void RunPickupsPrefabs()
    {
        RunPickup<HpPercentage>("DP_HpPercentage");
        RunPickup<TreasureChest>("DP_FreeTreasure");
        RunPickup<WeaponItem>("DP_Weapon");
        RunPickup<ShapeShift>("DP_Tank");
        RunPickup<Mail>("DP_Mail");
        RunPickup<JumpMoving>("DP_Jump");
        RunPickup<SmokeSignal>("DP_Smoke");
        // The forced moves show their WallBox (blank, off until then) half a second after the move.
        foreach (var (name, left) in new[] { ("DP_Left", true), ("DP_Right", false) })
            EngineHost.RegisterPrefab("Prefabs/Drops/" + name, go =>
            {
                var drop = left ? (Drop)go.AddComponent<LeftMoving>() : go.AddComponent<RightMoving>();
                RunTrigger(drop.m_collectBox, "CollectBox");
                Node(go, "-WallBox");
            });
        // The mode drops: the world type each switches to and the camera it moves to.
        RunPickupsMode("DP_3d", WorldType.ShooterMode, new Vector3(0f, 3f, -6f), Vector3.zero, 60f);
        RunPickupsMode("DP_Parkour", WorldType.ParkourMode, new Vector3(0f, 2.5f, -5f), new Vector3(10f, 0f, 0f), 65f);
        RunPickupsMode("DP_Balcony", WorldType.LandscapeScroll, new Vector3(3f, 3f, -5f), new Vector3(10f, -20f, 0f), 60f);
        RunPickupsMode("DP_Factory", WorldType.FactoryMode, new Vector3(0f, 4f, -7f), new Vector3(10f, 0f, 0f), 60f);
        RunPickupsMode("DP_BossMode", WorldType.BossMode, new Vector3(0f, 3.5f, -8f), new Vector3(5f, 0f, 0f), 60f);
        RunPickupsMode("DP_Bonus", WorldType.BonusMode, new Vector3(0f, 2.5f, -5f), new Vector3(10f, 0f, 0f), 65f);
        RunPickupsVehicle<Motor, VehicleGun>("DP_Motor", RunMotorGun);
        RunPickupsVehicle<Wing, WingLaserGun>("DP_Wing", RunWingGun);
        // The tank the player turns into: lane changes as Animator triggers, a gun that shoots the enemies' bodies.
        EngineHost.RegisterPrefab("Prefabs/Players/Tank", go =>
        {
            var controller = new RuntimeAnimatorController();
            controller.AddTransition("IsRunLeft", "Base Layer.RunLeft");
            controller.AddTransition("IsRunRight", "Base Layer.RunRight");
            go.AddComponent<Animator>().runtimeAnimatorController = controller;
            var gun = Node(go, "Gun").AddComponent<VehicleGun>();
            RunMotorGun(gun);
            gun.gameObject.AddComponent<PickupsGunData>().weaponId = 300;
        });

        // The endless run goes on from the guide's map (Map1_1) to these (StageInfinite.bytes).
        RunPickupsMap("Map1_Pickups", "Block_Pickups_Heal", "Block_Pickups_Chest", "Block_Pickups_Weapon", "Block_Pickups_Mail", "Block_Pickups_Moves");
        // The bonus stage's drop stands at the end of Map1_Modes: the player goes up past its segments' triggers, and
        // comes down into Map1_Rides, whose segments the bonus stage's end loads, before its shooter drop.
        RunPickupsMap("Map1_Modes", "Block_Pickups_Parkour", "Block_Pickups_Balcony", "Block_Pickups_Factory", "Block_Pickups_BossMode", "Block_Pickups_Bonus");
        RunPickupsMap("Map1_Rides", "Block_Pickups_CoinsMid", "Block_Pickups_CoinsMid", "Block_Pickups_Shooter", "Block_Pickups_Tank", "Block_Soldiers");
        RunPickupsMap("Map1_Wings", "Block_Pickups_Motor", "Block_Soldiers", "Block_Soldiers", "Block_Pickups_Coins", "Block_Pickups_Wing");
        // Challenge stages: 2 and 9 coins (the lanes' rows, walls in the middle where the coins leave it), 3 distance
        // (five maps of walls to dodge and speed-ups, then the end), 7 chests (one in each lane).
        RunPickupsMap("Map1_F2", "Block_Pickups_CoinsMid", "Block_Pickups_CoinsLeft", "Block_Pickups_CoinsMid", "Block_Pickups_CoinsRight", "Block_Finish");
        RunPickupsMap("Map1_F9", "Block_Pickups_CoinsMid", "Block_Pickups_CoinsLeft", "Block_Pickups_CoinsRight", "Block_Pickups_CoinsMid", "Block_Pickups_CoinsLeft");
        RunPickupsMap("Map1_F9_2", "Block_Pickups_CoinsRight", "Block_Pickups_CoinsMid", "Block_Pickups_CoinsLeft", "Block_Pickups_CoinsMid", "Block_Finish");
        RunPickupsMap("Map1_F3", "Block_Pickups_DodgeMid", "Block_Pickups_DodgeSides", "Block_Pickups_DodgeMid", "Block_Pickups_DodgeSides", "Block_Pickups_DodgeMid");
        RunPickupsMap("Map1_F3_End", "Block_Pickups_DodgeMid", "Block_Pickups_DodgeSides", "Block_Finish");
        RunPickupsMap("Map1_F7", "Block_Pickups_ChestLeft", "Block_Pickups_Chest", "Block_Pickups_ChestRight", "Block_Pickups_CoinsMid", "Block_Finish");
        // The bonus stage (BonusManager): a short map above the track, placed where its drop stands, whose ground
        // reaches back to where the player comes in (the drop switches modes 50 ahead); its end takes the player back.
        EngineHost.RegisterPrefab("Prefabs/Maps/MapBonus_Test", go =>
        {
            const float length = 150f;
            RunMap(go, "Block_Pickups_BonusCoins", "Block_Pickups_BonusCoins");
            RunPickupsEntries(go);
            var script = go.GetComponent<MapScript>();
            script.catmullRomPath.points = new[] { Vector3.zero, new Vector3(0f, 0f, length / 2), new Vector3(0f, 0f, length) };
            script.catmullRomPath.offset = script.mergePoint.localPosition = new Vector3(0f, 0f, length);
            var ground = Node(go, "Ground").GetComponent<BoxCollider>();
            ground.size = new Vector3(12f, 1f, length + 100f);
            ground.center = new Vector3(0f, -0.5f, length / 2 - 30f);
            var exit = RunTrigger(Node(go, "BonusExit"), "Untagged");
            exit.transform.localPosition = new Vector3(0f, 1f, length - 10f);
            exit.GetComponent<BoxCollider>().size = new Vector3(12f, 2f, 1f);
            exit.AddComponent<PickupsBonusExit>();
        });
    }

    // A map of this file: RunMap's blocks and spawn points, and the single point and the rows above.
    static void RunPickupsMap(string name, params string[] blocks)
    {
        EngineHost.RegisterPrefab("Prefabs/Maps/" + name, go =>
        {
            RunMap(go, blocks);
            RunPickupsEntries(go);
        });
    }

    static void RunPickupsEntries(GameObject map)
    {
        foreach (var block in map.GetComponentsInChildren<MapBlock>(true))
        {
            Node(block.NpcGroup, "Entry_4/A").transform.localPosition = new Vector3(0f, 0f, 22f);
            foreach (var (entry, x) in PickupsRows)
                for (int i = 0; i < 16; i++)
                    Node(block.NpcGroup, entry + "/P" + i).transform.localPosition = new Vector3(x, 0f, 1.5f + 3f * i);
        }
    }

    // A mode drop: WorldMode with the world type and the camera's place, turn and field of view.
    static void RunPickupsMode(string name, WorldType type, Vector3 position, Vector3 rotation, float fieldOfView)
    {
        EngineHost.RegisterPrefab("Prefabs/Drops/" + name, go =>
        {
            var mode = go.AddComponent<WorldMode>();
            RunTrigger(mode.m_collectBox, "CollectBox");
            mode.worldType = type;
            mode.destinationPosition = position;
            mode.destinationRotation = rotation;
            mode.destinationFieldOfView = fieldOfView;
        });
    }

    // A vehicle lying in a lane: its gun (on the vehicle, as Motor and Wing find it), the model with the drive,
    // start, end, hit and die clips, the collect box and the VehicleBox (tagged Vehicle); PickupsRide is its seat.
    static void RunPickupsVehicle<TVehicle, TGun>(string name, System.Action<TGun> gun) where TVehicle : Vehicle where TGun : Weapon
    {
        EngineHost.RegisterPrefab("Prefabs/Drops/" + name, go =>
        {
            gun(go.AddComponent<TGun>());
            var vehicle = go.AddComponent<TVehicle>();
            RunTrigger(vehicle.m_collectBox, "CollectBox");
            vehicle.m_model.AddComponent<VehicleAnimation>();
            vehicle.m_model.AddComponent<Animation>();
            RunTrigger(Node(go, "VehicleBox"), "Vehicle").GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
            go.AddComponent<PickupsRide>();
        });
    }

    // The seat of a vehicle (the receiver of the player's boarding, which the game's code sends as OnMotor/OnWing
    // with no receiver): the collect box boards it, while the VehicleBox's CustomVehicle keeps the vehicle under
    // MapManager past its map; the vehicle's gun fires in place of the player's for the drop's duration, then the
    // vehicle is dropped back on the track (Vehicle.DropVehicle) and the player's gun returns.
    class PickupsRide : MonoBehaviour
    {
        static PickupsRide riding;
        Vehicle vehicle;
        Weapon weapon;
        Vector3 boardedAt;
        float leaveAt;

        void Start()
        {
            vehicle = GetComponent<Vehicle>();
            vehicle.m_collectBox.GetComponent<TriggerBox>().triggerSignals += OnBoard;
        }

        void OnBoard(string tagName, GameObject other)
        {
            if (other.tag != "Player" || riding != null || PlayerShoot.instance.d_isCharging)
                return;
            riding = this;
            weapon = GetComponent<Weapon>();
            boardedAt = transform.position;
            leaveAt = Time.time + vehicle.dropData.duration;
            vehicle.m_model.SetActive(false);
            PlayerShoot.instance.VehicleName = vehicle.vehicleName;
            Arsenal.instance.DischargeWeapon();
            vehicle.OnAnimateStart();
            vehicle.OnAnimateDrive();
            if (vehicle is Motor motor) motor.LoadFS(); else ((Wing)vehicle).LoadFS();
            weapon.OnStartFire();
        }

        void LateUpdate()
        {
            if (riding != this)
                return;
            transform.position = PlayerShoot.instance.transform.position;
            if (Time.time < leaveAt && ShootManager.instance.IsRunning())
                return;
            Leave();
            transform.position = boardedAt;
            vehicle.DropVehicle();
        }

        // The ride ends: the vehicle's gun stops and the player's comes back.
        void Leave()
        {
            weapon.OnStopFire();
            if (vehicle is Motor motor) motor.ReleaseFS(); else ((Wing)vehicle).ReleaseFS();
            vehicle.OnAnimateEnd();
            PlayerShoot.instance.VehicleName = null;
            if (!MapManager.Share.IsParkourMode() && !MapManager.Share.IsLandscape() && !MapManager.Share.IsBonusMode())
                Arsenal.instance.EquipWeapon();
            riding = null;
        }
    }

    // The tank's gun takes its data from the weapon table (PlayerTank leaves it unset).
    class PickupsGunData : MonoBehaviour
    {
        public int weaponId;

        void Awake()
        {
            GetComponent<Weapon>().weaponData = WeaponInfo.Create(weaponId);
        }
    }

    // The end of the bonus stage: the track's segments that the player passed above are loaded, and the player
    // goes back down (BonusManager.Exit).
    class PickupsBonusExit : MonoBehaviour
    {
        void Start()
        {
            GetComponent<TriggerBox>().triggerSignals += (tagName, other) =>
            {
                if (other.tag != "Player" || !MapManager.Share.IsBonusMode() || ShootManager.instance.gameStatus == ShootStatus.Transition)
                    return;
                MapLoop.instance.CalculateTriggerPosition(BonusManager.Instance.GetBonusOutletLenth());
                BonusManager.Instance.Exit();
            };
        }
    }

    // The HUD's run mission panel, which the mail opens: the mission's name, count and close button, the finish
    // sequence.
    static void RunPickupsMissionPanel(GameObject panel)
    {
        panel.AddComponent<Animation>();
        panel.AddComponent<GSPanelMission>();
        Build(panel, "Mission/{MissionName,ButtonClose}", "MissionNumber", "MissionFinish", "LabelMissionFinish");
    }
}
