/*
 * Flies a projectile straight ahead at its configured speed until it covers its range, and hurts
 * each health-bearing target in its sphere on every update. Bosses take boosted damage and end the
 * projectile.
 */
using UnityEngine;

public class FistGlove : SpawnerPhysicalBullet
{
	private Vector3 startPos;

	private float distance;

	private void Start()
	{
		startPos = base.transform.position;
		base.transform.rotation = Quaternion.identity;
		// Range is copied from the configured data; the start point was recorded just above,
		// before any movement.
		distance = d_range;
	}

	protected override void UpdateBullet()
	{
		WorldTypeChange();
		if (Vector3.Distance(startPos, base.transform.position) >= distance)
		{
			Object.Destroy(base.gameObject);
		}
		float num = d_speed * Time.deltaTime;
		// The rotation was set to identity in Start, so the local z step moves along world z.
		base.transform.Translate(0f, 0f, num);
		Collider[] array = Physics.OverlapSphere(base.transform.position, d_radius, hitLayers.value);
		foreach (Collider collider in array)
		{
			// Health must sit on the collider's parent; a collider without a parent Health is
			// skipped.
			Health component = collider.transform.parent.GetComponent<Health>();
			if (component != null)
			{
				component.GetKilledType = BarrierKilledType.BySkill;
				Barrier x = collider.transform.parent.GetComponent<Barrier>() ?? collider.transform.GetComponent<Barrier>();
				float num2 = d_damage;
				if (x != null)
				{
					num2 *= Utility.HarmRate();
				}
				// A target counts as a boss only when a Barrier is found and reports IsBoss.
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
						Object.Destroy(base.gameObject);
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
						Object.Destroy(base.gameObject);
					}
					LastBodyHealth = component;
				}
			}
		}
	}
}
