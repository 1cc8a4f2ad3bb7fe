/*
 * Moves a thrown watermelon along an arc. When it reaches the ground or outlives its lifetime, it
 * damages everything within a sphere around it. A melon that is not kindled then spawns its
 * explosion and removes itself.
 */
using UnityEngine;

public class Watermelon : SpawnerPhysicalBullet 
{

	GameObject melonClone;
	bool collided = false;

	void Start()
	{
		melonClone = Spawner.Spawn ("fx_watermelon", transform.position, transform.rotation);
		melonClone.transform.SetParent (gameObject.transform);
	}

	protected override void UpdateBullet()
	{
		WorldTypeChange (melonClone);
		
		d_verticalSpeed -= Time.deltaTime * d_gravity;	//受重力影响 发向往下 
		
		// Local-space move: up by the vertical speed and forward by the launch speed, both scaled
		// by frame time.
		_transform.Translate(0, d_verticalSpeed * Time.deltaTime,d_speed * Time.deltaTime); //受初速度影响 直线飞行
		
		// Ground counts as hit when it lies within 0.45 units below the melon, since the ray
		// starts 5 units up and reaches 5.45.
		collided = false;
		RaycastHit hitInfo;
		
		//如果检测到地面碰撞
		if (Physics.Raycast(_transform.position + Vector3.up * 5f  , Vector3.down, out hitInfo, 5.45f, 1 << LayerMask.NameToLayer("Ground")))
		{
			collided = true;
		}
		
		//如果超时
		if (Time.time > d_spawnTime + d_lifeTime)
		{
			collided = true;
		}
		
		//又是一套 碰撞检测 哪些物体会被击中
		if (collided)
		{
			Collider[] cols = Physics.OverlapSphere (_transform.position   ,     d_radius    , hitLayers.value); //判断哪些撞到 在子弹中提前定义了hitlayer 
			
			foreach (var col in cols)  //线性 一个个判断
			{
				//又获得了一遍敌人的health
				Health health = col.transform.parent.GetComponent<Health> ();	

				if (health)  
				{
					health.GetKilledType = BarrierKilledType.BySkill;

					Barrier barrier = col.transform.parent.GetComponent<Barrier>() ?? col.transform.GetComponent<Barrier> ();

					float damage = d_damage;

					if (barrier != null)
					{
						damage *= Utility.HarmRate();
					}

					// Boss hits are scaled by kBossDamageRage and destroy the melon; Destroy takes
					// effect after this frame, so the remaining colliders are still damaged.
					bool boss = barrier != null && barrier.IsBoss ();
					
					if (!isKindled)
					{
						if (!boss)
						{
							health.OnDamage(damage,false);
						}
						else
						{
							//如果是boss类的话 给一个float的折扣
							health.OnDamage(damage * kBossDamageRage, false);
							Destroy(gameObject);
						}
					}
					else
					{
						if (!boss)
						{
							health.OnDamage(damage, true);
						}
						else
						{
							health.OnDamage(damage * kBossDamageRage, true);
							Destroy(gameObject);
						}
						// A kindled melon skips the explosion below, so it keeps damaging every
						// frame it touches ground or is past its lifetime.
						LastBodyHealth = health;
					}
				}
			}
		}
		
		if (collided && !isKindled)
		{
			Transform bulletfx3D = gameObject.transform.GetChild(0);
			GameObject bulletfx2D  = Spawner.Spawn ("fx_explosion_watermelon", transform.position, transform.rotation);
			
			bulletfx2D.transform.position = transform.position - new Vector3(0, 0.2f, 0);
			
			Spawner.Kill (bulletfx3D.gameObject);
			Destroy(gameObject);
		}
	}
}
