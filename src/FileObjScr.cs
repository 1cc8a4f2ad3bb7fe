/*
 * Moves a spinning projectile forward while it sways sideways around the player's starting x, and
 * damages every health-bearing target its child model overlaps. Start records the launch point,
 * range and player x. Each UpdateBullet then does four things in order: checks the range, advances
 * the projectile with its sideways swing, spins the child, and hits whatever lies in the sphere.
 * Bosses take boosted damage and end the projectile, while kindled hits are flagged and remember
 * the last health struck.
 */
using UnityEngine;

public class FileObjScr : SpawnerPhysicalBullet
{
	private GameObject player;

	private GameObject file;

	private Vector3 starPos;

	private float distance;

	/// <summary>
	/// Player x at spawn, used as the centre of the ±2 sideways swing.
	/// </summary>
	private float starX;

	private float rSpeed = 10f;

	/// <summary>
	/// Sideways speed in units per second; its sign flips at the swing edges.
	/// </summary>
	private float speedLR = 10f;

	private void Start()
	{
		player = PlayerShoot.instance.gameObject;
		file = base.transform.GetChild(0).gameObject;
		_transform.eulerAngles = Vector3.zero;
		starPos = base.transform.position;
		distance = d_range;
		starX = player.transform.position.x;
		// Rotation is reset to identity, so the local-axis Translate in UpdateBullet moves along
		// world x and z.
		base.transform.rotation = Quaternion.identity;
		base.transform.position += new Vector3(0f, 0f, 0.3f);
	}

	protected override void UpdateBullet()
	{
		WorldTypeChange();
		// Destroy takes effect at the end of the frame, so the rest of this update still runs
		// after the range is reached.
		if (Vector3.Distance(starPos, base.transform.position) >= distance)
		{
			Object.Destroy(base.gameObject);
		}
		float num = d_speed * Time.deltaTime;
		// With starX 0, the projectile drifts right at 10 units/s until x passes 2, then left
		// until x drops below -2, and so on.
		if (base.transform.position.x > starX + 2f)
		{
			speedLR = -10f;
		}
		if (base.transform.position.x < starX - 2f)
		{
			speedLR = 10f;
		}
		file.transform.Rotate(Vector3.up * rSpeed);
		base.transform.Translate(speedLR * Time.deltaTime, 0f, num);
		// The hit sphere is centred on the spinning child, not on the root.
		Collider[] array = Physics.OverlapSphere(file.transform.position, d_radius, (int)hitLayers);
		foreach (Collider collider in array)
		{
			Health health = collider.transform.parent.GetComponent<Health>();
			if (health)
			{
				health.GetKilledType = BarrierKilledType.BySkill;
				// The Barrier is looked for on the collider's parent first, then on the collider
				// itself.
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
						health.OnDamage(num2);
					}
					else
					{
						health.OnDamage(num2 * kBossDamageRage);
						Object.Destroy(base.gameObject);
					}
				}
				else
				{
					if (!isBoss)
					{
						health.OnDamage(num2, true);
					}
					else
					{
						health.OnDamage(num2 * kBossDamageRage, true);
						Object.Destroy(base.gameObject);
					}
					// Only the last health hit in this loop is kept.
					LastBodyHealth = health;
				}
			}
		}
	}
}
