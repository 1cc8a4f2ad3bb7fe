/*
 * Fires a heart projectile from just ahead of the player, carrying a loaded effect as a child. It
 * moves straight forward until it covers its range, and every update it damages each
 * health-bearing target near the effect. Bosses take boosted damage and end the heart. The effect
 * clone is killed when the range runs out.
 */
using UnityEngine;

public class Heart : SpawnerPhysicalBullet
{
	private GameObject fx;

	private GameObject fx_Clone;

	private Vector3 starPos;

	private float distance;

	private void Start()
	{
		GameObject gameObject = PlayerShoot.instance.gameObject;
		fx = (Resources.Load("Effects/Skill/fx_heart_bullet") as GameObject);
		fx_Clone = Spawner.Spawn(fx, base.transform.position, base.transform.rotation);
		fx_Clone.transform.SetParent(base.transform);
		base.transform.eulerAngles = Vector3.zero;
		// The heart is placed 0.8 up and 0.8 ahead of the player, whatever position it was spawned
		// at.
		base.transform.position = gameObject.transform.position + new Vector3(0f, 0.8f, 0.8f);
		distance = d_range;
		// The range origin is read after that move, so distance counts from the spot in front of
		// the player.
		starPos = base.transform.position;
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
