/*
 * Holds two weapon types. Rocket moves forward at m_speed, counts m_liveTime down and returns
 * itself to the Spawner when it reaches zero, and sends OnDamage with 2 to any Player-tagged
 * trigger it enters. RocketPropelledGrenade is a held weapon: OnStartFire and OnStopFire toggle
 * d_fireSwitch, the flame object and the audio. Its Update aims and fires SpawnerRocket shells at
 * the weapon rate while BattleInfo.VolumeLeft is above zero. While it is not firing, Update
 * refills VolumeLeft one unit per duration/volume seconds.
 */
using UnityEngine;


[AddComponentMenu("Weapon/Rocket")]
public class Rocket : MonoBehaviour 
{
	public GameObject m_exploEffect;

	public float m_speed = 0;
	

	public float m_liveTime=  0;


	Transform myTransform ;

	void Start()
	{
		myTransform=transform;
	}

	void Update()
	{
		m_liveTime -=Time.deltaTime;
		if( m_liveTime<=0 )
		{
			Spawner.Kill(gameObject);
		}

		myTransform.Translate(0,  0, m_speed*Time.deltaTime);
	}
	
	
	public void OnTriggerEnter(Collider  other)
	{
		if( other.tag=="Player")
		{
			// DontRequireReceiver lets objects without an OnDamage method ignore the message
			// without error.
			other.gameObject.SendMessage("OnDamage", 2, SendMessageOptions.DontRequireReceiver);
		}
	}
}



[AddComponentMenu("Weapon/Rocket Propelled Grenade(RPG)")]
public class RocketPropelledGrenade : Weapon 
{
	public GameObject flameSpout;

	public LayerMask hitLayers;

	private Transform d_flameTF;

	public GameObject bulletPrefab; 			
	public Transform spawnPoint;

	private float d_restoreTime;

	/// <summary>
	/// Starting at -1 lets the first shot pass the rate check at once.
	/// </summary>
	private float d_lastFireTimeDouble = -1;
	public float flashTime = 0.45f;		

	public bool flashStopInstantly;
	public bool audioStopInstantly;

	protected override void Start()
	{
		base.Start();

		d_flameTF=flameSpout.transform;
		flameSpout.SetActive(false);
	}

	void OnEnable()
	{
		InheritOnEnable(true);

		PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(1.0f);

		if (d_started)
		{
			d_fireSwitch =false;
			
			flameSpout.SetActive(false);
			if (_audio)
			{
				_audio.Stop();
			}
		}

	}

	void OnDisable()
	{
		InheritOnEnable(false);
	}
	
	
	void Update () 
	{
		Vector3 hitPos;
		bool hitObj;
		bool canHit = GSModuleScore.instance.HitDetermine(weaponData.GetBaseData().range, out hitPos, out hitObj);
		if (canHit==true)
		{
			AimedFrontSight(hitObj);
		}
		if (canHit==true && d_fireSwitch == true)
		{
			if(GameDataMng.BattleInfo.VolumeLeft>0)
			{
				// Example: a rate of 2 keeps shots at least 0.5 seconds apart.
				if (Time.time > d_lastFireTimeDouble + 1 / weaponData.GetRate())
				{
					// The flame object is turned to point at the aimed hit position before each
					// shot.
					d_flameTF.rotation =Quaternion.FromToRotation(Vector3.forward, hitPos-d_flameTF.position);
					OnFire(hitPos);
					d_lastFireTimeDouble = Time.time;		
				}
			}
			UpdateWeaponBlend(weaponData.GetWeaponType());
		}

		if(d_fireSwitch ==false)
		{
			// Example: a duration of 6 and a volume of 3 give one refill every 2 seconds, counted
			// from the d_restoreTime set in OnStopFire.
			if(Time.time<d_restoreTime+weaponData.GetBaseData().duration/weaponData.GetVolume())
			{
				return;
			}
			else
			{
				if(GameDataMng.BattleInfo.VolumeLeft<weaponData.GetVolume())
				{
					audioJam.Stop();
					GameDataMng.BattleInfo.VolumeLeft+=1.0f;
					// Advancing d_restoreTime by one step, instead of setting it to now, keeps the
					// refills on a fixed cadence.
					d_restoreTime+=weaponData.GetBaseData().duration/weaponData.GetVolume();
				}
			}
		}
		else
		{
			if(GameDataMng.BattleInfo.VolumeLeft<=0)
			{
				flameSpout.SetActive(false);
			}
		}
	}
	
	public override void OnFire( Vector3 target)
	{
		for (int i = 0; i < weaponData.GetBaseData().bulletPerShell; ++i)
		{
			Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, target - spawnPoint.position);
			float angle=weaponData.GetBaseData().coneAngle;
			// Each shell gets its own random pitch and yaw within plus or minus coneAngle degrees
			// around the aim direction.
			Quaternion coneRandomRotation = Quaternion.Euler(Random.Range(-angle, angle),Random.Range(-angle, angle),0);
			rotation *= coneRandomRotation;
			GameObject o=Spawner.Spawn(bulletPrefab, spawnPoint.position, rotation); 

			SpawnerRocket bullet = o.GetComponent<SpawnerRocket>();
			bullet.Config(weaponData);
		}

		if(_audio&!audioStopInstantly)_audio.Play();
		if(fireAnimate!=null)fireAnimate();
	}

	public override void OnStartFire()
	{
		// Starting to fire is ignored while the game is paused.
		if (Time.timeScale == 0)
		{
			return;
		}

		d_fireSwitch = true;
		flameSpout.SetActive(true);

		if (_audio && !_audio.isPlaying)
		{
			_audio.Play();
		}

		PlayerShoot.instance.SetSpecialWeapon(true);
	}

	public override void OnStopFire()
	{
		d_fireSwitch = false;
		// The refill timing in Update counts from this moment.
		d_restoreTime=Time.time;
		flameSpout.SetActive(false);

		if (_audio)
		{
			_audio.Stop();
		}

		PlayerShoot.instance.SetSpecialWeapon(false);
	}
}
