/*
 * Rolls a spawned ball along world +z, starting one unit ahead of its spawn point, and spins its
 * visible child. The ball sinks at a steady rate until a short downward ray finds the Ground
 * layer. Each frame it damages every Health inside an overlap sphere, with a multiplier and
 * self-destruction for bosses. It is handed back through Spawner.Kill after travelling d_range.
 */
using UnityEngine;

public class BowlingBall : SpawnerPhysicalBullet
{
	private GameObject ballObj;
	private float distance, gravity;
	private Vector3 starPos;
	private Vector3 rotateDirection;

	private void Start()
	{
		ballObj = transform.GetChild(0).gameObject;
		distance = d_range;

		transform.eulerAngles = Vector3.zero;
	    transform.position += new Vector3(0, 0, 1);
	    starPos = transform.position;
	}

	protected override void UpdateBullet()
	{
	    WorldTypeChange(ballObj);
	    if (Vector3.Distance(starPos, transform.position) >= distance)
		    Spawner.Kill(gameObject);
        
	    RaycastHit hit;
	    // The ray starts at the child ball and reaches 0.5 units down. On ground, vertical motion
	    // stops; otherwise the ball drops d_gravity per second, a constant speed rather than an
	    // acceleration.
	    if (Physics.Raycast(ballObj.transform.position, Vector3.down, out hit, 0.5f, 1 << LayerMask.NameToLayer("Ground")))
	    {
	        gravity = 0;
	    }
	    else
	    {
		    gravity = -d_gravity * Time.deltaTime;
	    }

        float speed = d_speed * Time.deltaTime;
		// 50 degrees per frame, so the spin rate follows the frame rate.
		ballObj.transform.Rotate(Vector3.right * 50);
        transform.Translate(0, gravity, speed);

		Collider[] hits = Physics.OverlapSphere(transform.position, d_radius, hitLayers.value);
		
		foreach(Collider hitCollider in hits) {
            var health = hitCollider.transform.parent.GetComponent<Health>();
			
			if (health)
			{
                // Barrier is taken from the collider's parent first, then from the collider; only
                // Barrier targets get the HarmRate scaling.
                Barrier barrier = hitCollider.transform.parent.GetComponent<Barrier>() ?? hitCollider.transform.GetComponent<Barrier>();
                health.GetKilledType = BarrierKilledType.BySkill;
				var damage = d_damage;
                if (barrier != null)
                {
                    damage *= Utility.HarmRate();
                }
                // A boss takes kBossDamageRage times the damage and destroys the ball; kindled
                // hits use the true overload and record LastBodyHealth.
                bool bossSwitch = barrier != null && barrier.IsBoss();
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
