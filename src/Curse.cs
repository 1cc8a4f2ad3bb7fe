/*
 * Attaches a curse effect to the player and, for d_usedTime seconds, damages every Health swept by
 * a capsule cast toward a point fixed in front of the player's spawn-time position. The object is
 * parented to the player with a spawned effect child, so it follows the player. On expiry the
 * effect goes back to the Spawner and the object is destroyed.
 */
using UnityEngine;
using Object = System.Object;

public class Curse : SpawnerPhysicalBullet
{
    private const string fxName = "fx_zuzhou_attack";
	private GameObject player;
    private GameObject clone;
	private float starTime;
    private Vector3 target;

	private void Start()
	{
	    //设置父节点
		player = PlayerShoot.instance.gameObject;
	    // SetParent with worldPositionStays false keeps local values, so the effect sits at this
	    // object's origin and both move with the player at the 0.3-unit offset set below.
	    clone = Spawner.Spawn(fxName, Vector3.zero, Quaternion.identity);
	    clone.transform.SetParent(transform, false);
        transform.SetParent(player.transform, false);
		transform.localEulerAngles = Vector3.zero;
	    transform.localPosition = new Vector3(0, 0.3f, 0);
	    starTime = Time.time;

        // Fixed in world space at spawn: 0.9 units up and 28.5 units along world z from the
        // player.
        target = player.transform.position + new Vector3(0, 0.9f, 28.5f);
	}

	protected override void UpdateBullet()
	{
        WorldTypeChange(clone);
	    // Destroy takes effect at the end of the frame, so the cast below still runs on the
	    // expiring frame.
	    if (Time.time > starTime + d_usedTime)
        {
	        Spawner.Kill(clone);
            Destroy(gameObject);
        }
        
        // Rotating forward by the rotation that maps it onto the target direction gives a unit
        // direction toward the target. A capsule of radius 2, from this object to 2 units above
        // it, is swept 100 units along that direction.
        Quaternion targetDirection = Quaternion.FromToRotation(transform.forward, target - transform.position);
        Vector3 point1 = transform.position;
        Vector3 point2 = point1 + Vector3.up * 2;
        Vector3 td = targetDirection * transform.forward;
        RaycastHit[] hits = Physics.CapsuleCastAll(point1, point2, 2, td, 100, hitLayers.value);
		foreach(RaycastHit hit in hits) {
			// Health is looked up on the hit's parent first, then on the hit itself; Barrier is
			// read from the object that owns the Health.
			var health = hit.transform.parent.GetComponent<Health>() ?? hit.transform.GetComponent<Health>();
			if(health) {
				health.GetKilledType = BarrierKilledType.BySkill;
				Barrier barrier = health.transform.GetComponent<Barrier>();
				var damage = d_damage;
                if (barrier != null)
                {
                    damage *= Utility.HarmRate();
                }
                
				bool bossSwitch = barrier != null && barrier.IsBoss();
			    // Every hit uses the true overload of OnDamage; a boss takes kBossDamageRage times
			    // the damage and destroys the curse object.
			    if (!bossSwitch)
			    {
                    health.OnDamage(damage, true);
                }
			    else
			    {
                    health.OnDamage(damage * kBossDamageRage, true);
                    Destroy(gameObject);
                }
    	 	}
		}
	}
}
