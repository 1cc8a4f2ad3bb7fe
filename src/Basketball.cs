/*
 * Moves a spawned ball along world +z, starting one unit ahead of its spawn point, and spins its
 * visible child by a random rotation chosen per ball. Each frame it damages every Health found in
 * an overlap sphere. The ball is destroyed after travelling d_range or on hitting a boss. Non-boss
 * targets do not stop it, so the same target can take damage on consecutive frames.
 */
using UnityEngine;

public class Basketball : SpawnerPhysicalBullet
{
    private float distance;
    private Vector3 startPos;
    private Vector3 rotateDirection;
    private GameObject basketballObj;

    private void Start()
    {
        basketballObj = transform.GetChild(0).gameObject;
        // With zero rotation, the local forward used by Translate is world +z.
        transform.eulerAngles = Vector3.zero;

        // Each component is at most 30 degrees and is applied every frame to the child, so each
        // ball tumbles differently and faster at higher frame rates.
        rotateDirection = Random.insideUnitSphere * 30;
	    transform.position += new Vector3(0, 0, 1);
	    startPos = transform.position;

        distance = d_range;
    }

    protected override void UpdateBullet()
    {
        WorldTypeChange();

        if (Vector3.Distance(startPos, transform.position) >= distance)
            Destroy(gameObject);

        float speed = d_speed * Time.deltaTime;
        transform.Translate(0, 0, speed);

        basketballObj.transform.Rotate(rotateDirection);
        
		Collider[] hits = Physics.OverlapSphere(transform.position, d_radius, hitLayers.value);
		
		foreach(Collider hit in hits) {
            // Health is read from the collider's parent; Barrier is looked up on the parent first,
            // then on the collider itself.
            var health = hit.transform.parent.GetComponent<Health>();
            if (health != null)
            {
                health.GetKilledType = BarrierKilledType.BySkill;
                Barrier barrier = hit.transform.parent.GetComponent<Barrier>() ?? hit.transform.GetComponent<Barrier>();
                // Damage against a Barrier is scaled by Utility.HarmRate(). A boss takes
                // kBossDamageRage times that and destroys the ball; with d_damage 10, HarmRate 1.5
                // and kBossDamageRage 2, a boss takes 30.
                var damage = d_damage;
                if (barrier != null)
                {
                    damage *= Utility.HarmRate();
                }
                bool bossSwitch = barrier != null && barrier.IsBoss();
                // A kindled ball uses the OnDamage overload with true and stores the target in
                // LastBodyHealth.
                if (!isKindled)
                {
                    if (!bossSwitch)
                    {
	                    health.OnDamage(damage);
                    }
                    else
                    {
                        health.OnDamage(damage * kBossDamageRage);
                        Destroy(gameObject);
                    }
                }
                else
                {
                    if (!bossSwitch)
                    {
                        health.OnDamage(damage, true);
                    }
                    else
                    {
                        health.OnDamage(damage * kBossDamageRage, true);
                        Destroy(gameObject);
                    }

                    LastBodyHealth = health;
                }
            }
		}
    }
}
