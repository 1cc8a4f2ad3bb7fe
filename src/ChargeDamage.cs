/*
 * Every frame, kills anything carrying Health, on the collider or its parent, within 5 units on
 * the ray-hit layer.
 */
using UnityEngine;

public class ChargeDamage : MonoBehaviour
{
    public ChargeDamage()
    {
    }

    public void ClearScreen(float distance)
    {
        Collider[] colliders = Physics.OverlapSphere(gameObject.transform.position, distance, LayerMasks.LRayHit.Mask);
        foreach (Collider collider in colliders)
        {
            Health target = collider.GetComponent<Health>() ?? collider.transform.parent.GetComponent<Health>();
            if (target)
            {
                // The kill type is set before the damage, so it is already in place when OnDamage
                // is called.
                target.GetKilledType = BarrierKilledType.ByCharge;

                target.OnDamage(100000, false);
            }
        }
    }
   
    void Update()
    {
        ClearScreen(5.0f);   
    }
}
