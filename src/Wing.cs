/*
 * A flying vehicle pickup that works like Motor but with its own setup. It uses a WingLaserGun
 * with weapon data 200, jet objects in place of the bump box and gas, and no engine audio, and it
 * sends OnWing when collected.
 */
using UnityEngine;

[AddComponentMenu("Drop/Wing")]
public class Wing : Vehicle
{
	public Weapon weapon {get; set; }
	VehicleAnimation 	_animation;
	
	public GameObject[] jets;
	public ParticleSystem fx_zhishi;
	private float preDistance;

	void Awake() 
	{
		calculateBezier = true;
		// The next lines dereference weapon, so a WingLaserGun must sit on the same object.
		weapon = GetComponent<WingLaserGun>();
		weapon.weaponData = WeaponInfo.Create(200);
		weapon.componentWeapon = null;
		weapon.isComponent = false;

		vehicleName = "Wing";
	}
	
	void Start()
	{
		_animation = m_model.GetComponent<VehicleAnimation>();
		

		// Every role, 0, 1 or any other, gets the same 1.2 scale.
		if(GameDataMng.UserInfo.RoleSelected == 0)
		{
			m_model.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
		}
		else if(GameDataMng.UserInfo.RoleSelected == 1)
		{
			m_model.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
		}
		else
		{
			m_model.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
		}
		// InitVehicle runs after InitDrop; it lifts the model 50 units and hides the collect box
		// until DropVehicle.
		InitDrop();
		InitVehicle();
	}

	protected override void CustomCollect(GameObject go)
	{
		go.SendMessage("OnWing", this,SendMessageOptions.DontRequireReceiver);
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
		// dif is how far the player moved in z since the trigger. For example, from 50 to 170
		// gives 120, so the model starts 50 units up at local z 120 and slides to (0, 0, 120) over
		// 2 seconds.
		float dif = PlayerShoot.instance.transform.position.z - preDistance ;
		Vector3 _local = m_model.transform.localPosition;
		m_model.transform.localPosition = new Vector3 (_local.x , _local.y + 50, dif);
		Vector3 _pos = new Vector3(0,0,dif);
		iTween.MoveTo(m_model,iTween.Hash("position", _pos, "time", 2f,"islocal", true,"easetype",iTween.EaseType.linear));
		// The collect box is turned back on so the dropped wing can be collected again.
		m_collectBox.SetActive(true);
	}

	public override void OnAnimateDrive()
	{
		_animation.OnDrive();
	}
	
	public override void OnAnimateStart()
	{
		// The jets are on only while flying; End and Die turn them off again.
		foreach(GameObject jet in jets)
		{
			jet.SetActive(true);
		}
		_animation.OnStart();
	}
	
	public override void OnAnimateEnd()
	{
		foreach(GameObject jet in jets)
		{
			jet.SetActive(false);
		}
		_animation.OnEnd();
	}
	
	public override void OnAnimateHit()
	{
		_animation.OnHit();
	}

	public override void OnAnimateDie()
	{
		foreach(GameObject jet in jets)
		{
			jet.SetActive(false);
		}
		_animation.OnDie();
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
