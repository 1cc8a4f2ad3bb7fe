/*
 * When a collider that has a parent enters this trigger, calls the parent's Health.OnDamage with
 * the vector from the parent to this object.
 */
using UnityEngine;

public class InstantKill : MonoBehaviour
{
    Transform _transform;

    void Start()
    {
        _transform = transform;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.parent)
        {
            Health health = other.transform.parent.GetComponent<Health>();
            if (health)
            {
                health.OnDamage(_transform.position - other.transform.parent.position);
            }
        }
    }
}
