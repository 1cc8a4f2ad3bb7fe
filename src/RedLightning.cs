/*
 * A red lightning skill projectile. It spawns its electric ring effect as a child, places itself
 * 10 units ahead of the player on z, and moves forward each frame at the selected role's speed. On
 * every UpdateBullet call it damages each collider on hitLayers within d_radius of the effect,
 * scaling the harm for barriers and bosses. A coroutine returns the effect to the Spawner and
 * destroys the object after 2.5 seconds, unless a boss hit destroys it first.
 */
using UnityEngine;
using System.Collections;

public class RedLightning : SpawnerPhysicalBullet 
{
	private const string fxName="fx_electric_ring_red";

	private GameObject lightFx;

	private float speedByRole;
	private float starTime;
	// Use this for initialization
	void Start () 
	{
		lightFx = Spawner.Spawn(fxName, transform.position, transform.rotation);
		lightFx.transform.SetParent(this.gameObject.transform);
		// With zero rotation, the local-space Translate in UpdateBullet moves the projectile along
		// world z.
		transform.eulerAngles = Vector3.zero;

		int roleIndex = GameRuntimeData.currentSelectPeople;
		speedByRole = GameRuntimeData.GetPlayerInfo(roleIndex).speed;
		// Moving this transform after parenting carries the effect along with it.
		transform.position = PlayerShoot.instance.gameObject.transform.position + new Vector3(0,0,10);

		StartCoroutine(DestoryLight(2.5f));

		starTime = Time.time;
	}

	protected override void UpdateBullet() 
	{
		WorldTypeChange(lightFx);
	
		transform.Translate(0, 0, speedByRole * Time.deltaTime);
		Damage();
	}

	private void Damage()
	{
		// The sphere is centred on the effect's position rather than on this transform.
		Collider[] hitColliders = Physics.OverlapSphere(lightFx.transform.position,d_radius, hitLayers.value);
		for (int i = 0; i < hitColliders.Length; ++i)
		{
			// Health is read from the collider's parent, while Barrier is tried on the parent
			// first and then on the collider's own transform.
			Health defender=hitColliders[i].transform.parent.GetComponent<Health>();		
			if (defender)
			{
				defender.GetKilledType=BarrierKilledType.BySkill;
				Barrier bar = hitColliders[i].transform.parent.GetComponent<Barrier>() ?? hitColliders[i].transform.GetComponent<Barrier>();
				
				// Example: with d_damage 100 and a HarmRate of 0.5, a barrier takes 50, and a boss
				// barrier takes 50 times kBossDamageRage.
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
						// Destroy is deferred to the end of the frame, so the loop still finishes
						// damaging the other colliders in range.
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

					// The last damaged Health is recorded only in the kindled branch.
					LastBodyHealth=defender;
				}
			}
		}
	}

	private void DamageByTime()
	{
		float time = Time.time;
		float detailTime = time - starTime;
		if(detailTime >= 0.5f)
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
