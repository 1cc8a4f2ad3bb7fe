/*
 * Rolls a spinning ball forward from the player, speeding it up over time. The ball drops toward
 * the ground unless ground lies just below it, and it hurts every health-bearing target it
 * overlaps. It is removed after travelling 200 units from the player's ground position at spawn.
 * Bosses take boosted damage and end the ball.
 */
using UnityEngine;

public class FootBall : SpawnerPhysicalBullet
{
	/// <summary>
	/// A fixed travel limit; the configured range is not used here.
	/// </summary>
	private float distance = 200f;

	private Vector3 starPos;

	private Vector3 rotateDirection;

	private float gravity;

	private GameObject _player;

	private GameObject footballObj;

	private void Start()
	{
		_player = PlayerShoot.instance.gameObject;
		footballObj = base.transform.GetChild(0).gameObject;
		// A random Euler vector up to 50 long, applied to the child as the same spin every frame.
		rotateDirection = Random.insideUnitSphere * 50f;
		float x = _player.transform.position.x;
		float z = _player.transform.position.z;
		// The range origin is the player's x and z at a fixed height of 0.17, not the spawn point.
		starPos = new Vector3(x, 0.17f, z);
		_transform.eulerAngles = Vector3.zero;
		d_gravity = 1f;
	}

	protected override void UpdateBullet()
	{
		WorldTypeChange();
		if (Vector3.Distance(starPos, base.transform.position) >= distance)
		{
			Spawner.Kill(base.gameObject);
		}
		RaycastHit hitInfo;
		// Ground within 0.3 units below stops the fall for this frame.
		if (Physics.Raycast(base.transform.position, Vector3.down, out hitInfo, 0.3f, 1 << LayerMask.NameToLayer("Ground")))
		{
			gravity = 0f;
		}
		else
		{
			// The fall step is added with Translate as a negative y value, so with d_gravity 1 it
			// moves the ball by 1 × deltaTime down its local up axis.
			gravity = -d_gravity * Time.deltaTime;
		}
		footballObj.transform.Rotate(rotateDirection);
		// Speed grows by 1 unit/s for each second alive; after 2 s it is 2 above its configured
		// value.
		d_speed += Time.deltaTime;
		float num = d_speed * Time.deltaTime;
		base.transform.Translate(0f, gravity, num);
		Collider[] array = Physics.OverlapSphere(base.transform.position, d_radius, hitLayers.value);
		foreach (Collider collider in array)
		{
			Health health = collider.transform.parent.GetComponent<Health>();
			if (health)
			{
				Barrier x = collider.transform.parent.GetComponent<Barrier>() ?? collider.transform.GetComponent<Barrier>();
				health.GetKilledType = BarrierKilledType.BySkill;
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
					LastBodyHealth = health;
				}
			}
		}
	}
}
