/*
 * Moves an enemy bullet toward a target in the player's moving frame and sends its damage to the
 * player on contact. Fire aims it and sets its speed, damage and lifetime. Update then adds the
 * player's z movement to the bullet each frame before its own forward step, and kills it when the
 * lifetime ends.
 */
using UnityEngine;

public class HelicopterBullet : MonoBehaviour
{
	private float d_liveTime = 3f;

	private float d_spawnTime = -10f;

	private float d_startZ;

	private float d_speed;

	private float d_damage;

	private Transform _transform;

	private void Start()
	{
		_transform = base.transform;
	}

	private void Update()
	{
		if (Time.time > d_spawnTime + d_liveTime)
		{
			Spawner.Kill(base.gameObject);
			return;
		}
		// The player's z change since the last frame is added so the bullet keeps pace with the
		// player.
		float num = ShootManager.instance.playerTransform.position.z - d_startZ;
		d_startZ = ShootManager.instance.playerTransform.position.z;
		_transform.position = new Vector3(_transform.position.x, _transform.position.y, _transform.position.z + num);
		_transform.Translate(0f, 0f, d_speed * Time.deltaTime);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			// The damage goes as an OnExplode message; objects without a receiver ignore it.
			other.gameObject.SendMessage("OnExplode", d_damage, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Fire(BarrierData ed, Vector3 target)
	{
		_transform = base.transform;
		// This sets the target's z to the player's z, so the shot aims at the player's current
		// depth.
		target += Vector3.forward * (ShootManager.instance.playerTransform.position.z - target.z);
		d_startZ = ShootManager.instance.playerTransform.position.z;
		Vector3 vector = target - _transform.position;
		_transform.rotation = Quaternion.LookRotation(target - _transform.position);
		d_speed = ed.weaponInfo;
		d_damage = ed.weaponDamage;
		d_spawnTime = Time.time;
		// Lifetime is 1.2 times the time needed to reach the target; 10 units at speed 20 gives
		// 0.6 s.
		d_liveTime = vector.magnitude * 1.2f / d_speed;
	}
}
