/*
 * Enemy that shows itself once it is within display distance while the game runs. It then draws a
 * laser line and, after half a second, fires a spawned missile. While idle, the start of the line
 * follows that missile.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Barrier/Virtual Enemy")]
public class VirtualEnemy : Barrier
{
    public LineRenderer m_laser;

	// Use this for initialization
	void Start () {
		InitBarrier();
	}

	protected override void CustomInactive (Vector3 toward_barrier)
	{
        if (toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning())
        {
            DisplayBody(true, true, true);

            m_laser.SetPosition(0, Vector3.zero);
            // The line and the missile's range both use 1.1 times displayDistance, so the beam
            // ends where the missile's reach does.
            m_laser.SetPosition(1, Vector3.forward * barrierData.displayDistance * 1.1f);
            StartCoroutine(FireBullet());
            state = BarrierState.Idle;
        }
	}
    Transform bullet;
    IEnumerator FireBullet()
    {
        // Each call fires a single missile after 0.5 s of scaled time.
        yield return new WaitForSeconds(0.5f);

        GameObject go = Spawner.Spawn(bulletName, m_model.transform.position, m_model.transform.rotation);
        bullet = go.transform;
        SpawnerMissile missile = go.GetComponent<SpawnerMissile>();
        WeaponData wd = new WeaponData();
        wd.damage = barrierData.weaponDamage;
        wd.speed = barrierData.weaponInfo;
        wd.range = barrierData.displayDistance * 1.1f;
        missile.Config(wd);
    }
    protected override void CustomIdle (Vector3 player_forward, Vector3 toward_barrier)
    {
        // The bullet's world position is converted into m_model's local space before it becomes
        // the line's first point.
        if (bullet != null && bullet.gameObject.activeSelf)
            m_laser.SetPosition(0, m_model.transform.InverseTransformPoint(bullet.position));
    }

    /// <summary>
    /// Dead, dying and collision add nothing for this enemy.
    /// </summary>
    protected override void CustomDead ()
    {
    }

    protected override void CustomDie () {
    }

    protected override void CustomBump () {
    }
}
