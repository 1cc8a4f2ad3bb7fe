/*
 * A thunder skill projectile that starts 4.5 units further along z, faces world forward, and
 * travels at d_speed until it is d_range away from its start. On each update it damages every
 * collider on hitLayers within d_radius, and a boss hit destroys it.
 */
using UnityEngine;

public class Thunder : SpawnerPhysicalBullet 
{
	private Vector3 startPos;
	private float distance;
	// Use this for initialization
	void Start () 
	{
		transform.position += new Vector3(0,0,4.5f);

		transform.rotation = Quaternion.identity;

		startPos = transform.position;
		// The range is captured at Start; for example, a d_range of 30 ends the bolt after 30
		// units of travel.
		distance = d_range;
	}

	protected override void UpdateBullet() 
	{
		WorldTypeChange(null);
	
		if (Vector3.Distance(this.startPos,this.transform.position) >= distance)
		{
			// Destroy is deferred to the end of the frame, so this frame still moves the bolt and
			// deals damage.
			Destroy(this.gameObject);
		}

		float translation = d_speed * Time.deltaTime;
		transform.Translate(0, 0, translation);
		Collider[] hitColliders = Physics.OverlapSphere(transform.position,d_radius, hitLayers.value);
		for (int i = 0; i < hitColliders.Length; ++i)
		{
			Health defender=hitColliders[i].transform.parent.GetComponent<Health>();		
			if (defender!=null)
			{
				defender.GetKilledType=BarrierKilledType.BySkill;
				Barrier bar = hitColliders[i].transform.parent.GetComponent<Barrier>() ?? hitColliders[i].transform.GetComponent<Barrier>();
				
				float harm=d_damage;
				if(bar!=null)
				{
					harm*=Utility.HarmRate();
				}

				bool isBoss = bar != null && bar.IsBoss();
				if(isKindled==false)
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
						defender.OnDamage(harm*kBossDamageRage, true);
						Destroy(this.gameObject);
					}

					LastBodyHealth=defender;
				}
			}
		}
	}
}
