/*
 * Beam weapon. While fire is held and GSModuleScore reports a hit within the weapon's range, it
 * fires at most GetRate() times per second. Each shot sweeps a capsule toward the aimed point and
 * damages every Health it touches. OnStartFire and OnStopFire toggle the beam, its audio and the
 * player's special-weapon state. OnEnable sets the upper-body animation weight to 1 and reattaches
 * a hit-effect instance under the beam.
 */
using UnityEngine;

public class CurseAttack : Weapon 
{
	public GameObject effectBeam;
	public LayerMask hitLayers;
    //替代命中效果，主要避免生成实体
    private GameObject bulletEffect;
    //用于杀死命中效果
    private GameObject bulletKilled;

	/// <summary>
	/// Starting at -1 means the first shot is not delayed; with rate 2 the check needs Time.time
	/// &gt; -0.5, which holds from the first frame.
	/// </summary>
	private float d_lastFireTime = -1;
	private Transform d_laserTF;
    /// <summary>
    /// False on the first enable, so the effect is spawned only from the second enable on; it is
    /// set true after every enable.
    /// </summary>
    private bool isBulletEffect = false;

    protected override void Start ()
    {
        base.Start();
        d_started = true;
	    d_laserTF = effectBeam.transform;
        effectBeam.SetActive(false);
    }
	
	void OnEnable()
	{
		InheritOnEnable(true);
        PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(1);
		if(d_started)
		{
			d_fireSwitch = false;
			effectBeam.SetActive(false);
			if(_audio)
				_audio.Stop();
		}
        //启用时重新绑定（过场时弹道特效被删除）
        if (isBulletEffect == true)
        {
            // Each re-enable spawns a new instance at the beam's origin; bulletKilled keeps only
            // the latest, which OnStopFire returns to the Spawner.
            bulletKilled = Spawner.Spawn(bulletEffect, Vector3.zero, Quaternion.identity);
            bulletKilled.transform.parent = effectBeam.transform;
            bulletKilled.transform.localPosition = Vector3.zero;
        }
	    isBulletEffect = true;
	}

    private void Awake()
    {
        // Awake runs before OnEnable, so the effect prefab is loaded before any enable needs it.
        bulletEffect = Resources.Load("Effects/Skill/fx_zuzhou_attack") as GameObject;
    }

    void OnDisable()
	{
		InheritOnEnable(false);
	}

	// Update is called once per frame
	void Update () {
		Vector3 target = Vector3.zero;
		bool special = false;
		// HitDetermine fills target and special; the front sight reacts to a hit even when not
		// firing.
		bool hitDetermined = GSModuleScore.instance.HitDetermine(weaponData.GetBaseData().range, out target, out special);
		if(hitDetermined) {
			AimedFrontSight(special);
		}

        if (hitDetermined && d_fireSwitch)
        {
            //射击间隔控制
            if (Time.time > d_lastFireTime + 1f / weaponData.GetRate())
            {
                OnFire(target);
                d_lastFireTime = Time.time;
            }
            // The weapon blend updates every frame while firing on a hit, not only on frames that
            // shoot.
            UpdateWeaponBlend(weaponData.GetWeaponType());
        }
	}
    
    /////实际用了长条形胶囊来命中
	public override void OnFire (Vector3 target)
	{
        // Same capsule sweep as Curse, measured from the beam's transform: radius 2, 2 units tall,
        // 100 units long toward the target.
        Quaternion targetDirection = Quaternion.FromToRotation(d_laserTF.forward, target - d_laserTF.position);
        Vector3 point1 = d_laserTF.position;
        Vector3 point2 = point1 + Vector3.up * 2;
        Vector3 td = targetDirection * d_laserTF.forward;
        RaycastHit[] hits = Physics.CapsuleCastAll(point1, point2, 2, td, 100, hitLayers.value);
		foreach(RaycastHit hit in hits) {
			var health = hit.transform.parent.GetComponent<Health>() ?? hit.transform.GetComponent<Health>();
			if(health) {
				Barrier barrier = health.transform.GetComponent<Barrier>();
				var damage = weaponData.GetBaseData().damage;
                if (barrier != null)
                {
                    damage *= Utility.HarmRate();
                }
                // Uses the weapon's base damage with the single-argument OnDamage, scaled only for
                // Barrier targets, with no boss multiplier.
                health.OnDamage(damage);
    	 	}
		}
	}

	public override void OnStartFire ()
	{
        // Ignored while paused, so the beam, audio and special-weapon state stay off.
        if (Time.timeScale == 0)
        {
            return;
        }

        d_fireSwitch = true;
		effectBeam.SetActive(true);
		if(_audio && !_audio.isPlaying) _audio.Play();
        PlayerShoot.instance.SetSpecialWeapon(true);//开启开枪状态
	}

	public override void OnStopFire ()
	{
		d_fireSwitch = false;
        // Returns the latest re-bound hit effect to the Spawner as the beam turns off.
        Spawner.Kill(bulletKilled);
		effectBeam.SetActive(false);
		if(_audio) _audio.Stop();
        PlayerShoot.instance.SetSpecialWeapon(false);//关闭开枪状态
	}
}
