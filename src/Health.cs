using UnityEngine;

/// <summary>
/// Hit points of an enemy or obstacle. Each hit counts and fires damageSignals; the hit that takes
/// HealthValue to zero or below fires dieSignals once. Invincible targets only count the hit.
/// </summary>
public class Health : MonoBehaviour
{
    public delegate void VoidDelegate();

    public VoidDelegate damageSignals;
    public VoidDelegate dieSignals;
    public VoidDelegate bumpSignals;
    public VoidDelegate headSignals;

    public float HealthValue;
    public bool invincible;
    public int hitCnt;
    public BarrierKilledType GetKilledType;

    private bool d_dead;

    public float health
    {
        get { return HealthValue; }
    }

    /// <summary>
    /// True until the first hit lands.
    /// </summary>
    public bool IsFirstHit()
    {
        return hitCnt == 0;
    }

    public void OnDamage(float damage)
    {
        OnDamage(damage, false);
    }

    public void OnDamage(float damage, bool kindled)
    {
        if (d_dead)
        {
            return;
        }

        hitCnt++;
        if (!invincible)
        {
            HealthValue -= damage;
        }

        if (damageSignals != null)
        {
            damageSignals();
        }

        if (HealthValue <= 0 && !invincible)
        {
            d_dead = true;
            if (dieSignals != null)
            {
                dieSignals();
            }
        }
    }

    public void OnDamage(float damage, Vector3 direction, Vector3 point)
    {
        OnDamage(damage, false);
    }

    public void OnDamage(float damage, Vector3 direction, Vector3 point, bool kindled)
    {
        OnDamage(damage, kindled);
    }

    public void OnDamage(WeaponData weapon, Vector3 direction, Vector3 point)
    {
        OnDamage(weapon.damage, false);
    }

    public void OnDamage(BarrierData attacker, bool kindled)
    {
        OnDamage(attacker.weaponDamage, kindled);
    }

    /// <summary>
    /// Knocked away along direction: the target is bumped out at once instead of losing hit points.
    /// </summary>
    public void OnDamage(Vector3 direction)
    {
        if (d_dead || invincible)
        {
            return;
        }

        d_dead = true;
        HealthValue = 0;
        if (bumpSignals != null)
        {
            bumpSignals();
        }
    }
}
