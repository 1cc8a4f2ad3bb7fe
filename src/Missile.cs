/*
 * A rocket bullet that flies along world z at d_speed with a child trail effect. It is removed
 * after 1.5 seconds, or on the first frame that any hitLayers collider is within d_radius. On that
 * frame it spawns a hit effect and damages every overlapping collider whose parent has Health.
 * Barriers scale damage by HarmRate, and bosses take kBossDamageRage times damage.
 */
using UnityEngine;

public class Missile : SpawnerPhysicalBullet
{
    const string objFxName = "fx_rock_bulllet";
    const string hitFxName = "fx_rocket_hit";
    GameObject objFxClone;
    public WeaponInfo weaponData;
    float time = 1.5f;

    void Start()
    {
        // The spawn rotation is discarded, so every missile travels along world z, and the trail
        // is spawned with the zeroed rotation.
        transform.eulerAngles = Vector3.zero;
        objFxClone = Spawner.Spawn(objFxName, transform.position, transform.rotation);
        objFxClone.transform.SetParent(transform);
    }

    protected override void UpdateBullet()
    {
        float moveAmount = d_speed * Time.deltaTime;
        transform.Translate(0, 0, moveAmount);
        time -= Time.deltaTime;
        // The overlap is taken before the timeout check, and Destroy takes effect at the end of
        // the frame, so a missile that times out this frame still damages what it overlaps.
        Collider[] hits = Physics.OverlapSphere(transform.position, d_radius, hitLayers.value);
        if (time <= 0)
        {
            Spawner.Kill(objFxClone);
            Destroy(gameObject);
        }
        // Any overlap ends the missile, even one without Health; the damage loop below still runs
        // this frame.
        if (hits.Length > 0 && gameObject != null)
        {
            Spawner.Spawn(hitFxName, transform.position, transform.rotation);

            Spawner.Kill(objFxClone);
            Destroy(gameObject);
        }

        foreach (Collider hit in hits)
        {
            // Each hit collider must have a parent, because Health is read from it.
            Health health = hit.transform.parent.GetComponent<Health>();
            if (health)
            {
                health.GetKilledType = BarrierKilledType.BySkill;
                Barrier barrier = hit.transform.parent.GetComponent<Barrier>() ?? hit.transform.GetComponent<Barrier>();
                float damage = d_damage;
                if (barrier != null)
                {
                    damage *= Utility.HarmRate();
                }
                bool isBarrier = barrier != null && barrier.IsBoss();
                if (!isKindled)
                {
                    if (!isBarrier)
                    {
                        health.OnDamage(damage, false);
                    }
                    else
                    {
                        health.OnDamage(damage * kBossDamageRage, false);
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
                        Destroy(this.gameObject);
                    }
                    LastBodyHealth = health;
                }
            }
        }
    }
}
