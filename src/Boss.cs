/*
 * Base boss behaviour built on Barrier. It keeps a readiness flag for each skill, a cooldown
 * shared by all skills, and a status value that a subclass reads every frame to decide what to
 * run. A subclass loads bossData, calls init, and fills skillReady and skillDic. While the boss is
 * Idle, the subclass calls PickSkill, which draws a weighted random ready skill and runs it
 * through UseSkill. Each skill marks itself unready, sets bossStatus and starts a cooldown
 * coroutine, called by its string name, that sets the flag back to true. Lane moves go through a
 * LaneState, and bullets are configured from the weapon returned by UserInfoUtil.GetCurrentWeapon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss : Barrier {
    /// <summary>
    /// Set in Awake, so it refers to the Boss that woke up most recently.
    /// </summary>
    public static Boss instance;

    protected float testTime = 0f;

    protected bool test = false;

    public BossStatus bossStatus;
    /// <summary>
    /// Filled from bossData.shareSkillCD by BossOne.Start. PickSkill takes its delay as an argument
    /// instead of reading this field.
    /// </summary>
    protected float kShareSkillCD = 0f;

    /// <summary>
    /// Read once in init, so a later change to the player's speed is not seen by the charge, the
    /// retreat or the approach movement.
    /// </summary>
    protected float playerSpeed = 0f;

    protected LaneState _laneState;

    protected BossAnimator bossAnimator;

    /// <summary>
    /// Time at which the boss entered Idle after its intro. A value of 0 means the durationTime
    /// countdown in BossOne.Update has not started.
    /// </summary>
    protected float existTime = 0f;

    protected BossData bossData;

    /// <summary>
    /// Keyed by BossSkill values. True means that skill's own cooldown has run out, and PickSkill
    /// only considers true entries.
    /// </summary>
    protected Dictionary<int, bool> skillReady = new Dictionary<int, bool>();
    /// <summary>
    /// Holds only skills that have a BossSkillData entry. UseSkill ignores any skill id missing
    /// here.
    /// </summary>
    protected Dictionary<int, BossSkillData> skillDic = new Dictionary<int, BossSkillData>();

    public Transform spawnPoint;
    public GameObject _bulletSpawner;

    protected WeaponInfo weaponInfo;

    protected UISlider bossHealth;
    protected float bossMaxHP;
    protected GameObject bossUI;
    protected UILabel bossName;
    public enum BossStatus {
        Inactived =0,
        free = 1,
        Idle = 5,

        SkillObstacle = 10,
        SkillCrash = 20,
        CrashBack = 30,
        Shoot = 40,
        Move = 50,

        GoAway = 60,
        Dead = 100
    }

    /// <summary>
    /// These ids are also the keys of bossData.skillCD and bossData.skillAndWeight. The literals 0
    /// to 3 used in the skill methods match them.
    /// </summary>
    public enum BossSkill {
        Move = 0,         
        SkillObstacle = 1,
        SkillCrash = 2,
        SkillShoot = 3
    }

    private void Awake(){
        instance = this;
    }

    /// <summary>
    /// Needs m_model, PlayerShoot.instance and GSPanelMain.instance to exist. InitBarrier runs
    /// before barrierData.hp is read into bossMaxHP. The boss starts Inactived in lane 0, and the
    /// health UI is wired up only if a "BossHealth" child is found under the main panel.
    /// </summary>
    protected void init() {
        isBoss = true;
        bossAnimator = m_model.GetComponent<BossAnimator>();

        InitBarrier();

        playerSpeed = PlayerShoot.instance.playerData.speed;
        bossStatus = BossStatus.Inactived;
        _laneState = new LaneState();
        _laneState.ResetState(0);

        bossUI = GenericHelper.FindChildByName (GSPanelMain.instance.gameObject, "BossHealth", true);
        if(bossUI){
            bossHealth = bossUI.GetComponent<UISlider>();
            bossName = GenericHelper.FindChildWidgetByName<UILabel> (bossUI, "Name", true);
            UpdateBossHealth();
        }
        bossMaxHP = barrierData.hp;
        weaponInfo = UserInfoUtil.GetCurrentWeapon();
    }

    /// <summary>
    /// Makes the obstacle skill ready again after t seconds. The ContainsKey guard keeps a boss
    /// without this skill from gaining an entry.
    /// </summary>
    protected IEnumerator WaitForObstacleCD(float t){
        yield return new WaitForSeconds(t);
        int id = (int)BossSkill.SkillObstacle;
        if (skillReady.ContainsKey(id)) {
            skillReady[id] = true;
        }
    }

    /// <summary>
    /// Waits t before switching status; when called from UseSkill, t is the attack animation
    /// length. It then starts the obstacle cooldown from skillCD key 1, or 1 second in the other
    /// branch. BossOne overrides this method.
    /// </summary>
    protected virtual IEnumerator SkillObstacle(float t) {
        yield return new WaitForSeconds(t);
        bossStatus = BossStatus.SkillObstacle;
        int id = 1;
        if (skillReady.ContainsKey(id)) {
            skillReady[id] = false;
        }
        float skillCD = -100f;
        bossData.skillCD.TryGetValue(1, out skillCD);
        if (skillCD != -100f) {
            StartCoroutine("WaitForObstacleCD", skillCD);
        } else {
            StartCoroutine("WaitForObstacleCD", 1);
        }
    }

    /// <summary>
    /// Unparents the obstacle while keeping its world position, then sets the world position, so
    /// the obstacle ends up exactly at the given point. The BarrierData is assigned only when the
    /// prefab has a Barrier component.
    /// </summary>
    protected virtual void InitObstacle(GameObject go, Vector3 transform, BarrierData bd) {
        GameObject obstru = Instantiate(go) as GameObject;
        Barrier ber = obstru.GetComponent<Barrier>();
        if (ber) {
            ber.barrierData = bd;
        }
        obstru.transform.SetParent(null, true);
        obstru.transform.position = transform;
    }

    /// <summary>
    /// Only starts the charge. SkillCrash moves the boss each frame while the status is SkillCrash,
    /// and the crash cooldown starts only when CrashBack finishes the retreat.
    /// </summary>
    protected virtual void Crash() {
        bossStatus = BossStatus.SkillCrash;
        int id = (int)BossSkill.SkillCrash;
        if (skillReady.ContainsKey(id)) {
            skillReady[id] = false;
        }
    }

    IEnumerator WaitForCrashCD(float t) {
        yield return new WaitForSeconds(t);
        int id = (int)BossSkill.SkillCrash;
        if (skillReady.ContainsKey(id)) {
            skillReady[id] = true;
        }
    }


    /// <summary>
    /// Used as the retreat distance that ends CrashBack. BossOne.Update also uses it as the
    /// approach range and as the offset for placing the boss on reborn.
    /// </summary>
    protected float kDistanceFromPlayer = 30;
    /// <summary>
    /// A gate shared by all skills. PickSkill clears it when it picks a skill, and WaitForShareCD
    /// sets it again.
    /// </summary>
    protected bool shareCDReady = true;
    /// <summary>
    /// Multiplier on playerSpeed for both the charge and the retreat. With a rate of 2, the boss
    /// moves at twice the player's speed in each direction.
    /// </summary>
    protected float kCrashRate = 2f;
    /// <summary>
    /// Called every frame in SkillCrash status. The boss moves along its local z axis, but the stop
    /// test uses world z. Once the z gap to the player is 1 or less, the status becomes CrashBack.
    /// </summary>
    protected virtual void SkillCrash() {
        // run towards player
        Vector3 delta = new Vector3(0, 0, playerSpeed * Time.deltaTime * kCrashRate);
        _transform.Translate(0, 0, delta.z);
        float distance = _transform.position.z - ShootManager.instance.playerTransform.position.z;

        if (distance <= 1f) {
            //打到了玩家，回退

            bossStatus = BossStatus.CrashBack;
        }

    }

    /// <summary>
    /// Reverses the charge each frame until the full 3D distance to the player reaches
    /// kDistanceFromPlayer. It then returns to Idle and starts the crash cooldown from skillCD key
    /// 2.
    /// </summary>
    protected virtual void CrashBack() {
        Vector3 delta = new Vector3(0, 0, -playerSpeed * Time.deltaTime * kCrashRate);
        _transform.Translate(0, 0, delta.z);

        Vector3 diff = _transform.position - ShootManager.instance.playerTransform.position;
        if (diff.magnitude >= kDistanceFromPlayer) {
            bossStatus = BossStatus.Idle;
            float skillCD = -100f;
            bossData.skillCD.TryGetValue(2, out skillCD);
            if (skillCD != -100f) {
                StartCoroutine("WaitForCrashCD", skillCD);
            } else {
                StartCoroutine("WaitForCrashCD", 1);
            }
        }
    }

    /// <summary>
    /// The lane offset that BossOne.Update computes from the lane state each frame. kMoveTime is
    /// the duration passed along with it.
    /// </summary>
    protected Vector3 moveOffset = Vector3.zero;

    protected float kMoveTime = 0.4f;

    /// <summary>
    /// StartCoroutine runs the body up to its first yield at once, so bossStatus is back to Idle
    /// before Move returns. Only the readiness flag waits for t.
    /// </summary>
    protected IEnumerator WaitForMoveCD(float t){
        bossStatus = BossStatus.Idle;
        yield return new WaitForSeconds(t);
        int id = (int)BossSkill.Move;
        if (skillReady.ContainsKey(id)) {
            skillReady[id] = true;
        }
    }
    /// <summary>
    /// Collects candidate lane offsets: -1 then -2 on the left, +1 then +2 on the right. On each
    /// side it stops at the first wall hit by a 1.5-unit ray, cast from the current position and
    /// then from 2 units further out. Example: a wall right next to the boss on the left leaves
    /// only +1 and +2. One candidate is picked at random and its x is passed to ComputeTargetLane.
    /// With no candidates, lane 0 is the target. The default move cooldown here is 3 seconds.
    /// </summary>
    protected virtual void Move() {
        bossStatus = BossStatus.Move;
        int id = (int)BossSkill.Move;
        if (skillReady.ContainsKey(id)) {
            skillReady[id] = false;
        }
        float skillCD = -100f;
        bossData.skillCD.TryGetValue(0, out skillCD);
        if (skillCD != -100f) {
            StartCoroutine("WaitForMoveCD", skillCD);
        } else {
            StartCoroutine("WaitForMoveCD", 3);
        }

        List<Vector3> availablePoses = new List<Vector3>();
        Vector3 shift = new Vector3(1, 0, 0);
        for (int index = 0; index < 2; index++) {
            Vector3 p = _transform.position - index * shift * 2;
            if (DetectWall(p, Vector3.left)) {
                break;
            }
            Vector3 newAvaliablePos = Vector3.left - index * shift;
            if (!availablePoses.Contains(newAvaliablePos)) {
                availablePoses.Add(newAvaliablePos);
            }
        }

        for (int index = 0; index < 2; index++) {
            Vector3 p = _transform.position + index * shift * 2;
            if (DetectWall(p, Vector3.right)) {
                break;
            }
            Vector3 newAvaliablePos = Vector3.right + index * shift;
            if (!availablePoses.Contains(newAvaliablePos)) {
                availablePoses.Add(newAvaliablePos);
            }
        }

        int validCount = availablePoses.Count;
        // The integer form of Range excludes its upper bound, so this is a valid index whenever
        // validCount > 0.
        int one = UnityEngine.Random.Range(0, validCount);
        int targetIndex;
        if (validCount > 0) {
            targetIndex = _laneState.ComputeTargetLane((int)availablePoses[one].x);
        } else {
            targetIndex = 0;
        }
        // Only records the start of the move. The offset itself is applied every frame in
        // BossOne.Update through GetLaneSwitchStatePosition.
        _laneState.MoveToLane(Time.time, _transform.localPosition, targetIndex, 0.1f);
    }

    /// <summary>
    /// Casts only against the "Wall" layer. When nothing is hit, hit keeps its default value, its
    /// collider is null, and the method returns false.
    /// </summary>
    bool DetectWall(Vector3 position, Vector3 direction) {
        RaycastHit hit;
        Physics.Raycast(position, direction, out hit, 1.5f, 1 << LayerMask.NameToLayer("Wall"));
        return hit.collider != null;
    }

    /// <summary>
    /// Like WaitForMoveCD, this sets status to Idle right away when started; only the readiness
    /// flag waits for t.
    /// </summary>
    IEnumerator WaitForShootCD(float t){
        bossStatus = BossStatus.Idle;
        yield return new WaitForSeconds(t);
        int id = (int)BossSkill.SkillShoot;
        if (skillReady.ContainsKey(id)) {
            skillReady[id] = true;
        }
    }

    /// <summary>
    /// Only switches to Shoot status. The subclass's status handler fires the bullets through
    /// FireMultipleLine.
    /// </summary>
    protected virtual void SkillShoot() {
        bossStatus = BossStatus.Shoot;
        int id = (int)BossSkill.SkillShoot;
        if (skillReady.ContainsKey(id)) {
            skillReady[id] = false;
        }
    }

    /// <summary>
    /// Spawns bulletPerShell bullets for one firing line. Each bullet gets its own random pitch and
    /// yaw within ±coneAngle, combined with the line's angle. When coneAngle is 0, the rotation is
    /// reset to identity, so the line angle is not applied either. Every call starts
    /// WaitForShootCD, which sets Idle at once, so the Shoot status lasts for a single call.
    /// </summary>
    protected virtual void FireOneLine(Vector3 span, Quaternion angle) {
        int count = weaponInfo.GetBaseData().bulletPerShell;
        for (int index = 0; index < count; index++) {
            Quaternion finalRot = Quaternion.FromToRotation(Vector3.forward, Vector3.forward);

            float coneAngle = weaponInfo.GetBaseData().coneAngle;

            // random spread within the cone angle
            Quaternion newRot = Quaternion.Euler(Random.Range(-coneAngle, coneAngle), Random.Range(-coneAngle, coneAngle), 0);
            finalRot *= newRot;

            // adjust bullet shooting angle
            finalRot *= angle;
            if (coneAngle == 0) {
                finalRot = Quaternion.identity;
            }
            // 根据计算出的角度和给定的偏移生产子弹

            GameObject bulletInstance;

            // Bullets come from _bulletSpawner at spawnPoint plus span when both are set.
            // Otherwise they come from the named fallback, offset from a fixed position.
            if (_bulletSpawner != null && spawnPoint != null) {
                bulletInstance = Spawner.Spawn(_bulletSpawner, spawnPoint.position + span, finalRot);
            } else {
                bulletInstance = Spawner.Spawn("fx_bullet_banana", new Vector3(0, 0.6f, 0.3f) + span, finalRot);
            }


            // Expects the spawned bullet to carry SpawnerVirtualBullet. Speed, range and damage
            // are copied from the weapon's base data.
            SpawnerVirtualBullet svb = bulletInstance.GetComponent<SpawnerVirtualBullet>();
            BulletData bd = new BulletData();
            bd = new BulletData() {
                speed = weaponInfo.GetBaseData().speed,
                range = weaponInfo.GetBaseData().range,
                damage = weaponInfo.GetBaseData().damage
            };
            svb.isBossBullet = true;
            svb.dist = 100;
            svb.Config(bd);
        }
        float skillCD = -100f;
        bossData.skillCD.TryGetValue(3, out skillCD);
        if (skillCD != -100f) {
            StartCoroutine("WaitForShootCD", skillCD);
        } else {
            StartCoroutine("WaitForShootCD", 1);
        }
    }

    /// <summary>
    /// Spreads lineMax lines evenly, with rate going from -1 to 1. Each line is shifted by rate ×
    /// span along Vector3.left and turned by rate × firingLineAngle around y. Example: lineMax 3
    /// gives rates -1, 0 and 1. With lineMax 1 the rate is 0, which also avoids dividing by zero.
    /// </summary>
    protected virtual void FireMultipleLine(int lineMax) {
        float rate = 0;
        float rotAngle = weaponInfo.GetBaseData().firingLineAngle;
        float span = weaponInfo.GetBaseData().firingLineSpan;
        for (int index = 0; index < lineMax; index++) {
            // 2i/(n-1) - 1, [-1, 1]
            rate = lineMax <= 1 ? 0 : 2 * index / (lineMax - 1.0f) - 1;
            FireOneLine(rate * Vector3.left * span, Quaternion.Euler(0, rate * rotAngle, 0));
        }
    }

    protected int kShootTimes = 3;
    
    /// <summary>
    /// Weighted random draw. It picks an integer from 1 to the total weight and returns the first
    /// key whose running weight sum reaches it. Example: weights {0:2, 3:3} give a total of 5;
    /// draws 1–2 return 0 and draws 3–5 return 3. If no key is reached, as with a total of 0, it
    /// returns -100, which UseSkill ignores when skillDic has no such key.
    /// </summary>
    protected int GetOneSkill(Dictionary<int, int> Dic) {
        int totalWeight = 0;

        foreach (KeyValuePair<int, int> kvp in Dic)
            totalWeight += kvp.Value;

        // pick a random one;

        int random = UnityEngine.Random.Range(1, totalWeight + 1);

        int index = 0;
        foreach (KeyValuePair<int, int> kvp in Dic) {
            index += kvp.Value;
            if (random <= index) {
                return kvp.Key;
            }
        }
        return -100;
    }

    IEnumerator WaitForShareCD(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        shareCDReady = true;
    }

    /// <summary>
    /// Does nothing while the shared cooldown runs or while the player is dead or finished. Builds
    /// a weight table from ready skills only, and returns without spending the shared cooldown if
    /// none are ready. The shared cooldown starts before the skill runs, so a pick that UseSkill
    /// ignores still uses it up.
    /// </summary>
    protected void PickSkill(float seconds) {
        if(shareCDReady && !PlayerShoot.instance.isDeadOrEnd()) {
            Dictionary<int, int> temSkill = new Dictionary<int, int>();
            foreach (KeyValuePair<int, bool> kvp in skillReady) {
                if (kvp.Value == true) {

                    int weight = -100;
                    bossData.skillAndWeight.TryGetValue(kvp.Key, out weight);
                    if(weight != -100)
                        temSkill.Add(kvp.Key, weight);
                }
            }
            if(temSkill.Count == 0) {
                return;
            }
            shareCDReady = false;
            StartCoroutine("WaitForShareCD", seconds);

            int skill = GetOneSkill(temSkill);
            UseSkill(skill);
        }
        // Grows on every call. BossOne resets it after spawning an obstacle.
        testTime += Time.deltaTime;
    }
    /// <summary>
    /// The obstacle skill is delayed by the attack animation length so the spawn follows the
    /// animation. The other skills start at once.
    /// </summary>
    protected void UseSkill(int skill) {
        if (!skillDic.ContainsKey(skill))
            return;
        if(skill == (int)BossSkill.Move) {
            Move();
        }else if(skill == (int)BossSkill.SkillObstacle) {
            test = true;
            float t = bossAnimator.GetAttackLength();
            StartCoroutine(SkillObstacle(t));
        } else if (skill == (int)BossSkill.SkillCrash) {
            Crash();
        } else if (skill == (int)BossSkill.SkillShoot) {
            SkillShoot();
        }
    }
    /// <summary>
    /// Marks every configured skill ready again. BossOne calls this on reborn, so skills still
    /// cooling down become usable at once.
    /// </summary>
    protected void ResetSkillReady() {
        skillReady.Clear();
        foreach (KeyValuePair<int, int> kvp in bossData.skillAndWeight) {
            skillReady.Add(kvp.Key, true);
        }
    }
    /// <summary>
    /// The slider shows health as a fraction of bossMaxHP. The label shows whole hit points clamped
    /// at 0, so extra damage never shows a negative number.
    /// </summary>
    protected void UpdateBossHealth(){
        bossHealth.value = _health.health / bossMaxHP;
        int hp = (int)_health.health;
        if(hp < 0) hp = 0;
        bossName.text = hp.ToString("D");
    }

    protected override void BossBeDamaged() {
        UpdateBossHealth();
    }
    
}
