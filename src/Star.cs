/*
 * A falling star skill projectile. It parents a down-star effect to itself and moves down by
 * d_gravity per second on each update. It counts as collided when ground lies within the ray's
 * reach or when its lifetime ends. Once collided, it damages the colliders within d_radius. Then,
 * unless kindled, it spawns a large explosion at the ground hit that lasts 2 seconds, returns its
 * first child to the Spawner and destroys itself.
 */
using UnityEngine;

public class Star : SpawnerPhysicalBullet 
{
	private const string fxName = "fx_downstar";

	private GameObject clone;

	private bool collided;

	void Start () 
	{
		clone = Spawner.Spawn (fxName, Vector3.zero, Quaternion.identity);
		clone.transform.SetParent (this.transform, false);
	}

	protected override void UpdateBullet() 
	{
		WorldTypeChange(clone);
		float d= -d_gravity*Time.deltaTime;
		_transform.Translate(0,d, 0); 
		
		RaycastHit hit;
		// The ray starts 5 units above the star and reaches 5.5 units, so ground from 5 units
		// above it to 0.5 below it counts as a hit.
		if(Physics.Raycast(_transform.position+Vector3.up*5, Vector3.down,out hit, 5.5f, 1<<LayerMask.NameToLayer("Ground")))
		{
			collided = true;
		}
		if(Time.time>d_spawnTime+d_lifeTime)
		{
			collided = true;
		}
		if(collided == true)
		{
			Collider[] hitColliders = Physics.OverlapSphere(_transform.position,d_radius, hitLayers.value);
			for (int i = 0; i < hitColliders.Length; ++i)
			{
				Health defender=hitColliders[i].transform.parent.GetComponent<Health>();
				if (defender)
				{
					defender.GetKilledType=BarrierKilledType.BySkill;
					Barrier bar = hitColliders[i].transform.parent.GetComponent<Barrier>() ?? hitColliders[i].transform.GetComponent<Barrier>();
					
					float harm=d_damage;
					if(bar!=null)
					{
						harm*=Utility.HarmRate();
					}
					
					bool isBoss = bar != null && bar.IsBoss();
					// When kindled, collided stays true and the star is not removed, so it deals
					// damage on each later update.
					if (isKindled==false)
					{						
						if(isBoss==false)
						{
							defender.OnDamage(harm,false);
						}
						else
						{
							defender.OnDamage(harm*kBossDamageRage,false);
							Destroy(this.gameObject);
						}
					}
					else
					{
						if(isBoss==false)
						{
							defender.OnDamage(harm, true);
						}
						else
						{
							defender.OnDamage(harm*kBossDamageRage,true);
							Destroy(this.gameObject);
						}
						
						LastBodyHealth=defender;
					}
				}
			}
		}
		if( collided==true && isKindled==false)
		{
			kExplosionPrefab = "fx_explosion_largestar";
			
			GameObject explosion = Spawner.Spawn(kExplosionPrefab, hit.point, Quaternion.identity);
			StartCoroutine(Spawner.Kill(explosion, 2f));
			
			// GetChild(0) is expected to be the effect that Start parented.
			Transform clone=this.gameObject.transform.GetChild(0);
			Spawner.Kill(clone.gameObject);
			Destroy(this.gameObject);
		}
	}
}
