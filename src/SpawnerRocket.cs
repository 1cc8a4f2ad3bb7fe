using UnityEngine;

/// <summary>
/// Player rocket: flies ahead for range / speed seconds and bursts on the first enemy body it
/// meets, hurting every body within the weapon's radius.
/// </summary>
public class SpawnerRocket : MonoBehaviour
{
    private float d_damage;
    private float d_speed;
    private float d_radius;
    private float d_liveTime;

    public void Config(WeaponInfo wd)
    {
        WeaponData data = wd.GetBaseData();
        d_damage = wd.GetDamage();
        d_speed = data.speed;
        d_radius = data.radius;
        d_liveTime = data.range / data.speed;
    }

    void Update()
    {
        d_liveTime -= Time.deltaTime;
        if (d_liveTime <= 0)
        {
            Spawner.Kill(gameObject);
        }
        transform.Translate(0, 0, d_speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "EnemyBodyBox")
        {
            return;
        }
        foreach (Collider hit in Physics.OverlapSphere(transform.position, d_radius, LayerMasks.LRayHit.Mask))
        {
            Health health = hit.transform.parent.GetComponent<Health>();
            if (health)
            {
                health.GetKilledType = BarrierKilledType.ByWeapon;
                health.OnDamage(d_damage * Utility.HarmRate());
            }
        }
        Spawner.Kill(gameObject);
    }
}
