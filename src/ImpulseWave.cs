/*
 * Moves a skill projectile forward each frame from a point 5 units ahead of the player on z,
 * carrying a spawned effect as a child. Each frame it damages every collider within d_radius of
 * that effect whose parent has a Health component. Damage is scaled by Utility.HarmRate when a
 * Barrier is found and multiplied by kBossDamageRage against a boss, which also ends the wave. The
 * wave is removed once it is d_range away from its spawn point.
 */
using UnityEngine;

public class ImpulseWave : SpawnerPhysicalBullet
{
    GameObject player;
    GameObject fx_Clone;
    Vector3 starPos;
    float distance;

    void Start()
    {
        player = PlayerShoot.instance.gameObject;

        fx_Clone = Spawner.Spawn("fx_bag_bulllet", transform.position, transform.rotation);
        fx_Clone.transform.SetParent(this.transform);
        // Rotation is zeroed after the effect is parented, so the local-z Translate in
        // UpdateBullet follows world z.
        transform.eulerAngles = Vector3.zero;

        // This is recorded before the move below, so the range check measures from the spawn
        // point, not from the repositioned start 5 units ahead of the player.
        starPos = transform.position;
        distance = d_range;

        transform.position = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z + 5);
    }

    protected override void UpdateBullet()
    {
        WorldTypeChange(fx_Clone);
        if (Vector3.Distance(starPos, transform.position) >= distance)
        {
            Spawner.Kill(fx_Clone);
            Destroy(gameObject);
        }

        float moveAmount = d_speed * Time.deltaTime;
        transform.Translate(0, 0, moveAmount);
        // The overlap is centred on the effect, not on this transform, and every hit collider must
        // have a parent because Health is read from it.
        Collider[] hits = Physics.OverlapSphere(fx_Clone.transform.position, d_radius, hitLayers.value);
        foreach (Collider hit in hits)
        {
            Health health = hit.transform.parent.GetComponent<Health>();
            if (health)
            {
                health.GetKilledType = BarrierKilledType.BySkill;
                // Barrier is looked for on the parent first, then on the collider itself.
                Barrier barrier = hit.transform.parent.GetComponent<Barrier>() ?? hit.transform.GetComponent<Barrier>();
                float damage = d_damage;
                if (barrier != null)
                {
                    damage *= Utility.HarmRate();
                }
                bool isBarrier = barrier != null && barrier.IsBoss();
                // isKindled only changes the flag passed to OnDamage and whether the target is
                // recorded as LastBodyHealth; the damage values are the same.
                if (!isKindled)
                {
                    if (!isBarrier)
                    {
                        health.OnDamage(damage, false);
                    }
                    else
                    {
                        health.OnDamage(damage * kBossDamageRage, false);
                        Spawner.Kill(fx_Clone);
                        Destroy(this.gameObject);
                    }
                }
                else
                {
                    if (!isBarrier)
                    {
                        health.OnDamage(damage, true);
                    }
                    else
                    {
                        health.OnDamage(damage * kBossDamageRage, true);
                        Spawner.Kill(fx_Clone);
                        Destroy(this.gameObject);
                    }
                    LastBodyHealth = health;
                }
            }
        }
    }
}
