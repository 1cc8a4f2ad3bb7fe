/*
 * A caged hostage barrier. As the player approaches, it reports progress toward it to the main
 * panel and plays its attack animation once when close. When it dies, it opens the cage, plays a
 * sound and marks itself saved. After that, CustomIdle may place one drop in its hand, and when
 * the player collects that drop the whole hostage is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Hostage : Barrier {

    public GameObject m_cage;
    public GameObject m_broken;
    public GameObject m_help;
    public Transform m_hand;
    private AudioSource _LadyKiss;

    // Use this for initialization
    void Start()
    {
        // This can be null. CustomDie checks for that before playing.
        _LadyKiss = GetComponent<AudioSource>();
        InitBarrier();
    }

    bool isFirstShowHint = true;
    bool isFirstCalculate = true;

    /// <summary>
    /// d_saved switches CustomIdle to the drop branch. d_droped limits the drop to one attempt.
    /// d_sosed limits the attack animation to one play.
    /// </summary>
    bool d_saved = false;
    bool d_droped = false;
    bool d_sosed = false;

    /// <summary>
    /// Holds the first toward_barrier seen. It is the baseline for the progress ratio.
    /// </summary>
    Vector3 defaultV3;
    protected override void CustomInactive(Vector3 toward_barrier)
    {
        if (isFirstCalculate)
        {
            defaultV3 = toward_barrier;
            isFirstCalculate = false;
        }
        // Example: a first distance of 100 and a current distance of 40 give (100 - 40) / 100 =
        // 0.6.
        GSPanelMain.instance.OnShowHostageMileage((defaultV3.magnitude - toward_barrier.magnitude) / defaultV3.magnitude, true);
		// The hostage is shown only within displayDistance while ShootManager is running and it is
		// not a boss. During a boss encounter it goes straight to Dead instead.
		if (toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning() && !isBoss)
		{
            if (GameRuntimeData.currentEncounterBoss)
            {
                d_state = Barrier.BarrierState.Dead;
            }
            else
            {
                    DisplayHpBar(false);
                    DisplayBody(true, true, true);
                    UpdateHpBar();
                    d_state = Barrier.BarrierState.Idle;                
            }
		}
    }

    protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
    {
        if (d_saved)
        {
            GSPanelMain.instance.OnShowHostageMileage(0, false);
            // The drop waits until the animator no longer reports idle. CustomDie sets it to idle
            // when the hostage is freed.
            if (!d_droped && barrierAnimator != null && !barrierAnimator.IsIdle())
            {
                if (barrierData.hasDrop)
                {                    
					string drop_name = GetOneDrop(barrierData);
                    DropData dropData = Database.instance.dropDB.getDropData(drop_name);
                    if (dropData != null)
                    {
                        var prefab = Resources.Load<GameObject>(dropData.prefab);
                        // The drop is created at the hostage, then parented to m_hand with a zero
                        // local position so that it sits in the hand.
                        GameObject drop = Instantiate(prefab, _transform.position, Quaternion.identity) as GameObject;
                        drop.transform.parent = m_hand;
                        drop.transform.localPosition = Vector3.zero;
                        Drop scriptDrop = drop.GetComponent<Drop>();
                        scriptDrop.dropData = dropData;
                        if (scriptDrop.m_collectBox != null)
                        {
                            TriggerBox box = scriptDrop.m_collectBox.GetComponent<TriggerBox>();
                            // This hook makes collecting the drop run OnCollectTrigger.
                            box.triggerSignals = new TriggerBox.VoidDelegate(OnCollectTrigger);
                        }
                    }
                }
                // This flag is set even when no drop was made, so the lookup happens only once.
                d_droped = true;
            }
        }
        else
        {
            // A positive dot means the hostage is still ahead of the player. Otherwise it hides
            // its bar and progress and is disposed.
            float dot = Vector3.Dot(player_forward, toward_barrier);
            if (dot > 0)
            {
                if (null != gameObject.GetComponent<Health>())
                {
                    Health health = gameObject.GetComponent<Health>();
                    if (!health.IsFirstHit())
                    {
                        DisplayHpBar(true);
                        UpdateHpBar();
                    }
                }

                if (isFirstShowHint)
                {
                    isFirstShowHint = false;
                }
                GSPanelMain.instance.OnShowHostageMileage((defaultV3.magnitude - toward_barrier.magnitude) / defaultV3.magnitude, true);
            }
            else
            {
                DisplayHpBar(false);
                d_state = Barrier.BarrierState.Disposed;
                GSPanelMain.instance.OnShowHostageMileage(0, false);

            }

            // attackAnimate is used here as a distance threshold.
            if (!d_sosed && toward_barrier.magnitude < barrierData.attackAnimate)
            {
                if (barrierAnimator != null && barrierAnimator.m_animAttack != null)
                {
                    barrierAnimator.SetAttack();
                }
                d_sosed = true;
            }
        }
    }

    protected override void CustomDie()
    {
        GSPanelMain.instance.OnShowHostageMileage(0, false);
        DisplayHpBar(false);
        DisplayBody(false, true, true);
        // The cage is hidden 0.1 seconds later through the coroutine.
        StartCoroutine(DestroyCage());
        if (barrierAnimator != null && barrierAnimator.m_animIdle != null)
        {
            m_help.SetActive(false);
            m_broken.SetActive(true);
            if (_LadyKiss != null)
            {
                _LadyKiss.volume = GameDataMng.UserSetting.AudioVolume;
                _LadyKiss.Play();
            }
            barrierAnimator.SetIdle();
        }

        // The child named P_M_Enemy_AO is destroyed if it exists.
        if (GenericHelper.FindChildByName(gameObject, "P_M_Enemy_AO", true))
        {
            Destroy(GenericHelper.FindChildByName(gameObject, "P_M_Enemy_AO", true));
        }
        d_saved = true;
        // Counts the rescue toward the Hostage daily mission.
        GameRuntimeData.SetDailyMission("Hostage", 1);
        SetGameMission();
    }

    IEnumerator DestroyCage()
    {
        yield return new WaitForSeconds(0.1f);
        m_cage.SetActive(false);
    }

    /// <summary>
    /// 拾取到道具时，销毁整个hostage
    /// </summary>
    /// <param name="other"></param>
    void OnCollectTrigger(string tag, GameObject other)
    {
        // Only the drop's collect box touching the player destroys the hostage.
        if (tag == "CollectBox" && other.tag == "Player")
        {
            Destroy(gameObject);
        }
    } 
}
