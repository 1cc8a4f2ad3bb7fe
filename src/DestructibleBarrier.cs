/*
 * Drives a destructible obstacle through the base Barrier state callbacks. CustomInactive reveals
 * it once the player is close enough. CustomIdle either disposes it or runs its enemy action,
 * based on where the player is relative to it. CustomDie and CustomBump count the mission and
 * apply drops, then set Dead, after which CustomDead explodes it with or without a sway animation
 * and destroys the object. The isDead flag in SetGameMission keeps the mission count to one across
 * the die, bump and dead paths. A trample trigger, wired up in Start, shows or hides a speed-up
 * effect on the player.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Barrier/Destructible Barrier")]
public  class DestructibleBarrier: Barrier 
{
	private bool d_hasShowed = false;
	private GameObject fxSlider = null;
	public TriggerBox trampleTrigger;
	public bool isBump=false;
	private float d_forwardSpeed = 0f;
	private bool isPlayAnimation =false;
	public float m_speedSmoothing = 2f;
	private bool isFirstShowHint = true;

    void Awake()
    {
		// Unity runs Awake before Start, so this flag is already set when Start calls InitBarrier.
		calculateBezier = true;
	
    }

    // Use this for initialization
	void Start () 
    {
        InitBarrier();

        // Starts the path distance at the full bezier length and samples the map there to seed
        // p_lastVP; the rotation output is not used here.
        p_runnedLength = bezierLength;
        Quaternion rotation;
        MapLoop.instance.GetMapPosition(bezierScript, p_runnedLength, out p_lastVP, out rotation);
		#region GetTrigger
		if(trampleTrigger!=null)
		{
		 TriggerBox tb= trampleTrigger.GetComponent<TriggerBox>();
			// Routes the trigger box's enter and exit signals to this component, so the speed-up
			// effect follows the player entering and leaving it.
			tb.triggerSignals=OnTrampleTrigger;
			tb.ExitSignals=OnTrampleTriggerExit;
		}
		#endregion
    }

    protected override void CustomInactive(Vector3 toward_barrier)
    {
		// Stays Inactive until the player is within displayDistance while the game is running; the
		// check repeats on each call until it passes.
		if(toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning())
       {
			DisplayHpBar(false);
			DisplayBody(true,true,true);
			UpdateHpBar();
			if(enemyAction!=null)
				enemyAction.Apply(this);
			d_state = BarrierState.Idle;
		}
    }

    protected override void CustomIdle(Vector3 player_forward, Vector3 toward_barrier)
    {
		// A negative z on the normalized player-to-barrier vector puts the barrier behind the
		// player on the world z axis; it is destroyed after 2 seconds, and the return skips every
		// later step.
		if(toward_barrier.normalized.z<0)
		{
			 GameObject.Destroy(this.gameObject,2.0f);
			 return;
		}
		//玩家从对面来
		if(IdleAction==null&&barrierData.isBossObstacle)
		{
			// A boss obstacle with no IdleAction moves along its own -z at barrierData.speed per
			// second, toward the player.
			_transform.Translate(0,0,-barrierData.speed*Time.deltaTime);
		}
		if (PlayerShoot.instance.isDeadOrEnd())
			return;
		//玩家跟障碍物交错时，障碍物销毁
		if (Vector3.Dot(player_forward, toward_barrier)<-5.0f)
        {
			DisplayHpBar(false);
			d_state = BarrierState.Disposed;
		}
		else if (toward_barrier.magnitude < barrierData.attackAnimate)
        {
			// Within attackAnimate range, only a barrier ahead of the player (positive dot) shows
			// its HP bar and runs enemyAction; the bar appears only after the first hit.
			float d = Vector3.Dot(player_forward, toward_barrier);

			if(d>0)
			{
				if(null!=health&&!health.IsFirstHit())
	            {
					DisplayHpBar(true);
					UpdateHpBar();
	            }
				if(isFirstShowHint)
				{
					isFirstShowHint=false;
				}
				if (enemyAction != null)
					enemyAction.Execute(this);
			}
		}
    }

    protected override void CustomDie()
    {
		//任务
		GameRuntimeData.SetDailyMission("Destructible",1);
		// Death order: count the mission, hide the HP bar and body, add the random score once, add
		// the weapon or barrier score bonus, apply drops only when GameScore.isContainsKey(2007)
		// holds, then set Dead.
		SetGameMission();
		DisplayHpBar(false);
		DisplayBody(false,true,true);
		ShowScore();
        SetWeaponSpecialEffect();
        if (GameScore.isContainsKey(2007))
            ApplyDrop();
		GSPanelMain.instance.sf = ScoreFrom.obstacle;
		d_state = BarrierState.Dead;

    }
	
	private void SetModel(string another ,bool other)
	{
		// Finds the child of this object that matches the part name and sets its active state.
		GameObject go = GenericHelper.FindChildByPartName (_transform.gameObject, another,true);
		go.SetActive (other);

	}

    protected override void CustomBump()
    {
		SetGameMission();
        if (GameScore.isContainsKey(2007))
            ApplyDrop();
		d_state = BarrierState.Dead;
    }

    protected override void CustomDead()//死亡
    {
		SetGameMission();
        // Without a legacy Animation component, the barrier explodes and is destroyed at once.
        if (_animation == null)
        {
            Explode();
            Destroy(this.gameObject);
            return;
        }
        else if (!this.isPlayAnimation)
        { 
            // isPlayAnimation makes this branch run only once, even if CustomDead is called again
            // while Dead.
            isPlayAnimation = true;
            // The sway coroutine runs only when the player is not charging, the skill is off
            // cooldown and the charge has fully ended. Otherwise the barrier explodes at once,
            // hides its model and is destroyed after 3 seconds.
            if (_animation != null && !PlayerShoot.instance.isChargeStatus && !PlayerSkill.Share.isSkillColdTime && PlayerSkill.Share.isChargeStatusReallyOver)
                StartCoroutine("StartAnimation");
            else
            {
                Explode();
                m_model.SetActive(false);
                Destroy(this.gameObject, 3.0f);
            }
        }
    }
    IEnumerator StartAnimation()
    {
		// A barrier killed by a weapon skips the sway: it waits one frame, then explodes.
		BarrierKilledType type= _health.GetKilledType;

		if(type!=BarrierKilledType.ByWeapon)
		{
		    _animation.Play("Sway");
		    yield return new WaitForSeconds(_animation["Sway"].length);
		    Explode();
		}
		else
		{
			yield return null;
			Explode();
		}
        // A bumped barrier that is still Dead hides its model and keeps the object for 3 seconds;
        // any other case destroys it at once.
        if (isBump && d_state == BarrierState.Dead)
        {
            m_model.SetActive(false);
            Destroy(this.gameObject, 3.0f);
        }
        else
            Destroy(this.gameObject);
    }
    protected override void CustomDisposed(Vector3 toward_barrier)
    {
        // A disposed barrier lingers for 10 seconds before it is destroyed.
        Destroy(this.gameObject, 10.0f);
    }

    private void Explode()
    {
        // Spawns the explosion effect and adds a SpawnerExplode if the prefab lacks one. It then
        // damages the Health on the parent of every collider on the Rayhit layer within a radius
        // of barrierData.weaponInfo; colliders whose names contain HeadBox are skipped.
        GameObject kExplosion = Spawner.Spawn("fx_explosion_001", transform.position, transform.rotation);
        SpawnerExplode exploder = kExplosion.GetComponent<SpawnerExplode>();
        if (exploder == null)
            exploder = kExplosion.AddComponent<SpawnerExplode>();
        exploder.Explode(barrierData.weaponDamage, barrierData.weaponInfo);
		Collider[] colliders = Physics.OverlapSphere(transform.position, barrierData.weaponInfo,LayerMask.GetMask("Rayhit"));
		foreach (Collider collider in colliders)
        {
            if (collider.gameObject.name != null && !collider.gameObject.name.Contains("HeadBox"))
            {
                Health victim = collider.transform.parent.GetComponent<Health>();
                if (victim)
                {
                    victim.OnDamage(barrierData, true);
                }
            }

        }
    }
	
	void CreateNewAudio(Vector3 position)
	{
		// A temporary object plays the explosion clip at the user's volume and is destroyed when
		// the clip ends.
		GameObject boomAudio=new GameObject("boomAudio");
		AudioSource source = boomAudio.AddComponent<AudioSource>();
		AudioClip clip = Resources.Load("Audios/BomMan_explode") as AudioClip;
		source.clip =clip;
        source.volume = GameDataMng.UserSetting.AudioVolume;
		source.Play();
		Destroy(boomAudio,clip.length);
	}

	void ShowScore()
	{
        // d_hasShowed limits the random score reward to one per barrier.
        if (d_hasShowed)
            return;
        d_hasShowed = true;
        DropData drop = new DropData();
        // With integer arguments, Random.Range excludes its maximum, so buff is 1 or 2, the
        // picture is "add_1" or "add_2", and the same amount is added to the score.
        drop.buff = Random.Range(1,3);
        drop.picture = "add_" + drop.buff;
		//更改为行为障碍物 的加分模式
		GameScore.Score += (int)drop.buff;
        GSModuleScore.instance.OnSetRewardNumber(drop);
	}

	//行为障碍物的加成  是通过BarrierData.scoreAddition配置
	//新增加 道具 buff -- 一真金锤子
	protected override void SetWeaponSpecialEffect(){
		
		WeaponInfo info = UserInfoUtil.GetCurrentWeapon();
		// A weapon with special effect type 1 adds its effect strength, truncated to int, instead
		// of scoreAddition; a strength of 3.7 adds 3.
		int n = info.GetSpecialEffectType ();
		if (n == 1) {
			float buff = info.GetSpecialEffectStrength();
			GameScore.Score +=(int)buff;
		} else
			GameScore.Score += barrierData.scoreAddition;
	}
	#region 进入传送带时加速
	void OnTrampleTrigger(string tagName, GameObject other)
	{
		// Reacts only to the Player entering a TrampleBox. It reuses an existing fx_speedup(Clone)
		// under the player and otherwise spawns one under the player's Effect child, so repeated
		// entries never stack effects.
		if (tagName.Equals("TrampleBox") && other.CompareTag("Player") ) 
		{
			//如果烈火战骑马进入传送带 则生成特效
			if (GenericHelper.FindChildByName (other, "fx_speedup(Clone)", true) == null) {
				GameObject tranform = GenericHelper.FindChildByName(other, "Effect", true);
				string strSpeedFx="fx_speedup";
				fxSlider= Spawner.Spawn (strSpeedFx,Vector3.zero,Quaternion.identity);
				// Because SetParent keeps local values, the effect, spawned at the zero vector,
				// sits at the Effect child's origin.
				fxSlider.transform.SetParent(tranform.transform,false);

			} else {
				fxSlider= GenericHelper.FindChildByName(other,"fx_speedup(Clone)",true);
				if(!fxSlider.activeSelf)
					fxSlider.SetActive(true);
			}
		}

	}
	#endregion
	#region 离开传送带时减速
	void OnTrampleTriggerExit(string tagName, GameObject other)
	{
		// Exit hides the last effect found or spawned, whatever the tag.
		if (fxSlider != null)
			fxSlider.SetActive (false); }
	#endregion
	void OnDisable()
	{
		kExplosionPrefab=null;
	}
	protected override void OnAttackTrigger(string tagName,GameObject other)
	{
		// A barrier whose name contains GASPUMP always triggers the water hit. Otherwise one holy
		// shield charge turns the hit into a bump, and only without a shield does the base attack
		// run.
		if( name.Contains("GASPUMP")) {
			GSPanelMain.instance.OnWaterHit ();
		}
		else if(GameRuntimeData.holyShieldTimes > 0)
		{
			GameRuntimeData.holyShieldTimes--;
			PlayerSkill.Share.SapHolyShied();
			OnBump();
		}
		else
		{
			base.OnAttackTrigger(tagName, other);
		}
	}
	void SetGameMission()
	{
		// isDead makes the mission count happen once; only Finite stage mode counts toward the
		// stage mission.
		if(!isDead){
		isDead = true;	
		if (GameDataMng.UserInfo.StageMode == StageModeType.Finite)
			GSStageMission.Share.MissionCount (barrierData.condition, 1);
		}
	}
}
