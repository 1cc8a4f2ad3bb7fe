/*
 * Fires a timed missile barrage. The first Update after enabling makes the player invulnerable and
 * starts a coroutine. The coroutine shows both launcher models after 0.5 s and fires the first
 * missile at usedDelayTime. It then fires one missile every 1/frequency seconds, alternating left
 * and right spawn points, until the time budget runs out. Outside shooter, factory and boss modes,
 * the loop ends early and restores the player's invulnerability and animator weight; the models
 * are hidden when the loop ends.
 */
using UnityEngine;
using System.Collections;

public class MissileLauncher : Launcher
{
    public GameObject missileWeaponLeft;//左边武器
    public GameObject missileWeaponRight;//右边武器

    GameObject player;
    GameObject bulletSpawn;
    GameObject leftPos;
    GameObject rightPos;
    float useTime;//导弹总的发射时间
    float useDealyTime;
    /// <summary>
    /// Remaining time budget; it is reset to useTime on each enable and reduced by one interval for
    /// each extra missile.
    /// </summary>
    float recordTime;
    /// <summary>
    /// Missiles per second, so 1/times is the interval between missiles.
    /// </summary>
    float times;
    /// <summary>
    /// Which side the next missile uses; it is reset to left on each enable.
    /// </summary>
    bool isLeft;

    protected override void Start()
    {
        base.Start();
        missileWeaponLeft.SetActive(false);
        missileWeaponRight.SetActive(false);
        useTime = weaponData.GetBaseData().usedTime;
        times = weaponData.GetBaseData().frequency;

        bulletSpawn = GenericHelper.FindChildByName(gameObject, "BulletSpawn", true);
        leftPos = GenericHelper.FindChildByName(gameObject, "Left", true);
        rightPos = GenericHelper.FindChildByName(gameObject, "Right", true);
        recordTime = useTime;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        recordTime = useTime;
        isLeft = true;
    }

    void Update()
    {
        if (!isLauncher)
        {
            isLauncher = true;
            PlayerShoot.instance.Invulnerable = true;
            UpdateWeaponBlend(weaponData.GetWeaponType());

            StartCoroutine(LaunchBullet());
        }
    }

    void ChangeMode()
    {
        PlayerShoot.instance.Invulnerable = false;
        PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(0);
    }

    IEnumerator LaunchBullet()
    {
        yield return new WaitForSeconds(0.5f);
        ShowWeapon();
        // Together with the 0.5 s above, the first missile leaves usedDelayTime after launch,
        // provided that is at least 0.5.
        yield return new WaitForSeconds(delayTime - 0.5f);
        CreateObj();//调用子弹生成
        // With usedTime 3, usedDelayTime 1 and frequency 2, the checks are 2, 1.5 and 1.0 (all
        // above 0.8, each firing one missile), then 0.5, which stops the loop: four missiles
        // counting the first.
        while (recordTime - delayTime > 0.8f)
        {
            // The mode check runs before each extra missile, so outside these modes only the first
            // missile is fired.
            if (!MapManager.Share.IsShooterMode()
            && !MapManager.Share.IsFactoryMode()
            && !MapManager.Share.IsBossMode())
            {
                ChangeMode();
                break;
            }
            recordTime -= 1 / times;
            yield return new WaitForSeconds(1 / times);
            CreateObj();//调用子弹生成
        }
        HideWeapon();
    }

    protected override void CreateObj()
    {
        if (isLeft)
        {
            // The shared spawn point is reparented to the chosen side and its local position
            // zeroed, so the missile starts at that side's position.
            bulletSpawn.transform.parent = leftPos.transform;
            bulletSpawn.transform.localPosition = Vector3.zero;
        }
        else
        {
            bulletSpawn.transform.parent = rightPos.transform;
            bulletSpawn.transform.localPosition = Vector3.zero;
        }
        // Toggled after each shot, so missiles alternate left, right, left.
        isLeft = !isLeft;

        GameObject obj = Spawner.Spawn(this.obj, bulletSpawn.transform.position, bulletSpawn.transform.rotation);

        Missile objScript = obj.GetComponent<Missile>();
        objScript.Config(weaponData);
    }

    void ShowWeapon()
    {
        if (missileWeaponLeft)
        {
            missileWeaponLeft.SetActive(true);
        }
        if (missileWeaponRight)
        {
            missileWeaponRight.SetActive(true);
        }
    }
    void HideWeapon()
    {
        if (missileWeaponLeft)
        {
            missileWeaponLeft.SetActive(false);
        }
        if (missileWeaponRight)
        {
            missileWeaponRight.SetActive(false);
        }
    }
}
