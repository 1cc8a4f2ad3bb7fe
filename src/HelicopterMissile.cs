/*
 * Drives an enemy missile in two phases: a marking phase and a flight phase. Fire picks a ground
 * target just ahead of the player and shows a marker there. For d_targetTimeout seconds the marker
 * pulses in colour and follows the player's z movement. The missile then detaches, turns backward
 * and flies while steering toward the target. It explodes at ground height when its one-second
 * life ends, when it passes the target's z, or when it comes within d_field of the player.
 * OnDestroy removes the marker if it is still present.
 */
using UnityEngine;

[AddComponentMenu("Props/Missile")]
public class HelicopterMissile : MonoBehaviour
{
	public GameObject fireEffect;

	public GameObject explosionPrefab;

	public Transform m_targetArea;

	private float d_startZ;

	/// <summary>
	/// Time marking began; the -10 start is never read before Fire sets it, since Update returns
	/// until d_start is set.
	/// </summary>
	private float d_targetTime = -10f;

	private float d_targetTimeout = 2f;

	private float d_liveTime = 1f;

	private float d_spawnTime = -10f;

	private Vector3 d_target;

	private Quaternion d_fromLerp;

	private float d_field;

	private float d_damage;

	private float d_speed;

	private bool d_start;

	private bool d_targeting;

	private Transform _transform;

	public bool isFired { get; set; }

	private void Start()
	{
		_transform = base.transform;
	}

	private void Update()
	{
		if (!d_start)
		{
			return;
		}
		float num = ShootManager.instance.playerTransform.position.z - d_startZ;
		d_startZ = ShootManager.instance.playerTransform.position.z;
		// The target moves with the player's z so the marked spot stays fixed relative to the
		// player.
		d_target += Vector3.forward * num;
		if (d_targeting)
		{
			m_targetArea.position = d_target;
			if (Time.time > d_targetTime + d_targetTimeout)
			{
				Object.Destroy(m_targetArea.gameObject);
				_transform.parent = null;
				_transform.rotation = Quaternion.LookRotation(Vector3.back);
				d_fromLerp = _transform.rotation;
				// Speed equals the straight distance to the target, so the flight covers about
				// that distance in the one-second lifetime.
				d_speed = (_transform.position - d_target).magnitude;
				_transform.Translate(0f, 0f, d_speed * Time.deltaTime);
				d_spawnTime = Time.time;
				d_targeting = false;
				fireEffect.SetActive(true);
				isFired = true;
			}
			else
			{
				// The pulse runs at double time: elapsed 0.5 s gives num2 1 and blend 0.5 toward
				// pink, and elapsed 1.5 s blends halfway back to red.
				float num2 = (Time.time - d_targetTime) * 2f;
				if (num2 < d_targetTimeout)
				{
					m_targetArea.renderer.material.color = Color.Lerp(Color.red, new Color(1f, 0.39215687f, 0.39215687f), num2 / d_targetTimeout);
				}
				else
				{
					m_targetArea.renderer.material.color = Color.Lerp(new Color(1f, 0.39215687f, 0.39215687f), Color.red, (num2 - d_targetTimeout) / d_targetTimeout);
				}
			}
			return;
		}
		if (Time.time > d_spawnTime + d_liveTime)
		{
			Vector3 position = _transform.position;
			position.y = 0f;
			GameObject gameObject = Spawner.Spawn(explosionPrefab, position, Quaternion.identity);
			SpawnerExplode component = gameObject.GetComponent<SpawnerExplode>();
			component.Explode(d_damage, 3f);
			Object.Destroy(base.gameObject);
			return;
		}
		// Heading blends from straight backward at launch to facing the target by the end of the
		// lifetime.
		_transform.rotation = Quaternion.Lerp(d_fromLerp, Quaternion.LookRotation(d_target - _transform.position), (Time.time - d_spawnTime) / d_liveTime);
		_transform.Translate(0f, 0f, d_speed * Time.deltaTime);
		// Flight ends once the missile reaches or passes the target's z, or gets within d_field of
		// the player.
		if (d_target.z >= _transform.position.z || (_transform.position - ShootManager.instance.playerTransform.position).magnitude < d_field)
		{
			Vector3 position2 = _transform.position;
			position2.y = 0f;
			GameObject gameObject2 = Spawner.Spawn(explosionPrefab, position2, Quaternion.identity);
			SpawnerExplode component2 = gameObject2.GetComponent<SpawnerExplode>();
			component2.Explode(d_damage, 3f);
			Object.Destroy(base.gameObject);
		}
	}

	private void OnDestroy()
	{
		if (m_targetArea != null)
		{
			Object.Destroy(m_targetArea.gameObject);
		}
	}

	public void Fire(BarrierData bd)
	{
		// The target is 3 units ahead of the player in z, with a random x offset of up to ±0.3.
		d_target = ShootManager.instance.playerTransform.position + new Vector3(Random.Range(-0.3f, 0.3f), 0f, 3f);
		d_startZ = ShootManager.instance.playerTransform.position.z;
		m_targetArea.parent = null;
		m_targetArea.gameObject.SetActive(true);
		m_targetArea.position = d_target;
		m_targetArea.rotation = Quaternion.identity;
		d_damage = bd.weaponExDamage;
		d_field = bd.weaponExInfo;
		isFired = false;
		d_targeting = true;
		d_targetTime = Time.time;
		d_start = true;
	}
}
