/*
 * Throws a spinning grenade along an arc and damages everything in its radius when it nears the
 * ground or its lifetime runs out. The arc comes from a vertical speed that gravity lowers each
 * frame. A non-kindled grenade then shakes the camera, spawns an explosion and removes itself. A
 * kindled grenade stays alive and damages each health only when it differs from the last one hit.
 */
using UnityEngine;

[AddComponentMenu("Weapon/Grenade")]
public class Grenade : SpawnerPhysicalBullet
{
	private bool collided;

	protected override void UpdateBullet()
	{
		// With vertical speed 5 and gravity 10, the upward motion stops after 0.5 s and then turns
		// downward.
		d_verticalSpeed -= Time.deltaTime * d_gravity;
		_transform.Translate(0f, d_verticalSpeed * Time.deltaTime, d_speed * Time.deltaTime);
		if (model)
		{
			model.transform.Rotate(Vector3.right * Time.deltaTime * 600f);
		}
		collided = false;
		RaycastHit hitInfo;
		// The ray starts 5 above and reaches 5.5 down, so it finds ground up to 0.5 units below
		// the grenade.
		if (Physics.Raycast(_transform.position + Vector3.up * 5f, Vector3.down, out hitInfo, 5.5f, 1 << LayerMask.NameToLayer("Ground")))
		{
			collided = true;
		}
		if (Time.time > d_spawnTime + d_lifeTime)
		{
			collided = true;
		}
		if (collided)
		{
			Collider[] array = Physics.OverlapSphere(_transform.position, d_radius, hitLayers.value);
			foreach (Collider collider in array)
			{
				Health component = collider.transform.parent.GetComponent<Health>();
				if (component)
				{
					Barrier x = collider.transform.parent.GetComponent<Barrier>() ?? collider.transform.GetComponent<Barrier>();
					float num = d_damage;
					if (x != null)
					{
						num *= Utility.HarmRate();
					}
					if (!isKindled)
					{
						component.OnDamage(num);
					}
					else if (component != LastBodyHealth)
					{
						component.OnDamage(num, true);
						LastBodyHealth = component;
					}
				}
			}
		}
		if (collided && !isKindled)
		{
			// Shake grows with the share of lifetime used; exploding at half its lifetime gives
			// 0.25.
			FollowPlayer.instance.Shake((Time.time - d_spawnTime) / d_lifeTime * 0.5f);
			Spawner.Spawn(kExplosionPrefab, base.transform.position + Vector3.up * 2f, base.transform.rotation);
			Spawner.Kill(base.gameObject);
		}
	}
}
