/*
 * A tornado skill projectile. It spawns a typhoon effect as a child, moves to the player's
 * position, and travels forward at d_speed until it is d_range from that point. On each update it
 * damages the colliders within d_radius of the effect. Reaching the range or hitting a boss
 * returns the effect to the Spawner and destroys the object.
 */
using UnityEngine;

public class Tornado : SpawnerPhysicalBullet 
{
	GameObject _player;

	private GameObject fx_tornado;

	private Vector3 starPos;
	private float distance;

	private bool isGo;

	// Use this for initialization
	void Start () 
	{
		_player = PlayerShoot.instance.gameObject;
		distance = d_range;

		// With zero rotation, the forward Translate moves the tornado along world z.
		this.transform.eulerAngles = Vector3.zero;

		fx_tornado = Spawner.Spawn ("fx_typhoon", transform.position,transform.rotation);
		fx_tornado.transform.SetParent (this.transform);

		// Moving after parenting carries the effect along, so the effect also ends up at the
		// player.
		transform.position = _player.transform.position;

		starPos = transform.position;

		// isGo is only ever set true here, so the movement runs on every update.
		isGo = true;
	}

	protected override void UpdateBullet() 
	{
		WorldTypeChange(fx_tornado);

		if (Vector3.Distance(starPos,transform.position) >= distance)
		{
			Spawner.Kill(fx_tornado);

			Destroy(this.gameObject);
		}

		if(isGo)
		{
			float translation = d_speed * Time.deltaTime;
			transform.Translate(0, 0, translation);
		}

		Collider[] hitColliders = Physics.OverlapSphere(fx_tornado.transform.position,d_radius, hitLayers.value);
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
				if(isKindled==false)
				{	
					if(isBoss==false)
					{
						defender.OnDamage(harm,false);
					}
					else
					{
						defender.OnDamage(harm*kBossDamageRage,false);
						Spawner.Kill(fx_tornado);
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
						Spawner.Kill(fx_tornado);
						Destroy(this.gameObject);
					}

					LastBodyHealth=defender;
				}
			}
		}
	}
}
