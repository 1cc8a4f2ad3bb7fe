/*
 * A rate-limited projectile gun. Each Update, unless isComponent is set, it aims through
 * GSModuleScore.HitDetermine. When firing is on and a target is found, it spawns a bullet at
 * spawnPoint pointed at the target and configures it with the weapon data. A muzzle flash is shown
 * on each shot and hidden flashTime seconds later. Re-enabling resets the fire switch, flash,
 * audio and shot timer.
 */
using UnityEngine;

[AddComponentMenu ("Weapon/Projectile Launcher")]
public class ProjectileLauncher : Weapon
{
    public GameObject bulletPrefab;
    public Transform spawnPoint;
    public GameObject muzzleFlashFront;

    /// <summary>
    /// Time of the last shot; -1 means no shot yet, and it is reset to -1 on re-enable.
    /// </summary>
    float d_lastFireTime = -1;
    public float flashTime = 0.15f;

    protected override void Start()
    {
        base.Start();
        d_started = true;
        if (muzzleFlashFront)
        {
            muzzleFlashFront.SetActive(false);
        }
    }

    void OnEnable()
    {
        InheritOnEnable(true);
        PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(1.0f);
        if (d_started)
        {
            d_fireSwitch = false;
            if (muzzleFlashFront)
            {
                muzzleFlashFront.SetActive(false);
            }
            if (_audio)
                _audio.Stop();
            d_lastFireTime = -1;
        }
    }

    void OnDisable()
    {
        InheritOnEnable(false);
    }

    // Update is called once per frame
    void Update()
    {
        // time out effect hide
        if (Time.time > d_lastFireTime + flashTime)
        {
            if (muzzleFlashFront)
            {
                muzzleFlashFront.SetActive(false);
            }
        }

        // The flash timeout above still runs when isComponent skips aiming and firing.
        if (isComponent)
        {
            return;
        }

        Vector3 target;
        bool lockEnemy = false;
        bool isHit = GSModuleScore.instance.HitDetermine(weaponData.GetBaseData().range, out target, out lockEnemy);
        // With no target found, there is no aiming and no shot this frame.
        if (!isHit)
        {
            return;
        }
        AimedFrontSight(lockEnemy);


        if (!d_fireSwitch)
        {
            return;
        }
        // With rate 4, there is at most one shot every 0.25 s; d_lastFireTime is updated inside
        // OnFire.
        if (Time.time > d_lastFireTime + 1 / weaponData.GetRate())
        {
            OnFire(target);
            UpdateWeaponBlend(weaponData.GetWeaponType());
        }
    }

    public override void OnFire(Vector3 target)
    {
        // FromToRotation from world forward gives a rotation that points the bullet from
        // spawnPoint toward the target.
        Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, target - spawnPoint.position);
        // Tilts the shot upward about its local x axis; Abs makes the sign irrelevant, so a
        // coneAngle of 5 or -5 sends every bullet 5 degrees above the target line.
        Quaternion coneRandomRotation = Quaternion.Euler(-Mathf.Abs(weaponData.GetBaseData().coneAngle), 0, 0);
        rotation *= coneRandomRotation;

        GameObject o = Spawner.Spawn(bulletPrefab, spawnPoint.position, rotation);
        SpawnerPhysicalBullet bullet = o.GetComponent<SpawnerPhysicalBullet>();
        bullet.Config(weaponData);

        d_lastFireTime = Time.time;

        if (muzzleFlashFront)
        {
            // Deactivating before activating re-triggers the flash object's enable, even if it is
            // still showing from the previous shot.
            muzzleFlashFront.SetActive(false);
            muzzleFlashFront.SetActive(true);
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
    }

    public override void OnStopFire()
    {
        d_fireSwitch = false;
    }
}
