/*
 * Fires bullets in bursts of three. Every weaponPause seconds, Shoot rearms the burst, and Execute
 * spawns one bullet each weaponCD seconds until the burst is used up. Apply must run before
 * Execute to copy the barrier's data and turn firing on. Dispose turns it off.
 */
using UnityEngine;

public class ShootAction : IEnemyAction
{
    private const int kShootNumber = 3;

    private bool isShoot = false;
    private int shootNumber;

    private float shootStartTime;
    private float pointShootStartTime;

    private BarrierData barrierData;
    private string _bulletName;
    private Transform m_bulletMuzzle;

    public override void Apply(Barrier barrier)
    {
        barrierData = barrier.barrierData;
        _bulletName = barrier.bulletName;
        m_bulletMuzzle = barrier.m_bulletMuzzle;
        // Setting the start time back by weaponPause lets the first Execute start a burst without
        // waiting.
        shootStartTime = Time.time - barrierData.weaponPause;
        isShoot = true;
    }

	public override void Execute(Barrier barrier)
    {
        if (!isShoot) return;

        if (Time.time > shootStartTime + barrierData.weaponPause)
        {
            Shoot();
        }

        // Example: with weaponPause 3 and weaponCD 0.5, one burst places three bullets about 0.5
        // seconds apart, and a new burst begins every 3 seconds.
        if (Time.time > pointShootStartTime + barrierData.weaponCD && shootNumber > 0)
        {
            pointShoot();
        }
    }

    public override void Dispose()
    {
        isShoot = false;
    }

	public override bool IsPassiveTriggerAttack()
    {
        return false;
    }

    /// <summary>
    /// scheduled shoot
    /// </summary>
    public void Shoot()
    {
        shootNumber = kShootNumber;
        // Setting this back by weaponCD makes the first bullet due without waiting a full
        // cooldown.
        pointShootStartTime = Time.time - barrierData.weaponCD;
        shootStartTime = Time.time;
    }

    /// <summary>
    /// shoot a bullet
    /// </summary>
    private void pointShoot()
    {
        GameObject bullet = Spawner.Spawn(_bulletName, m_bulletMuzzle.position, m_bulletMuzzle.rotation);
		SpawnerVirtualBullet b = bullet.GetComponent<SpawnerVirtualBullet>();
        BulletData data = new BulletData() 
        {
            speed = barrierData.weaponInfo,
            range = barrierData.weaponDistance,
            damage = barrierData.weaponDamage
        };
        b.dist = 100.0f;
		b.Config(data);
        pointShootStartTime = Time.time;
        shootNumber--;
    }

    /// <summary>
    /// This refills the burst count but leaves both timers unchanged.
    /// </summary>
    public void ResetShootNumber()
    {
        shootNumber = kShootNumber;
    }
}
