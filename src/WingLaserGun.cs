/*
 * Runs two continuous laser beams that damage every target along a capsule sweep each frame while
 * the trigger is held and the magazine is not empty. Start builds a spark and a LaserController
 * for each beam. OnStartFire and OnStopFire toggle the beams, the sound and the shared fire
 * switch, and Update calls BothFire for each beam with the aim point from HitDetermine.
 */
using UnityEngine;
using Math = System.Math;

[AddComponentMenu("Weapon/Wing Laser Gun")]
public class WingLaserGun : Weapon
{
	public GameObject laserSpark;
	Spark d_spark;
	
	public GameObject groundFire;
	
	public GameObject laserBeam;
	public GameObject laserBeamOff;
	public LayerMask hitLayers;
	Transform d_laserTF;
	LaserController d_laserSp;
	
	Transform d_laserTFOff;
	LaserController d_laserSpOff;
	
	Spark d_sparkOff;
	
	public AudioSource weaponAudio;
	
	// Use this for initialization
	protected override void Start()
	{
		base.Start();	
		d_started = true;
		
		GameObject spark = Object.Instantiate(laserSpark) as GameObject;	
		d_spark = spark.GetComponent<Spark>();
		spark.transform.parent = transform;	
		spark.SetActive(false);
		
		GameObject sparkOff = Object.Instantiate(laserSpark) as GameObject;
		d_sparkOff = sparkOff.GetComponent<Spark>();
		sparkOff.transform.parent = transform;	
		sparkOff.SetActive(false);
		
		
		d_laserTF = laserBeam.transform;
		d_laserSp = laserBeam.GetComponent<LaserController>() ;
		// Until something is hit, the beam points straight ahead at the weapon's range.
		d_laserSp.target = d_laserTF.position + d_laserTF.forward * weaponData.GetBaseData().range;
		
		d_laserTFOff = laserBeamOff.transform;
		d_laserSpOff = laserBeamOff.GetComponent<LaserController>() ;
		d_laserSpOff.target = d_laserTFOff.position + d_laserTFOff.forward * weaponData.GetBaseData().range;
		
		laserBeam.SetActive(false);
		laserBeamOff.SetActive(false);
		
		weaponAudio = GetComponent<AudioSource> ();

		if (weaponAudio)
		{
			weaponAudio.volume *= GameDataMng.UserSetting.AudioVolume;
		}
	}
	
	public override void SetAudioVolume(float volume)
	{
		if (weaponAudio)
		{
			weaponAudio.volume *= Mathf.Clamp (volume, 0, 1);
		}
	}
	
	void OnEnable()
	{
		InheritOnEnable(true);
		if (d_started)
		{
			d_fireSwitch = false;
			laserBeam.SetActive(false);
			laserBeamOff.SetActive(false);
			if (weaponAudio)
			{
				weaponAudio.Stop();
			}
		}
	}
	
	void OnDisable()
	{
		InheritOnEnable(false);
	}
	
	void Update()
	{
		Vector3 target; bool aimed;
		bool gotIt = GSModuleScore.instance.HitDetermine(weaponData.GetBaseData().range, out target, out aimed);
		if (gotIt)
		{
			AimedFrontSight (aimed);
		}
		
		// An empty magazine switches both beams off even while the trigger is held; firing also
		// needs a valid aim point.
		if (GameDataMng.BattleInfo.VolumeLeft <= 0)
		{
			laserBeam.SetActive(false);
			laserBeamOff.SetActive(false);
		}
		else if (gotIt && d_fireSwitch && !Mathf.Approximately(GameDataMng.BattleInfo.VolumeLeft, 0))
		{
			BothFire(target, d_laserTF, d_laserSp, d_spark);
			BothFire(target, d_laserTFOff, d_laserSpOff, d_sparkOff);
		}
	}
	
	void BothFire (Vector3 target, Transform tf, LaserController lc, Spark spark)
	{
		// Sweeps a capsule of radius 0.5, half a unit tall, 100 units toward the target whatever
		// the weapon's range; every hit takes damage.
		Quaternion shootDir = Quaternion.FromToRotation(tf.forward, target - tf.position);
		Vector3 start = tf.position;
		Vector3 end = start + Vector3.up * 0.5f;
		Vector3 dir = shootDir * tf.forward;
		RaycastHit[] hits = Physics.CapsuleCastAll(start, end, 0.5f, dir, 100f, hitLayers.value);
		foreach (RaycastHit hitInfo in hits)
		{
			if (hitInfo.transform)
			{
				Health h = hitInfo.transform.GetComponent<Health>() ?? hitInfo.transform.parent.GetComponent<Health>();
				if (h)
				{
					// Damage scales with frame time, so per second a target takes damage times
					// rate; damage 10 and rate 3 give 30 per second.
					h.OnDamage(weaponData.GetDamage() * Time.deltaTime * weaponData.GetRate(), -tf.forward , hitInfo.point, true);
				}

				// For both beams the spark sits 5 units back from the hit along the main beam's
				// forward, and a ground fire spawns at every hit each frame.
				spark.tf.position = hitInfo.point - d_laserTF.forward * 5.0f;
				Spawner.Spawn (groundFire, hitInfo.point, Quaternion.identity);
				spark.tf.rotation = Quaternion.LookRotation(-tf.forward);
				spark.go.SetActive(true);
				spark.spawnTime = Time.time;
			}
			
		}
		
		// With no hits this frame, the beam keeps pointing at the spark's last position.
		lc.target = spark.tf.position;
	}
	
	public override void OnStartFire()
	{
		if (Time.timeScale == 0) return;
		
		d_fireSwitch = true;
		laserBeam.SetActive(true);
		laserBeamOff.SetActive(true);
		if (weaponAudio)
		{
			weaponAudio.Play();		
		}
	}
	
	public override void OnStopFire()
	{
		d_fireSwitch = false;
		laserBeam.SetActive(false);
		laserBeamOff.SetActive(false);
		
		if (weaponAudio)
		{
			weaponAudio.Stop();
		}
	}	
}
