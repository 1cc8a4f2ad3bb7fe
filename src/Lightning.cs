/*
 * A skill bullet that parents an electric ring effect 10 units ahead of itself and slides that
 * ring forward at the selected role's speed. Every half second it damages each collider within
 * d_radius of the ring whose parent has Health. Barriers scale damage by HarmRate, and a boss
 * takes kBossDamageRage times damage and destroys the bullet. A coroutine kills the ring and
 * destroys the bullet after 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class Lightning : SpawnerPhysicalBullet
{
    public GameObject lightFxHit;
    GameObject lightFx;
    float speedByRole;
    float starTime;

    void Start()
    {
        lightFx = Spawner.Spawn("fx_electric_ring", transform.position, transform.rotation);
        lightFx.transform.SetParent(gameObject.transform);
        // The offset is local, so the ring starts 10 units along this object's forward axis.
        lightFx.transform.localPosition += new Vector3(0, 0, 10);
        StartCoroutine(DestoryLight(2f));

        int role = GameRuntimeData.currentSelectPeople;
        // The ring's speed comes from the role's player info rather than d_speed, and only the
        // ring moves; the bullet itself stays where it was spawned.
        speedByRole = GameRuntimeData.GetPlayerInfo(role).speed;
        starTime = Time.time;
    }

    protected override void UpdateBullet()
    {
        WorldTypeChange(lightFx);
        lightFx.transform.Translate(0, 0, speedByRole * Time.deltaTime);
        DamageByTime();
    }

    void Damage()
    {
        Collider[] hits = Physics.OverlapSphere(lightFx.transform.position, d_radius, hitLayers.value);
        foreach (Collider hit in hits)
        {
            // Each hit collider must have a parent, because Health and the first Barrier lookup
            // are read from it.
            Health health = hit.transform.parent.GetComponent<Health>();
            if (health)
            {
                Barrier barrier = hit.transform.parent.GetComponent<Barrier>() ?? hit.transform.GetComponent<Barrier>();
                health.GetKilledType = BarrierKilledType.BySkill;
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
                    // Only kindled hits record the target as LastBodyHealth.
                    LastBodyHealth = health;
                }
            }
        }
    }

    void DamageByTime()
    {
        // The timer is reset on each tick, so ticks come at least 0.5 s apart; with the 2-second
        // lifetime that is roughly four damage ticks.
        if (Time.time - starTime >= 0.5f)
        {
            Damage();
            starTime = Time.time;
        }
    }

    IEnumerator DestoryLight(float delay)
    {
        yield return new WaitForSeconds(delay);
        Spawner.Kill(lightFx);
        Destroy(this.gameObject);
    }
}
