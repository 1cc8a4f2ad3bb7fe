/*
 * A rideable motorcycle pickup built on Vehicle. Collecting it hands it to the collector through
 * an OnMotor message, and its animation hooks switch the bump box, the tail gas objects, the clips
 * and a looping engine sound together. Awake sets its weapon to a VehicleGun with weapon data 300
 * before Start runs, and Start scales the model by role, sets up audio, then runs InitDrop and
 * InitVehicle. When the vehicle trigger fires, it records the player's z and reparents itself to
 * the map, and DropVehicle later uses the distance travelled since then to bring the model back.
 */
using UnityEngine;

[AddComponentMenu("Drop/Motor")]
public class Motor : Vehicle
{
	public GameObject bumpBox;
	public GameObject[] tailGas;
	public ParticleSystem fx_zhishi;
	public Weapon weapon {get; set; }
	VehicleAnimation 	_animation;
	AudioSource			_motorAudio;
	private float preDistance;
	private float curDistance;

	void Awake()
	{
		calculateBezier = true;
		// The next lines dereference weapon, so a VehicleGun must sit on the same object.
		weapon = GetComponent<VehicleGun>();
		weapon.weaponData = WeaponInfo.Create(300);
		weapon.componentWeapon = null;
		weapon.isComponent = false;

		vehicleName = "Motor";
	}

	void Start()
	{
		_animation = m_model.GetComponent<VehicleAnimation>();
		// The audio source is added at runtime and loops the engine clip, and it plays only
		// between OnAnimateStart and OnAnimateEnd or OnAnimateDie.
		_motorAudio = gameObject.AddComponent<AudioSource>();
		_motorAudio.clip = Resources.Load("Audios/Motorcycle_Run") as AudioClip;
		_motorAudio.volume = GameDataMng.UserSetting.AudioVolume;
		_motorAudio.playOnAwake = false;
		_motorAudio.loop = true;

		// Role 0 gets a scale of 1.2, and role 1 and any other role get 0.8.
		if(GameDataMng.UserInfo.RoleSelected == 0)
		{
			m_model.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
		}
		else if(GameDataMng.UserInfo.RoleSelected == 1)
		{
			m_model.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		}
		else
		{
			m_model.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		}

		// InitVehicle runs after InitDrop; it lifts the model 50 units and hides the collect box
		// until DropVehicle.
		InitDrop();
		InitVehicle();
	}
	
	protected override void CustomCollect(GameObject go)
	{
		go.SendMessage("OnMotor", this,SendMessageOptions.DontRequireReceiver);
		hintModel.SetActive(false);
		m_collectBox.SetActive(false);
		fx_zhishi.gameObject.SetActive(false);
	}

	protected override void CustomVehicle(GameObject go)
	{
		// While the player is charging, the trigger is ignored and neither preDistance nor the
		// parent changes.
		if(PlayerShoot.instance.d_isCharging)
			return;
		
		preDistance = PlayerShoot.instance.transform.position.z;
		transform.parent = MapManager.Share.transform;
	}

	public override void DropVehicle()
	{
		if(m_model != null)
		{
			m_model.SetActive(true);
		}
		// dif is how far the player moved in z since the trigger. For example, triggered at z 100
		// and now at 340 gives dif 240, so the model starts 50 units up at local z 240 and slides
		// linearly to (0, 0, 240) over 2 seconds.
		float dif = PlayerShoot.instance.transform.position.z - preDistance ;
		Vector3 _local = m_model.transform.localPosition;
		m_model.transform.localPosition = new Vector3 (_local.x, _local.y + 50, dif);
		Vector3 _pos = new Vector3(0,0,dif);
		iTween.MoveTo(m_model,iTween.Hash("position", _pos, "time", 2f,"islocal", true,"easetype",iTween.EaseType.linear));
		// The collect box is turned back on so the dropped vehicle can be collected again.
		m_collectBox.SetActive(true);
	}

	public override void OnAnimateDrive()
	{
		_animation.OnDrive();
	}
	
	public override void OnAnimateStart()
	{
		// The bump box and the tail gas are on only while riding; End and Die turn them off again.
		bumpBox.SetActive(true);
		foreach(GameObject gas in tailGas)
		{
			gas.SetActive(true);
		}
		_animation.OnStart();
		_motorAudio.Play();
	}
	
	public override void OnAnimateEnd()
	{
		bumpBox.SetActive(false);
		foreach(GameObject gas in tailGas)
		{
			gas.SetActive(false);
		}
		_animation.OnEnd();
		_motorAudio.Stop();
	}
	
	public override void OnAnimateHit()
	{
		_animation.OnHit();
	}

	public override void OnAnimateDie()
	{
		bumpBox.SetActive(false);
		foreach(GameObject gas in tailGas)
		{
			gas.SetActive(false);
		}
		_animation.OnDie();
		_motorAudio.Stop();
	}

	public void LoadFS()
	{
		weapon.InitFrontSight();
	}

	public void ReleaseFS()
	{
		weapon.DestroyFrontSight();
	}
}
