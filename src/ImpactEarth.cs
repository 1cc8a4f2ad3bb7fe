/*
 * Launches a skill projectile from 5 units ahead of the player with a named effect as its child.
 * It moves straight forward until it covers its range, and every update it damages each
 * health-bearing target near the effect. The projectile is removed after any boss hit, whether
 * kindled or not, and the effect clone is killed when the range runs out.
 */
using UnityEngine;

public class ImpactEarth : SpawnerPhysicalBullet
{
	public const string fxName = "fx_skill01_bulllet";

	private GameObject player;

	private GameObject fx_Clone;

	private Vector3 starPos;

	private float distance;

	private void Start()
	{
		player = PlayerShoot.instance.gameObject;
		// The effect is spawned by name and parented so it travels with the projectile.
		fx_Clone = Spawner.Spawn("fx_skill01_bulllet", base.transform.position, base.transform.rotation);
		fx_Clone.transform.SetParent(base.transform);
		base.transform.eulerAngles = Vector3.zero;
		// The range origin is recorded before the move to 5 units ahead of the player, so travel
		// counts from the spawn point.
		starPos = base.transform.position;
		distance = d_range;
		base.transform.position = new Vector3(player.transform.position.x, base.transform.position.y, player.transform.position.z + 5f);
	}

	protected override void UpdateBullet()
	{
		WorldTypeChange(fx_Clone);
		if (Vector3.Distance(starPos, base.transform.position) >= distance)
		{
			Spawner.Kill(fx_Clone);
			Object.Destroy(base.gameObject);
		}
		float num = d_speed * Time.deltaTime;
		base.transform.Translate(0f, 0f, num);
		// The hit sphere is centred on the effect child.
		Collider[] array = Physics.OverlapSphere(fx_Clone.transform.position, d_radius, hitLayers.value);
		foreach (Collider collider in array)
		{
			Health component = collider.transform.parent.GetComponent<Health>();
			if (component)
			{
				component.GetKilledType = BarrierKilledType.BySkill;
				Barrier x = collider.transform.parent.GetComponent<Barrier>() ?? collider.transform.GetComponent<Barrier>();
				float num2 = d_damage;
				if (x != null)
				{
					num2 *= Utility.HarmRate();
				}
				bool isBoss = x != null && x.IsBoss();
				if (!isKindled)
				{
					if (!isBoss)
					{
						component.OnDamage(num2);
					}
					else
					{
						component.OnDamage(num2 * kBossDamageRage);
					}
				}
				else
				{
					if (!isBoss)
					{
						component.OnDamage(num2, true);
					}
					else
					{
						component.OnDamage(num2 * kBossDamageRage, true);
					}
					LastBodyHealth = component;
				}
				// The boss check comes after the damage, so the boss is hit before the projectile
				// is removed.
				if (isBoss)
				{
					Object.Destroy(base.gameObject);
				}
			}
		}
	}
}
