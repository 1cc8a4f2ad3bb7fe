/*
 * Runs one enemy or obstacle on the track as a small state machine. Each frame, Update measures
 * the vector from the player to this object and hands it to the virtual hook for the current
 * BarrierState. InitBarrier wires Health callbacks, so death and bump arrive through OnDie and
 * OnBump, which move the state to Dead or Bump. The hp bar and drop icon are NGUI widgets created
 * under a shared panel, placed over the enemy in screen space and destroyed in OnDestroy.
 * Subclasses override the Custom hooks and call InitBarrier from their own Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(Health))]
public class Barrier : MonoBehaviour
{
	#region for editor
	[HideInInspector][SerializeField] public BarrierAnimation barrierAnimation;
	[HideInInspector][SerializeField] public BarrierAnimator barrierAnimator;
	public GameObject m_hpPrefab;
	public Transform m_hpPosition;
	#endregion
	
	[SerializeField][HideInInspector] public Health health;
	/// <summary>
	/// InitBarrier gives each box that has a TriggerBox the OnAttackTrigger callback. DisplayBody
	/// switches these boxes on and off together with m_bodyBoxes.
	/// </summary>
	public GameObject[] m_attackBoxes;
	public GameObject[] m_bodyBoxes;
	public bool calculateBezier;

	/// <summary>
	/// Supplies hp, distances, weapon values and drop tables. It is read during InitBarrier, so it
	/// must be filled before Start runs.
	/// </summary>
	[HideInInspector]public BarrierData	 barrierData;
	[HideInInspector]public DropData dropData;
	
	[HideInInspector]public float bezierLength;
	[HideInInspector]public MapScript bezierScript;
	protected Transform _transform;
	private const float d_bumpSpeed = -10;
	private const float d_bumpVerticalSpeed = 2;
	private const float d_bumpGravity = 10;
	
	public GameObject m_model;
    public string bulletName;
	public GameObject m_bulletEffect;
	public Transform m_bulletMuzzle;
	public Transform explosionPosition;
    protected string kExplosionPrefab;
	[HideInInspector] public WeaponType weaponType;
	
	protected Animation _animation;
	protected Animator _animator;
	/// <summary>
	/// Selects which hook Update calls each frame.
	/// </summary>
	protected BarrierState d_state;
	protected BarrierState state { get { return d_state; } set { d_state = value; } }
	protected float p_runnedLength;
	protected Vector3 p_lastVP;
	protected Health _health;
	protected string deathEffect;
	/// <summary>
	/// Update has a case for every state except Ice.
	/// </summary>
	protected enum BarrierState
	{
		Inactived = 0,
		Idle = 5,
		Run = 10,
		Disposed = 20,
		Bump = 50,
		Dead = 100,
        Ice = 200,
	}

	Transform d_hpTransform;
    Transform dropDisplayTransform;
	UISlider d_hpSlider;
	protected float d_height = 1;
	protected bool isFadeIn = true;
	Vector3 d_bumpVelocity;

    public GameObject IdleAction;
    /// <summary>
    /// Comes from an instance of the IdleAction prefab. Apply runs when the enemy activates,
    /// Execute runs every Idle frame and Dispose runs in OnDestroy.
    /// </summary>
    protected IEnemyAction enemyAction;
    protected GameObject IdleGameObject;
    protected GameObject iceFx;
    protected Material materialEffect;
    protected bool isFlashEffect = false;
    protected bool isBoss = false;
    protected GameObject ashEffect;
    /// <summary>
    /// Makes SetGameMission count this enemy at most once.
    /// </summary>
    protected bool isDead = false;
    protected bool isIceDead = false;
    /// <summary>
    /// CustomDead runs every frame in the Dead state, so this flag makes the death animation and
    /// timed destroy get chosen only on the first frame.
    /// </summary>
    protected bool isAnimator = false;
    void Start()
	{
		InitBarrier();
	}
	
	/// <summary>
	/// Order matters here. Attack boxes and model components are hooked first, then the hp bar and
	/// a drop are created, then Health is wired. Finally everything is hidden and the state is set
	/// to Inactived, so nothing collides until CustomInactive activates the enemy. m_hpPosition is
	/// required whenever m_hpPrefab is set.
	/// </summary>
	protected virtual void InitBarrier()
	{
		_transform = transform;
		
		foreach( GameObject go in m_attackBoxes)
		{
			TriggerBox tb = go.GetComponent<TriggerBox>();
			if (tb) {
				tb.triggerSignals = OnAttackTrigger;
			}
		}

		if(m_model)
		{
			barrierAnimator = m_model.GetComponent<BarrierAnimator>();
			_animator = m_model.GetComponent<Animator>();
			barrierAnimation = m_model.GetComponent<BarrierAnimation>();
			_animation = m_model.GetComponent<Animation>();
		}
		
		if (m_hpPrefab) {
			// The bar is a child of the shared hp panel, not of the enemy, so OnDestroy has to
			// remove it. It is named after the enemy.
			GameObject go = NGUITools.AddChild(GSPanelMain.instance.enemyHpBars, m_hpPrefab);
			go.name = _transform.name;
			d_hpSlider = go.GetComponent<UISlider>();
			d_hpSlider.value = 1;
			d_hpTransform = go.transform;
			d_height = m_hpPosition.position.y - _transform.position.y;
		}

		if (barrierData.hasDrop) {
			// The drop is rolled once here, and ApplyDrop later spawns whatever was chosen.
			string dropName = GetOneDrop(barrierData);
			if(!string.IsNullOrEmpty(dropName))
			{
				dropData = Database.instance.dropDB.getDropData(dropName);
                // An icon is shown only when the data asks for one, its icon name is not the text
                // Null, and the model has a head bone to find.
                if (barrierData.isHasDropIcon&&dropData.uiIcon!="Null")
				{
                    Transform headTransform = GenericHelper.FindChildByName(m_model.transform, "biped HeadNub", true);
                    if(headTransform)
        			{
                        string dropPrefabPath = string.Format("{0}{1}", "UI/Prefab/", "EnemyDropDisplay");
                        GameObject dropPrefab = Resources.Load<GameObject>(dropPrefabPath);
                        if (dropPrefab)
                        {
                            GameObject dropDisplay = NGUITools.AddChild(GSPanelMain.instance.enemyHpBars, dropPrefab);
                            dropDisplay.name = _transform.name + "Drop";
                            dropDisplayTransform = dropDisplay.transform;
                            UISprite us = dropDisplay.GetComponent<UISprite>();
                            us.spriteName = dropData.uiIcon;
                        }
                    }
				}
			}
		}

		_health = GetComponent<Health>();
		if (_health != null) {
			// Damage plays the hit animation, death goes through CustomDie and a bump through
			// CustomBump.
			_health.damageSignals = OnDamage;
			_health.dieSignals = OnDie;
			_health.bumpSignals = OnBump;
			_health.headSignals = OnHead;
			_health.HealthValue = barrierData.hp;
			_health.invincible = barrierData.isInvincible;
		}
		
		// The enemy starts with hp bar, colliders, model and drop icon all hidden.
		DisplayHpBar (false);
		DisplayBody(false, false);
		DisplayDropIcon(false);

		GetIdleAction();
		
		d_state = BarrierState.Inactived;

		//根据敌人打出对应死亡特效
		if (gameObject.name.Contains("Clow_") && !isIceDead)
		{
			deathEffect = "fx_clow_die";
		}

        kExplosionPrefab = "fx_explosion_001";
	}
	
	/// <summary>
	/// Weighted random pick. With weights [3,5,2] the total is 10. For r = 4, the first weight 3 is
	/// not above 4, so r becomes 1, and the second weight 5 is above 1, which returns the second
	/// name. Zero weights are never picked. An empty list, or one whose weights are all zero,
	/// returns null. The weights are expected to line up by index with dropNames.
	/// </summary>
	public string GetOneDrop(BarrierData dat)
	{
		int totalWeight = 0;
		int[] weights = dat.dropWeights.ToArray();
		//如果技能有效
		if (GSPanelMain.instance.hasDropTreasureIncreased)
		{
			int dropItemCount = dat.dropNames.Count;
			float dropItmeRate = Database.instance.skillDB.getSkillData(SkillDB.SkillEnum.Skill_TreasureDrop).buff;
			for (int i = 0; i < dropItemCount; i ++)
			{
				if (dat.dropNames[i].Contains("DP_FreeTreasure"))
				{
					// Multiply a local copy by (1+rate), clamping 0 up to 1 first. With weight
					// 10 and rate 0.5: 10*1.5 -> 15.
					weights[i] = (int)(Mathf.Max(1, weights[i]) * (1 + dropItmeRate));
					// Only the first matching entry is boosted.
					break;
				}
			}
		}
		foreach(int w in weights)
		{
			totalWeight += w;
		}
		
		// r falls in 0 to totalWeight - 1.
		int r = Random.Range(0, totalWeight);
		for (int i=0; i < weights.Length; i++)
		{
			if ( weights[i] > r )
			{
				return dat.dropNames[i];
			}
			
			r -= weights[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// Reads the track normal at the distance run so far along bezierScript.
	/// </summary>
	public Vector3 GetNormal()
	{
		return MapLoop.instance.GetNormal(bezierScript, p_runnedLength);
	}
	
	/// <summary>
	/// Does nothing when no hp bar was created.
	/// </summary>
	public void DisplayHpBar(bool flag)
	{
		if (d_hpTransform) {
			d_hpSlider.gameObject.SetActive(flag);
            d_hpSlider.foregroundWidget.enabled = flag;
            d_hpSlider.backgroundWidget.enabled = flag;
        }
	}
	
    public void DisplayDropIcon(bool isShow)
    {
        if (dropDisplayTransform)
        {
            dropDisplayTransform.gameObject.SetActive(isShow);
        }
    }
	/// <summary>
	/// The slider shows the health fraction left, never below 0. The bar is then placed by
	/// projecting the hp anchor to the screen with the main camera, dropping depth, and mapping
	/// that point into the UI camera's world.
	/// </summary>
	public void UpdateHpBar() {
		if (d_hpTransform) {
			d_hpSlider.value = Mathf.Max(0, _health.HealthValue / barrierData.hp);

			Vector3 pos2D = Camera.main.WorldToScreenPoint(m_hpPosition.position);
			pos2D.z = 0;
            // When no UI camera is current, one named Camera is looked up under the state manager
            // and stored for later calls.
            if (UICamera.currentCamera == null)
            {
                UICamera.currentCamera = GenericHelper.FindChildWidgetByName<Camera>(GSStateManager.Share.gameObject, "Camera", true);
            }
            if (UICamera.currentCamera)
            {
                d_hpTransform.position = UICamera.currentCamera.ScreenToWorldPoint(pos2D);
            }
		}
	}

    public void UpdateDropDisplay()
    {
        if (dropDisplayTransform)
        {
            // Sits 0.25 units above the hp anchor. It uses UICamera.currentCamera as it stands,
            // without the lookup done in UpdateHpBar.
            Vector3 pos2D = Camera.main.WorldToScreenPoint(m_hpPosition.position + new Vector3(0f, 0.25f, 0f));
            pos2D.z = 0;
            dropDisplayTransform.position = UICamera.currentCamera.ScreenToWorldPoint(pos2D);
        }
    }
    
	/// <summary>
	/// collider_flag drives attack and body boxes together. The model is toggled only when
	/// isControlModel is true, and it must be set in that case.
	/// </summary>
	public void DisplayBody(bool collider_flag, bool model_flag, bool isControlModel = true)
	{
		foreach( GameObject go in m_attackBoxes)
		{
			if (go) {
				go.SetActive(collider_flag);
			}
		}
		
		foreach( GameObject go in m_bodyBoxes)
		{
			if (go) {
				go.SetActive(collider_flag);
			}
		}
        if (isControlModel)
        {
            m_model.SetActive(model_flag);
            
        }
	}

    /// <summary>
    /// Started by name from CustomInactive with the upper-layer clip length, so the frighten pose
    /// plays once over the base layer and is then faded to zero weight.
    /// </summary>
    IEnumerator SetUpperLayer(float t)
    {
        yield return new WaitForSeconds(t);
        barrierAnimator.SetUpperWeight(0.0f);
    }
	
	/// <summary>
	/// Within displayDistance while shooting runs, the model shows but colliders stay off. With an
	/// animator, the switch to Idle waits until no intro is playing. Colliders come on only when an
	/// enemy action exists. Names containing _Escape also play a frighten animation on the upper
	/// layer.
	/// </summary>
	protected virtual void CustomInactive(Vector3 toward_barrier)
	{
		if (toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning()) {
			DisplayBody(false, true, true);
			DisplayHpBar(false);
			
			if (barrierAnimator) {
				if(!barrierAnimator.IsInto()){
                    if (gameObject.name.Contains("_Escape"))
                    {
                        barrierAnimator.SetUpperWeight(1.0f);
                        if (gameObject.name.Contains("CookClow_Escape"))
                        {
                          barrierAnimator.SetFrighten();  
                        }else{
                          barrierAnimator.SetAnotherFrighten();    
                        }
                        
                        float time = barrierAnimator.GetUpperAnimatorLength();
                        StartCoroutine("SetUpperLayer", time);
                    }
                    
					d_state = BarrierState.Idle;
					
                    if (enemyAction)
                    {
						
                        enemyAction.Apply(this);
                        DisplayBody(true, true, true);
                    }
				}
			}else {
				d_state = BarrierState.Idle;
                if (enemyAction)
                {
					
                    enemyAction.Apply(this);
                    DisplayBody(true, true, true);
                }
			}
		}
        // Runs on every inactive frame. The animator freezes while the player is dead or the run
        // has ended, except for bosses.
        if (_animator)
        {
            if (PlayerShoot.instance.isDeadOrEnd()&&!isBoss)
            {
                _animator.speed = 0.0f;
            }
            else
            {
                _animator.speed = 1.0f;
            }
        }
	}
	
	protected virtual void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
	{
        // A negative normalized z means the enemy is behind the player along world z, so it is
        // removed after 0.2 s. The hp bar update below still runs in that frame.
        if (toward_barrier.normalized.z < 0)
        {
            Destroy(gameObject, 0.2f);
        }
        else
        {
            if (PlayerShoot.instance.isDeadOrEnd())
            {
                // Models without an Animator skip the speed changes.
                if (_animator && _animator.speed != 0.0f && !isBoss)
                {
                    _animator.speed = 0.0f;
                }
                // Returning early also skips the hp bar update below.
                return;
            }
            if (enemyAction)
            {
                if (_animator && _animator.speed != 1.0f)
                {
                    _animator.speed = 1.0f;
                }
                enemyAction.Execute(this);
                
                // Passive-trigger actions call SetAttack on every frame the player stays within
                // attackAnimate.
                if (enemyAction.IsPassiveTriggerAttack() && toward_barrier.magnitude < barrierData.attackAnimate)
                {
                    if (barrierAnimator)
                    {
                        barrierAnimator.SetAttack();
                    }
                }
            }
            
        }

		// The bar stays hidden until the first hit has landed.
		if (!_health.IsFirstHit())
		{
			DisplayHpBar(true);
		}
		
		UpdateHpBar();
	}

	
	protected virtual void CustomRun(Vector3 player_forward, Vector3 toward_barrier)
	{
		
	}
	
	protected virtual void CustomDisposed(Vector3 toward_barrier)
	{
		
	}
	
	/// <summary>
	/// With an animator, the killed type picks the death animation. Skill and other kills use the
	/// plain death, and charge kills use the charge death when one exists. Weapon kills go through
	/// SetWeaponKillAnimator. Every path schedules Destroy after deadTime.
	/// </summary>
	protected virtual void CustomDead()
	{
		DisplayBody(false, true);
		DisplayHpBar(false);
		
		if (barrierAnimator) {
            if (!isAnimator)
            {
                isAnimator = true;
                BarrierKilledType bkt = _health.GetKilledType;
                if (bkt == BarrierKilledType.BySkill)
                {
                    barrierAnimator.SetDead();
                    Destroy(gameObject, barrierData.deadTime);
                }
                else if (bkt == BarrierKilledType.ByCharge)
                {
                    bool HasCharge = barrierAnimator.HasChargeAnimation();
                    if (HasCharge)
                    {
                        barrierAnimator.SetDeadByCharge();
                    }
                    else
                    {
                        barrierAnimator.SetDead();
                    }
                    Destroy(gameObject, barrierData.deadTime);
                }
                else if (bkt == BarrierKilledType.ByWeapon)
                {
                    // The current weapon's id is read as a WeaponType to choose the
                    // weapon-specific death.
                    weaponType = (WeaponType)Arsenal.instance.GetCurrentWeaponData().id;
                    Destroy(gameObject, barrierData.deadTime);
                    SetWeaponKillAnimator();
                }
                else
                {
                    barrierAnimator.SetDead();
                    Destroy(gameObject, barrierData.deadTime);
                }

                if (gameObject.name.Contains("_Escape"))
                {
                    barrierAnimator.SetUpperWeight(0.0f);
                }
            }
		}else{
			Destroy(gameObject, barrierData.deadTime);
		}
	}
    
	/// <summary>
	/// Pumpgun and bubble hits attach an effect to the head or pelvis bone, trying both rig naming
	/// styles. Egg hits replace the enemy with a chicken at once. Snow hits leave an ice effect and
	/// destroy the enemy at once.
	/// </summary>
	private void SetWeaponKillAnimator()
	{
		switch(weaponType)
		{
		case WeaponType.WeaponPumpgun:
			string userTypeEffName1 = "fx_hit_pumpgun 1";
			GameObject hitEffect1 = Spawner.Spawn(userTypeEffName1, Vector3.zero, Quaternion.identity);
			GameObject dieParent1 = GenericHelper.FindChildByName(this.gameObject, "Bip01 Head", true);
			if(dieParent1 == null)
			{
				dieParent1 = GenericHelper.FindChildByName(this.gameObject, "Bip001 Head", true);
			}
			hitEffect1.transform.parent = dieParent1.transform;
			hitEffect1.transform.localRotation = Quaternion.identity;
			hitEffect1.transform.localScale = new Vector3(1,1,1);
			hitEffect1.transform.localPosition = Vector3.zero;
			if(gameObject.name.Contains("Smith"))
			{
				hitEffect1.transform.localPosition -= new Vector3(0,0.1f,0);
			}
			barrierAnimator.SetDead();
			// The effect is removed 0.1 s before the body; with deadTime 2 it goes at 1.9 s.
			StartCoroutine(Spawner.Kill(hitEffect1, barrierData.deadTime - 0.1f));
			break;
		case WeaponType.WeaponBubble:
			string userTypeEffName2 = "fx_hit_paopao";
			GameObject hitEffect2 = Spawner.Spawn(userTypeEffName2, Vector3.zero, Quaternion.identity);
			GameObject dieParent2 = GenericHelper.FindChildByName(this.gameObject, "Bip001 Pelvis", true);
			if(dieParent2 == null)
			{
				dieParent2 = GenericHelper.FindChildByName(this.gameObject, "Bip01 Pelvis", true);
			}
			hitEffect2.transform.parent = dieParent2.transform;
			hitEffect2.transform.localPosition = Vector3.zero;
			StartCoroutine(Spawner.Kill(hitEffect2, barrierData.deadTime - 0.1f));
			barrierAnimator.SetDead();
			break;
		case WeaponType.WeaponEgg:
			GameObject littleChicken = Instantiate(Resources.Load("Prefabs/SmallChicken/SmallChicken")) as GameObject;
			// Detached at world position so the chicken outlives the destroyed enemy.
			littleChicken.transform.SetParent(null, true);
			littleChicken.transform.position = _transform.position;
			Destroy(gameObject);
			break;
		case WeaponType.WeaponSnow:
			// Set so the delayed Destroy at the end is skipped, because the enemy is destroyed
			// right away.
			isIceDead = true;

			string userTypeEffName4 = "fx_hit_ice2";
			iceFx = Spawner.Spawn(userTypeEffName4, Vector3.zero, Quaternion.identity);
			iceFx.transform.position = gameObject.transform.position;
			Destroy (gameObject);
			break;
		default:
			barrierAnimator.SetDead();
			break;
		}
        if (!isIceDead)
        {
    		Destroy(gameObject, barrierData.deadTime);
        }
	}

    void Update()
    {
        // Points from the player to this enemy. Its length drives the distance checks in the
        // hooks.
        Vector3 toward_barrier = _transform.position - ShootManager.instance.playerTransform.position;

        switch (d_state)
        {
            case BarrierState.Inactived:
                CustomInactive(toward_barrier);
                break;

            case BarrierState.Idle:
                CustomIdle(ShootManager.instance.playerTransform.forward, toward_barrier);
                break;

            case BarrierState.Run:
                CustomRun(ShootManager.instance.playerTransform.forward, toward_barrier);
                break;

            case BarrierState.Disposed:
                CustomDisposed(toward_barrier);
                break;

            case BarrierState.Bump:
                // Waits until the animator no longer reports dying, then removes the enemy.
                // Enemies without an animator were already destroyed in CustomBump.
                if (barrierAnimator != null && barrierAnimator.IsDying() == false)
                {
                    Destroy(gameObject, 0.2f);
                }
                break;

            case BarrierState.Dead:
                CustomDead();
                break;

        }
    }
	
	/// <summary>
	/// The hp bar and drop icon live under the shared panel rather than under this object, so they
	/// are destroyed here explicitly.
	/// </summary>
	void OnDestroy()
	{
		if (d_hpTransform) {
			Destroy(d_hpTransform.gameObject);
		}

        if (dropDisplayTransform)
        {
            Destroy(dropDisplayTransform.gameObject);
        }

        if (enemyAction)
        {
            enemyAction.Dispose();
        }
        
        if (IdleGameObject)
        {
            Destroy(IdleGameObject);
        }
	}
	
	/// <summary>
	/// Only an AttackBox touching the Player counts. Normally the player takes weaponDamage through
	/// SendMessage. During a charge, the enemy takes the charge damage instead, tagged ByCharge so
	/// CustomDead picks the charge death.
	/// </summary>
	protected virtual void OnAttackTrigger(string tagName, GameObject other)
	{
		if(tagName.Equals("AttackBox") && other.tag.Equals("Player"))
		{
            if (!PlayerShoot.instance.isChargeStatus)
            {
                other.SendMessage("OnDamage", barrierData.weaponDamage, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                _health.GetKilledType = BarrierKilledType.ByCharge;

                _health.OnDamage(PlayerSkill.Share.chargeDamage, false);
            }
			// Bosses, and enemies the charge has just killed, are not bumped away on contact.
			if(!isBoss && d_state != BarrierState.Dead)
			{
				OnBump();
			}
		}
	}

	/// <summary>
	/// Kill bookkeeping runs in this order: kill count, daily missions, score popup, score, death
	/// effect, stage mission, drop. Setting Dead comes last, so CustomDead takes over on the next
	/// Update.
	/// </summary>
	protected virtual void CustomDie()
	{
		DisplayDropIcon(false);
		DisplayBody(false, true);
		
		GameScore.Kills ++;
		
		//本次游戏 杀死敌人个数
        SetDaylyMission();

		GameObject scoreObj = GenericHelper.FindChildByName(GSPanelMain.instance.gameObject, "ScoreNumber", true);
		if (scoreObj)
		{
			// Clones the ScoreNumber widget as a sibling and starts it at the enemy's position.
			GameObject scoreGo = NGUITools.AddChild(scoreObj.transform.parent.gameObject,scoreObj);
			scoreGo.SetActive(true);
			scoreGo.GetComponent<ScoreGetFromMonster>().SetStartPos(transform.position);
			GSPanelMain.instance.sf = ScoreFrom.enemy;
			scoreGo.GetComponent<UISprite>().spriteName = GSPanelMain.instance.GetScroreSpriteName();
		}
		SetWeaponSpecialEffect();
		ClowDeathEffect();

        SetGameMission();

        ApplyDrop();
        if (GenericHelper.FindChildByPartName(this.gameObject, "P_M_Enemy_AO", true))
        {
            Destroy(GenericHelper.FindChildByPartName(this.gameObject, "P_M_Enemy_AO", true));
        }
		d_state = BarrierState.Dead;
	}
	 
    /// <summary>
    /// Matches by name substring. The first chain counts at most one of its missions, and the Clow
    /// check is separate. A name like CookClow_A counts only EnemyBig, while Clow_A counts
    /// EnemySmall.
    /// </summary>
    void SetDaylyMission()
    {  
        if (gameObject.name.Contains("Doraemon"))
        {
            GameRuntimeData.SetDailyMission("BlackFit", 1);
        }
        else if (gameObject.name.Contains("Smith"))
        {
            GameRuntimeData.SetDailyMission("BlackThin", 1);
        }
        else if (gameObject.name.Contains("Flying"))
        {
            GameRuntimeData.SetDailyMission("EnemyFly", 1);
        }
        else if (gameObject.name.Contains("CookClow"))
        {
            GameRuntimeData.SetDailyMission("EnemyBig", 1);
        }

        if (gameObject.name.Contains("Clow") && !gameObject.name.Contains("Cook"))
        {
            GameRuntimeData.SetDailyMission("EnemySmall", 1);
        }
      
    }

	void PickScoreByHit()
	{
		
	}

	/// <summary>
	/// Unlike CustomDie, a bump adds no score and no missions, but it still counts a kill and
	/// spawns the drop. Without an animator the enemy is destroyed at once.
	/// </summary>
	protected virtual void CustomBump()
	{
		DisplayHpBar(false);
		DisplayDropIcon(false);
		DisplayBody(false, true);
		
		GameScore.Kills ++;
		ApplyDrop();
		
		if (barrierAnimator != null) {
			barrierAnimator.SetDead();
		} else {
			Destroy(gameObject);
		}
		d_state = BarrierState.Bump;
	}
	
	public void OnDamage()
	{
        // The hit animation plays only when the animator has a be-hit clip.
        if (barrierAnimator != null && barrierAnimator.m_animBeHit != null)
        {
            barrierAnimator.SetHit();
        }
		if(isBoss)
		{
			BossBeDamaged();
		}
	}
	protected virtual void BossBeDamaged()
	{
		
	}
    public void OnDie()
    {
        CustomDie();
    }

    public void OnBump()
    {
       CustomBump();
    }

    public void OnHead()
    {
	
    }
    
    /// <summary>
    /// Loads the drop prefab by path, spawns it at the enemy under the same parent, and hands it
    /// the rolled dropData.
    /// </summary>
    protected virtual void ApplyDrop()
    {
		if (dropData != null)
		{
			GameObject dropRes = Resources.Load<GameObject>(dropData.prefab);
			GameObject drop = Instantiate(dropRes, _transform.position, Quaternion.identity) as GameObject;
			
			if (drop != null)
			{
				drop.transform.SetParent(_transform.parent);
				Drop d = drop.GetComponent<Drop>();
				d.dropData = dropData;
			}
		}
    }

    /// <summary>
    /// Returns true only when the spawned prefab carries an IEnemyAction. The instance is parented
    /// to this enemy either way.
    /// </summary>
    public bool GetIdleAction()
    {
        if (this.IdleAction)
        {
            IdleGameObject = Instantiate(this.IdleAction) as GameObject;
            enemyAction = IdleGameObject.GetComponent<IEnemyAction>();
            IdleGameObject.transform.SetParent(this._transform);
            return enemyAction != null;
        }
        return false;
    }
    /// <summary>
    /// A Score special effect replaces scoreAddition rather than adding to it. A strength of 25.7
    /// adds 25.
    /// </summary>
    protected virtual void SetWeaponSpecialEffect()
    {

        WeaponInfo info = UserInfoUtil.GetCurrentWeapon();
        int type = info.GetSpecialEffectType();
        if (type == (int)WeaponSpecialEffect.Score)
        {
            float percent = info.GetSpecialEffectStrength();
            GameScore.Score += (int)percent;
        }
        else
        {
            GameScore.Score += barrierData.scoreAddition;
        }

    }
	
	/// <summary>
	/// deathEffect is set in InitBarrier only for names containing Clow_. The spawned effect is
	/// removed after 1.5 s.
	/// </summary>
	protected void ClowDeathEffect()
	{
		//根据敌人打出对应死亡特效
		if (gameObject.name.Contains("Clow_"))
		{
			if(deathEffect != null)
			{
				GameObject dieEffect = Spawner.Spawn(deathEffect, _transform.position, _transform.rotation);
				dieEffect.SetActive(true);
				StartCoroutine(Spawner.Kill(dieEffect, 1.5f));
			}
		}
	}

    /// <summary>
    /// Counts this enemy's condition toward stage missions, once per enemy and only in Finite stage
    /// mode.
    /// </summary>
    protected void SetGameMission()
    {
        if (!isDead)
        {
            isDead = true;
            if (GameDataMng.UserInfo.StageMode == StageModeType.Finite)
            {
                GSStageMission.Share.MissionCount(barrierData.condition, 1);
            }
        }
    }

	public bool IsBoss()
	{
		return isBoss;
	}

    public enum ArmEnum
    {
        None,
        Base_Human,
        Force_Human,
        Base_Tank,
        Force_Tank,
        Pillbox,
    }
}
