/*
 * Flies a spawned cap forward while weaving sideways within about two units of the player's x
 * position at spawn, spinning its visible child. Each frame it damages every Health near that
 * child. The cap is destroyed after travelling d_range or on hitting a boss.
 */
using UnityEngine;

public class Cap : SpawnerPhysicalBullet
{
	private GameObject capObj;
	private GameObject player;
	private float distance;
	private Vector3 starPos;
	private float starX;
	private float rSpeed = 10, speedLR = 10;
	
	private void Start()
	{
		player = PlayerShoot.instance.gameObject;
		_transform.eulerAngles = Vector3.zero;
		capObj = transform.GetChild(0).gameObject;

	    starPos = transform.position;
	    distance = d_range;
	    // Reference x for the weave is read once, so the player's later movement does not shift
	    // it.
	    starX = player.transform.position.x;
	}

	protected override void UpdateBullet()
	{
	    WorldTypeChange();
	    if (Vector3.Distance(starPos, transform.position) >= distance)
            Destroy(gameObject);
        
	    float speed = d_speed * Time.deltaTime;
        
	    // The side speed flips once the cap is more than 2 units past starX on either side. It
	    // starts at +10 units per second, so a full pass across the 4-unit band takes about 0.4
	    // seconds.
	    if (transform.position.x > starX + 2)
        {
	        speedLR = -10;
	    }
	    if (transform.position.x < starX - 2)
	    {
	        speedLR = 10;
	    }
        
        // rSpeed is degrees per frame, so the spin rate depends on the frame rate.
        capObj.transform.Rotate(Vector3.up * rSpeed);
        transform.Translate(speedLR * Time.deltaTime, 0, speed);

		// The overlap is centred on the spinning child rather than on the root object.
		Collider[] hits = Physics.OverlapSphere(capObj.transform.position, d_radius, (int)hitLayers);
		
		foreach(Collider hit in hits) {
            var health = hit.transform.parent.GetComponent<Health>();
			
			if (health)
			{
				health.GetKilledType = BarrierKilledType.BySkill;
				// Barrier targets get the HarmRate scaling. A boss takes kBossDamageRage times the
				// damage and destroys the cap; kindled hits use the true overload and record
				// LastBodyHealth.
				Barrier barrier = hit.transform.parent.GetComponent<Barrier>() ?? hit.transform.GetComponent<Barrier>();
			    var damage = d_damage;
                if (barrier != null)
                {
                    damage *= Utility.HarmRate();
                }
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
