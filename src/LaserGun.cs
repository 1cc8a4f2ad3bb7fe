/*
 * A continuous beam weapon. While firing is on and ammo remains, each frame it aims through
 * GSModuleScore.HitDetermine. At most once per 1/rate seconds it capsule-casts toward the target,
 * damages every Health it crosses and moves the beam end there. While firing is off, the shared
 * VolumeLeft refills one unit every duration/volume seconds, counted from the stop. Damage comes
 * from the selected role's heavy weapon damage, not from weapon data.
 */
using UnityEngine;

[AddComponentMenu ("Weapon/Laser Gun")]
public class LaserGun : Weapon
{
    public GameObject laserBeam;
    public LayerMask hitLayers;
    float d_lastFireTime = -1;
    Transform d_laserTF;
    LaserController d_laserSp;
    float extraWeaponDamage;
    /// <summary>
    /// Time from which the magazine refill is counted; it is set on stop and advanced by one refill
    /// interval for each unit restored.
    /// </summary>
    float d_restoreTime;

    protected override void Start()
    {
        base.Start();
        d_started = true;

        d_laserTF = laserBeam.transform;

        d_laserSp = laserBeam.GetComponent<LaserController>();
        if (d_laserSp)
        {
            // The initial beam end is range units straight ahead of the beam's transform.
            d_laserSp.target = d_laserTF.position + d_laserTF.forward * weaponData.GetBaseData().range;
        }
        laserBeam.SetActive(false);

        // Extra damage is read once in Start from the role selected at that time.
        int index = GameDataMng.UserInfo.RoleSelected;
        RoleInfo data = UserInfoUtil.GetOneRoleInfo(index);
        extraWeaponDamage = data.GetHeavyWeaponDamage();
    }

    void OnEnable()
    {
        InheritOnEnable(true);
        PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(1.0f);
        // When re-enabled after Start, the beam is forced off so that firing resumes only after a
        // new OnStartFire.
        if (d_started)
        {
            d_fireSwitch = false;
            laserBeam.SetActive(false);
            if (_audio) _audio.Stop();
        }
    }

    void OnDisable()
    {
        InheritOnEnable(false);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 target;
        bool lockEnemy = false;
        bool isHit = GSModuleScore.instance.HitDetermine(weaponData.GetBaseData().range, out target, out lockEnemy);
        if (isHit)
        {
            AimedFrontSight(lockEnemy);
        }
        if (!d_fireSwitch)
        {
            // With duration 2 and volume 10, one unit returns 0.2 s after d_restoreTime, and
            // d_restoreTime then advances by 0.2. After a long pause, this restores one unit per
            // frame until it catches up or the magazine is full.
            if (Time.time >= d_restoreTime + weaponData.GetBaseData().duration / weaponData.GetVolume()
            && GameDataMng.BattleInfo.VolumeLeft < weaponData.GetVolume())
            {
                audioJam.Stop();
                GameDataMng.BattleInfo.VolumeLeft++;
                d_restoreTime += weaponData.GetBaseData().duration / weaponData.GetVolume();
            }
            return;
        }
        if (GameDataMng.BattleInfo.VolumeLeft <= 0)
        {
            laserBeam.SetActive(false);
            return;
        }
        if (isHit && d_fireSwitch)
        {
            // With rate 5, OnFire runs at most every 0.2 s; the beam object stays active between
            // shots.
            if (Time.time > d_lastFireTime + 1 / weaponData.GetRate())
            {
                OnFire(target);
                d_lastFireTime = Time.time;
            }
            UpdateWeaponBlend(weaponData.GetWeaponType());
        }
    }

    public override void OnFire(Vector3 target)
    {
        // move to target
        Quaternion rotation = Quaternion.FromToRotation(d_laserTF.forward, target - d_laserTF.position);

        Vector3 point1 = d_laserTF.position;
        Vector3 point2 = point1 + Vector3.up * 0.5f;
        // dir is the beam's forward turned onto the direction from the beam origin to the target.
        Vector3 dir = rotation * d_laserTF.forward;
        const float kLazerRadius = 0.5f;
        // A capsule of radius 0.5, from the beam origin to 0.5 units above it, is swept 100 units
        // along dir, and every layer-matching collider on that path is returned.
        RaycastHit[] hits = Physics.CapsuleCastAll(point1, point2, kLazerRadius, dir, 100, hitLayers.value);
        foreach (RaycastHit hit in hits)
        {
            if (hit.transform)
            {
                // Health is taken from the hit object, or else from its parent.
                Health health = hit.transform.GetComponent<Health>() ??
                                (hit.transform.parent ? hit.transform.parent.GetComponent<Health>() : null);
                if (health)
                {
                    // The Barrier may sit on either object.
                    Barrier barrier = (hit.transform.parent ? hit.transform.parent.GetComponent<Barrier>() : null) ??
                                      hit.transform.GetComponent<Barrier>();
                    // With rate 5 and frames shorter than 0.2 s, the multiplier is 0.2 × 5 = 1, so
                    // each shot deals this full damage; only frames longer than the interval raise
                    // it.
                    float damage = extraWeaponDamage;
                    if (barrier != null)
                    {
                        damage *= Utility.HarmRate();
                    }
                    // Scaled by the longer of the frame time and the shot interval, times rate, so the
                    // beam deals damage continuously.
                    health.OnDamage(damage * Mathf.Max(Time.deltaTime, 1 / weaponData.GetRate()) * weaponData.GetRate(), -d_laserTF.forward, hit.point, true);
                }
            }
        }

        // The beam end follows the aim point only on frames where a shot is taken.
        if (d_laserSp)
        {
            d_laserSp.target = target;
        }
    }

    public override void OnStartFire()
    {
        // Ignored while the game is paused with timeScale 0.
        if (Time.timeScale == 0f)
        {
            return;
        }
        d_fireSwitch = true;
        laserBeam.SetActive(true);
        if (_audio && !_audio.isPlaying)
        {
            _audio.Play();
        }
        PlayerShoot.instance.SetSpecialWeapon(true);
    }

    public override void OnStopFire()
    {
        d_fireSwitch = false;
        // Refill timing starts from the moment firing stops.
        d_restoreTime = Time.time;
        laserBeam.SetActive(false);
        if (_audio)
        {
            _audio.Stop();
        }
        PlayerShoot.instance.SetSpecialWeapon(false);
    }

}
