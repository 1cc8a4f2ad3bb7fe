/*
 * A concrete boss with id 0 that runs a per-frame state machine on top of Boss. Start loads its
 * BossData, calls init and registers skills. Update handles reborn resets, the approach and
 * lane-switch movement, and the dispatch on bossStatus, and it switches to GoAway once
 * durationTime has passed since the intro. The intro begins when the player comes within
 * displayDistance. A sofa child's animator mirrors the boss's attack, death and end animations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossOne : Boss {
    private int bossID = 0;
    SofaAnimator sofaAnimator;
    bool bossInto = true;
    bool changeStatus = true;
    // Use this for initialization
    void Start () {
        // Setup
        foreach (KeyValuePair<int, BossData> kvp in GameDataMng.GameInfo.bossData) {
            if (bossID == kvp.Key) {
                bossData = kvp.Value;
            }
        }
        init();

        kShareSkillCD = bossData.shareSkillCD;
        // Every weighted skill starts ready, but only skills with a BossSkillData entry reach
        // skillDic. Any other skill can still be picked but does nothing in UseSkill.
        foreach (KeyValuePair<int, int> kvp in bossData.skillAndWeight) {
            skillReady.Add(kvp.Key, true);
            BossSkillData temp;
            GameDataMng.GameInfo.bossSkillData.TryGetValue(kvp.Key, out temp);
            if(temp != null) {
                skillDic.Add(kvp.Key, temp);
            }
        }

        GameObject Sofa = GenericHelper.FindChildByName(m_model, "Sofa", true);
        sofaAnimator = Sofa.GetComponent<SofaAnimator>();
    }

    /// <summary>
    /// Runs every frame while Inactived. The display and UI calls repeat until WaitForChangeStatus
    /// changes the status, and bossInto makes sure the intro coroutine starts only once.
    /// </summary>
    void BossInactive() {
        Vector3 diff = _transform.position - ShootManager.instance.playerTransform.position;
        if(diff.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning()) {
            DisplayHpBar(false);
            DisplayBody(true, true, true);
            UpdateHpBar();
            if(bossUI){
                bossUI.SetActive(true);
            }
            UpdateBossHealth();
            if (bossInto) {
                float t = bossAnimator.GetStartLength();
                StartCoroutine("WaitForChangeStatus", t);
                bossInto = false;
            }
        }
    }

    /// <summary>
    /// Waits for the start animation plus 3 seconds, then enters Idle and records existTime, which
    /// starts the durationTime countdown in Update.
    /// </summary>
    IEnumerator WaitForChangeStatus(float t) {
        yield return new WaitForSeconds(t + 3f);
        bossStatus = BossStatus.Idle;
        d_state = BarrierState.Idle;
        existTime = Time.time;
    }

    void BossIdle() {
        PickSkill(bossData.shareSkillCD);
    }

    /// <summary>
    /// Runs each frame in Dead status. Destruction is delayed by the death clip length so the
    /// animation can play out.
    /// </summary>
    void BossDie() {
        bossAnimator.SetDead(true);
        sofaAnimator.SetDead(true);
        if (bossUI) {
            bossUI.SetActive(false);
        }
        float t = bossAnimator.GetDeathLength();
        Destroy(gameObject, t);
    }

    void BossGoAway() {
        bossAnimator.SetEnd(true);
        sofaAnimator.SetEnd(true);
        float t = bossAnimator.GetEndLength();
        if (bossUI) {
            bossUI.SetActive(false);
        }
        Destroy(gameObject, t);
    }

    /// <summary>
    /// Triggers both attack animations first, then spawns the obstacle 0.5 seconds before the
    /// attack delay t ends; with the 0.8-second default that is 0.3 seconds. Unlike the base
    /// version, it does not start the cooldown itself: InitDifferentObstacle does.
    /// </summary>
    protected override IEnumerator SkillObstacle(float t) {
        if (bossAnimator) {
            bossAnimator.SetAttack();
        }
        if (sofaAnimator) {
            sofaAnimator.SetAttack();
        }
        yield return new WaitForSeconds(t - 0.5f);
        bossStatus = BossStatus.SkillObstacle;
        int id = (int)BossSkill.SkillObstacle;
        if (skillReady.ContainsKey(id)) {
            skillReady[id] = false;
        }
        InitDifferentObstacle();
    }

    /// <summary>
    /// The same weighted draw as GetOneSkill, over obstacle names. Returns null when no entry is
    /// reached, for example with an empty table.
    /// </summary>
    string GetOneObstacle() {
        int totalWeight = 0;

        foreach (KeyValuePair<string, int> kvp in barrierData.BossObstacle)
            totalWeight += kvp.Value;
        int random = UnityEngine.Random.Range(1, totalWeight + 1);
        int index = 0;
        foreach (KeyValuePair<string, int> kvp in barrierData.BossObstacle) {
            index += kvp.Value;
            if (random <= index) {
                return kvp.Key;
            }
        }
        return null;
    }
    /// <summary>
    /// x is -2, 0 or 2: Range(-1, 2) over ints gives -1, 0 or 1, which is doubled. The obstacle is
    /// placed 3 units toward lower z, at the boss's height. A prefab name containing BOSS_OB3 gives
    /// a 3-second cooldown and any other gives 2; with no BarrierData found, the cooldown is 0.
    /// Status returns to Idle either way.
    /// </summary>
    void InitDifferentObstacle() {
        string obName = GetOneObstacle();
        float ct = 0f;
        BarrierData bd = Database.instance.barrierDB.getBarrierData(obName);
        if (bd != null) {
            GameObject go = Resources.Load(bd.prefab) as GameObject;
            // random
            float randomAngle = UnityEngine.Random.Range(-1, 2) * 2;
            if (go.name.Contains("BOSS_OB3")) {
                Vector3 pos = new Vector3(randomAngle, _transform.position.y, _transform.position.z - 3f);
                InitObstacle(go, pos, bd);
                ct = 3f;
            } else {
                Vector3 pos = new Vector3(randomAngle, _transform.position.y, _transform.position.z - 3f);
                InitObstacle(go, pos, bd);
                ct = 2f;
            }
        }
        test = false;
        testTime = 0f;
        bossStatus = BossStatus.Idle;
        StartCoroutine(WaitForObstacleCD(ct));
    }

    /// <summary>
    /// Sets Dead so that the next DoBaseOnStatus call runs BossDie.
    /// </summary>
    protected override void CustomDie() {
        DisplayBody(false, true, true);
        DisplayHpBar(false);
        GameScore.Kills++;
        SetGameMission();
        bossStatus = BossStatus.Dead;
        d_state = BarrierState.Dead;
    }

    /// <summary>
    /// While the player is dead or finished, the animators are reset to idle only once.
    /// changeStatus guards this and is set again by Update on reborn. SkillObstacle does nothing
    /// here because the SkillObstacle coroutine drives that phase.
    /// </summary>
    void DoBaseOnStatus() {
        if (PlayerShoot.instance.isDeadOrEnd()) {
            if (changeStatus) {
                changeStatus = false;
                if (bossAnimator) {
                    bossAnimator.ClearAllStates();
                    bossAnimator.PlayIdle();
                }
                if (sofaAnimator) {
                    sofaAnimator.ClearAllStates();
                }
            }
            return;
        }
        switch (bossStatus) {
            case BossStatus.Inactived:
                BossInactive();
                break;
            case BossStatus.Idle:
                BossIdle();
                break;
            case BossStatus.free:
                break;
            case BossStatus.SkillObstacle:
                break;
            case BossStatus.SkillCrash:
                SkillCrash();
                break;
            case BossStatus.CrashBack:
                CrashBack();
                break;
            case BossStatus.Shoot:
                // Fires one centered line. The shoot cooldown started inside sets Idle at once, so
                // this runs once per Shoot.
                FireMultipleLine(1);
                break;
            case BossStatus.Dead:
                BossDie();
                break;
            case BossStatus.GoAway:
                BossGoAway();
                break;
            default:
                break;
        }
    }

    void Update () {
        // On reborn, the boss is placed kDistanceFromPlayer ahead of the player in z and all
        // skills are marked ready. An active boss returns to Idle, which ends any charge or shot
        // in progress.
        if (GSPanelMain.instance.isRebornStatus) {
            if (bossStatus != BossStatus.Inactived) {
                bossStatus = BossStatus.Idle;
            }
            ResetSkillReady();
            changeStatus = true;

            Vector3 playerPosition = PlayerShoot.instance.transform.position;
            Vector3 nextPosition = new Vector3(playerPosition.x, playerPosition.y, playerPosition.z + kDistanceFromPlayer);
            _transform.position = nextPosition;
        }


        Vector3 diff = _transform.position - ShootManager.instance.playerTransform.position;
        // Within range and not charging, the boss moves along its local -z at the player's speed,
        // then adds this frame's lane-switch offset.
        if (diff.magnitude <= kDistanceFromPlayer && bossStatus != BossStatus.SkillCrash && bossStatus != BossStatus.CrashBack) {
            _transform.Translate(0, 0, - playerSpeed * Time.deltaTime);
            //lane switch anim
            moveOffset = _laneState.GetLaneSwitchStatePosition(_transform.position, Time.time, kMoveTime);
            _transform.position += moveOffset;
        }

        DoBaseOnStatus();

        // Checked after the status dispatch, so the GoAway handler runs on the next frame.
        // existTime stays 0 until the intro has finished.
        if(existTime != 0f) {
            if(Time.time - existTime >= bossData.durationTime) {
                bossStatus = BossStatus.GoAway;
            }
        }
    }
}
