using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's skills in a run: the skill button, the timed magnet and speed-up, the charge (a dash
/// that ignores damage and crushes what it meets), the shields and healing. Timed skills run out in
/// UpdateSkill, which the player calls each running frame.
/// </summary>
public class PlayerSkill : MonoBehaviour
{
    private const int kChargeDamage = 10000;
    private const float kClearScreenDistance = 20f;

    public static PlayerSkill Share { get; private set; }

    public GameObject chargeEffect;
    public GameObject plasmaEffect;
    public GameObject holyShieldEffect;
    public GameObject acquiredEffect;

    public List<GameObject> block1List = new List<GameObject>();
    public List<GameObject> effectList = new List<GameObject>();

    public int chargeDamage;
    public bool d_hasMagnet;
    public bool d_hasSpeed;
    public bool isSkillColdTime;
    public bool isChargeStatusReallyOver = true;
    public bool isChangeWorldType;
    public bool firstChargeOrNot;

    private float d_magnetEnd;
    private float d_speedEnd;
    private float d_speedRate;
    private GameObject d_speedFx;
    private float d_chargeEnd;

    void Awake()
    {
        Share = this;
    }

    #region skill button
    public void ShowSkill()
    {
        SetButton(isSkillColdTime, !isSkillColdTime);
    }

    public void HideSkill()
    {
        SetButton(true, false);
    }

    public void HideSkillEffect()
    {
        SetActive(effectList, false);
    }

    /// <summary>
    /// Block1 covers the skill button; the effect marks it as ready.
    /// </summary>
    private void SetButton(bool covered, bool effect)
    {
        SetActive(block1List, covered);
        SetActive(effectList, effect);
    }

    private static void SetActive(List<GameObject> list, bool value)
    {
        foreach (GameObject go in list)
        {
            if (go)
            {
                go.SetActive(value);
            }
        }
    }
    #endregion

    public void UpdateSkill()
    {
        if (d_hasMagnet && Time.time > d_magnetEnd)
        {
            d_hasMagnet = false;
        }
        if (d_hasSpeed && Time.time > d_speedEnd)
        {
            d_hasSpeed = false;
            MapLoop.instance.ItemSpeed = d_speedRate;
            Spawner.Kill(d_speedFx);
        }
        if (PlayerShoot.instance.isChargeStatus && Time.time > d_chargeEnd)
        {
            EndCharge();
        }
    }

    /// <summary>
    /// Every timed skill runs out now, as after a revive.
    /// </summary>
    public void ResetSkill()
    {
        d_magnetEnd = d_speedEnd = d_chargeEnd = 0;
        UpdateSkill();
    }

    #region pickups and items
    /// <summary>
    /// Receiver of the one-run items used at the start (FirstCharge): the plasma shield takes buff
    /// hits, the long charge dashes.
    /// </summary>
    public void OnSkill(SkillDB.SkillEnum id)
    {
        SkillDB.SkillData data = Database.instance.skillDB.getSkillData(id);
        if (id == SkillDB.SkillEnum.Skill_PlasmaShield)
        {
            PlayerShoot.instance.customeShieldLeft = (int)data.buff;
            GSPanelMain.instance.SetCustomeShieldState(PlayerShoot.instance.customeShieldLeft);
            SetEffectPlasma(true);
        }
        else if (id == SkillDB.SkillEnum.Skill_ChargeLong)
        {
            OnSkillCharge(data.info, data.duration, kChargeDamage);
        }
    }

    /// <summary>
    /// A skill pickup gives the magnet for the pickup's duration.
    /// </summary>
    public void OnSkill(DropData data)
    {
        GetMagnetSkill(data.duration);
    }

    /// <summary>
    /// The magnet; in parkour the skate perk's parkourMagnetOverTime lengthens it.
    /// </summary>
    public void GetMagnetSkill(float duration)
    {
        duration += GameRuntimeData.parkourMagnetOverTime;
        d_hasMagnet = true;
        d_magnetEnd = Time.time + duration;
        GSPanelMain.instance.OnShowMagnet(duration);
    }

    public void OnSkillMagnet(int duration)
    {
        GetMagnetSkill(duration);
    }

    /// <summary>
    /// Speed-up for duration (renewed by each pickup); when it runs out the item speed goes back to
    /// rate and its effect is removed.
    /// </summary>
    public void SpeedSap(float duration, float rate, GameObject fx)
    {
        d_speedEnd = Time.time + duration;
        d_speedRate = rate;
        d_speedFx = fx;
        GSPanelMain.instance.OnShowFastforward(duration);
    }

    public void OnCure(float amount)
    {
        GameScore.Hp = Mathf.Min(GameScore.HpMax, GameScore.Hp + amount);
    }

    /// <summary>
    /// Heals percent of the maximum health.
    /// </summary>
    public void OnCureOfHeartHp(int percent)
    {
        OnCure(GameScore.HpMax * percent * 0.01f);
    }
    #endregion

    #region charge
    /// <summary>
    /// The charge: for duration the run goes speed times faster, hits are ignored and what the
    /// player meets takes damage (ChargeDamage clears around the player).
    /// </summary>
    public void OnSkillCharge(float speed, float duration, int damage)
    {
        PlayerShoot player = PlayerShoot.instance;
        player.isChargeStatus = true;
        player.d_isCharging = true;
        player.ClearCharge = true;
        chargeDamage = damage;
        isChargeStatusReallyOver = false;
        d_chargeEnd = Time.time + duration;
        MapLoop.instance.SkillSpeed = speed;
        (GenericHelper.GetComponent<ChargeDamage>(gameObject) as ChargeDamage).enabled = true;
        chargeEffect.SetActive(true);
    }

    public void OnSkillChargeShort()
    {
        SkillDB.SkillData data = Database.instance.skillDB.getSkillData(SkillDB.SkillEnum.Skill_ChargeShort);
        OnSkillCharge(data.info, data.duration, kChargeDamage);
    }

    /// <summary>
    /// The skate perk's charge in parkour, at the revive charge's speed.
    /// </summary>
    public void ParkourCharge(int duration)
    {
        OnSkillCharge(GetReliveCharge().info, duration, kChargeDamage);
    }

    /// <summary>
    /// Called when health runs out: with the skate's death-charge perk the player charges on once
    /// with full health, otherwise the player dies.
    /// </summary>
    public void DeadCharge()
    {
        if (GameRuntimeData.isParkourDeathCharge)
        {
            GameRuntimeData.isParkourDeathCharge = false;
            GameScore.Hp = GameScore.HpMax;
            SkillDB.SkillData data = GetReliveCharge();
            OnSkillCharge(data.info, data.duration, kChargeDamage);
            return;
        }
        EndCharge();
        PlayerShoot.instance.status = PlayerShoot.PlayerStatus.Dead;
    }

    public void HideCharging()
    {
        chargeEffect.SetActive(false);
    }

    private void EndCharge()
    {
        PlayerShoot player = PlayerShoot.instance;
        if (!player.isChargeStatus)
        {
            return;
        }
        player.isChargeStatus = false;
        player.d_isCharging = false;
        player.ClearCharge = false;
        isChargeStatusReallyOver = true;
        MapLoop.instance.SkillSpeed = 1;
        GetComponent<ChargeDamage>().enabled = false;
        HideCharging();
        if (GameRuntimeData.isParkourCharge)
        {
            GameRuntimeData.isParkourCharge = false;
            ShooterInput.Instance.AcceptInput = true;
        }
    }

    private SkillDB.SkillData GetReliveCharge()
    {
        return Database.instance.skillDB.getSkillData(SkillDB.SkillEnum.skill_ChargeRelieve);
    }
    #endregion

    #region effects
    public void SetEffectPlasma(bool on)
    {
        plasmaEffect.SetActive(on);
    }

    /// <summary>
    /// The holy shield has taken a hit: its effect plays once more.
    /// </summary>
    public void SapHolyShied()
    {
        Replay(holyShieldEffect);
    }

    public void SetAcquiredEffect()
    {
        Replay(acquiredEffect);
    }

    private static void Replay(GameObject effect)
    {
        effect.SetActive(false);
        effect.SetActive(true);
    }

    /// <summary>
    /// Removes the enemies around center (after a revive or the bonus stage) as a charge would.
    /// </summary>
    public void ClearScreenNPC(Vector3 center)
    {
        GameObject clear = new GameObject("ClearScreenNPC");
        clear.transform.position = center;
        clear.AddComponent<ChargeDamage>().ClearScreen(kClearScreenDistance);
        Destroy(clear);
    }
    #endregion
}
