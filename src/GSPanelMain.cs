/*
 * Drives the in-run HUD. Start builds the heart row, resets per-run runtime counters and applies
 * item and skate bonuses; after that, each frame updates the mileage bar, the power-up timers and
 * the screen-space destroy hints. Gameplay code reaches the panel through the static instance set
 * in Awake and calls its On... methods to play hit, water, egg and coin effects, to swap health
 * bars, or to route death and mission end to GSStateManager states. The power-up buttons share one
 * pattern: OnShowX stores a start time and a duration, and Update fills the button's Block sprite
 * until that time has passed, then hides it. DestroyHintList maps each world object to its UI
 * clone so that Update can keep the clone over it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GSPanelMain : SceneState
{
	/// <summary>
	/// Child names searched for in Start to find the power-up buttons, so they must match the names
	/// in the prefab hierarchy.
	/// </summary>
	private const string ButtonFastforwardName	= "ButtonFastforward";
	private const string ButtonGuardName		= "ButtonGuard";
	private const string ButtonMagnetName		= "ButtonMagnet";
	private const string ButtonCustomShield		= "ButtonCustomShield";
	
	public UIGrid grid;
	public TweenAlpha m_tweenHurtHint;
	public GameObject[] m_tweenWaterHint;
	public GameObject enemyHpBars;
	public UISlider m_mileage;
	public UILabel m_mileageLabel;
	public GameObject m_pause;
	public GameObject labelHit;
	public UISlider m_ammoSlider;
	public UILabel m_ammoLabel;
	public GameObject m_Hint;
	public TweenAlpha m_HintBarrierTween;
	public UISprite m_ShootHead;
	public TweenAlpha m_ShootHeadTween;
	public GameObject m_panelMission;
	public GameObject m_charge;
	public GameObject m_sliderEnery;
	public GameObject m_sliderHp;
	public GameObject m_sliderBoss;
	public GameObject m_sliderVehicleHp;
	
	public GameObject buttonChargeFast;
	
	public GameObject scoreNumber;
	public GameObject playerEffect;

	public GSMaskBlack m_maskBlack;
	
	/// <summary>
	/// Assigned in Awake; if a second panel runs Awake, it overwrites this reference.
	/// </summary>
	public static GSPanelMain instance { get; set; }
	
	/// <summary>
	/// Heart widgets in layout order, filled by createHeartHp; UpdateHealthPoint treats index i as
	/// the (i+1)-th heart.
	/// </summary>
	public List<HealthPoint> HpList = new List<HealthPoint>();
	
	/// <summary>
	/// Maps each target world object to the hint clone that follows it on screen. Update
	/// repositions the clones, and OnShowDestroyHint prunes entries whose key or value Unity
	/// reports as destroyed.
	/// </summary>
	private Dictionary<GameObject,GameObject> DestroyHintList = new Dictionary<GameObject, GameObject>();
	/// <summary>
	/// Scratch buffer for that pruning, because DestroyHintList cannot change while it is being
	/// enumerated; it is cleared before each use.
	/// </summary>
	private Dictionary<GameObject, GameObject> DestroyHintRemoveList = new Dictionary<GameObject, GameObject>();
	
	private GameObject ButtonFastforward;
	private GameObject ButtonGuard;
	private GameObject ButtonMagnet;
	private GameObject buttonCustomeShield;
	private GameObject anchor;
	private GameObject eggIcon;
	private UILabel eggNum;
	private GameObject eggTexture;

	private UILabel fpsLabel;
	private float fpsCounter;
	private float fpsTimer;
	
	/// <summary>
	/// Time.time values at which each power-up was shown; UpdateState pairs them with the matching
	/// *DefaultTime durations below.
	/// </summary>
	private float FastforwardTime;
	private float GuardTime;
	private float MagnetTime;
	
	private float FastforwardDefaultTime;
	private float GuardDefaultTime;
	private float MagnetDefaultTime;
	
	/// <summary>
	/// Set by other code to request the coin pickup effect; LateUpdate plays it once and clears the
	/// flag.
	/// </summary>
	public bool DiamondEffect;
	/// <summary>
	/// Score source that GetScroreSpriteName reads.
	/// </summary>
	public ScoreFrom sf;
	public Vector3 effectPosition;
	public Vector3 scoreNumPos;
	
	private Animation _bossCrazy;
	
	public bool IsStageFail = false;
	
	private void Awake()
	{		
		instance = this;
	}
	
	void Start()
	{
		Application.targetFrameRate = 60;
		GameObject slider =GenericHelper.FindChildByName( this.gameObject,"SliderHP",true);
		anchor= GenericHelper.FindChildByName(this.gameObject, "AnchorCenter", true);
		eggIcon= GenericHelper.FindChildByName(this.gameObject, "EggIcon", true);	
		eggIcon.SetActive(false);
		eggNum= GenericHelper.FindChildByName(eggIcon, "EggNum", true).GetComponent<UILabel>();
		eggTexture= GenericHelper.FindChildByName(this.gameObject, "EggTexture", true);
		
		createHeartHp(slider);
		
		// These GameRuntimeData counters are reset at the start of every run so values from the
		// previous run do not carry over.
		GameRuntimeData.freeTreasureInGame = 0;
		GameRuntimeData.holyShieldTimes = 0;
		GameRuntimeData.isGetEgg = false;
		
		//能力影响关卡
		GameRuntimeData.isParkourCharge = false;
		// Holy shield charges come from decoration 2006 when it is present. The skate loop below
		// grants one charge only when none were set, so it never replaces or adds to a decoration
		// value.
		if(GameScore.isContainsKey(2006))
		{
			GameRuntimeData.holyShieldTimes = (int)GameScore.GetDecorationValue(2006);
		}

		foreach(int id in SkateInfo.GetSkateEffectIDs(GameDataMng.UserInfo.currentSkate))
		{
			if (id == 1005 && (GameRuntimeData.holyShieldTimes == 0))
				GameRuntimeData.holyShieldTimes = 1;
		}

		GameRuntimeData.parkourChargeTime = 1;
		GameRuntimeData.isParkourCharge = false;
		foreach(int id in SkateInfo.GetSkateEffectIDs(GameDataMng.UserInfo.currentSkate))
		{			
			if (id == 1003) {
				GameRuntimeData.parkourChargeTime = 1;
				break;
			}
		}
		
		// Each water splash gets the shared finish callback and is rewound, so none shows until
		// OnWaterHit plays it.
		for (int i = 0; i < m_tweenWaterHint.Length; ++i){
			
			m_tweenWaterHint[i].GetComponent<TweenAlpha>().SetOnFinished(OnTweenWaterHint);
			m_tweenWaterHint[i].GetComponent<TweenPosition>().ResetToBeginning();
			m_tweenWaterHint[i].GetComponent<TweenAlpha>().ResetToBeginning();
		}

		m_tweenHurtHint.SetOnFinished(OnTweenHurtHint);
		m_tweenHurtHint.ResetToBeginning();

		m_HintBarrierTween.SetOnFinished(OnHintBarrier);
		
		m_ShootHeadTween.SetOnFinished(OnShootHead);

		m_pause.SetActive(true);
		// Clicks on the pause button and the Escape key checked in Update both go through OnPause.
		UIEventListener.Get(m_pause).onClick = OnPause;
		
		ButtonFastforward = GenericHelper.FindChildByName(transform.gameObject, ButtonFastforwardName,true);
		ButtonGuard = GenericHelper.FindChildByName(transform.gameObject, ButtonGuardName,true);
		ButtonMagnet = GenericHelper.FindChildByName(transform.gameObject, ButtonMagnetName,true);
		buttonCustomeShield = GenericHelper.FindChildByName(transform.gameObject, ButtonCustomShield, true);

		// Only the fast-forward button starts visible. Guard and magnet appear through OnShowGuard
		// and OnShowMagnet, and the shield button appears when SetCustomeShieldState gets a
		// positive count.
		ButtonFastforward.SetActive(true);
		ButtonGuard.SetActive(false);
		ButtonMagnet.SetActive(false);
		buttonCustomeShield.SetActive(false);

		m_sliderEnery.SetActive(false);

		GameObject person = GenericHelper.FindChildByName(m_sliderEnery, "Player", true);
		UISprite sprite = person.GetComponent<UISprite>();
		// The sprite name is built from the selected role number; for example, role 2 gives
		// "play2", so the atlas needs one such sprite per role.
		sprite.spriteName = "play" + (GameDataMng.UserInfo.RoleSelected);
		
		RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(GameDataMng.UserInfo.RoleSelected);

		GameObject heart = GenericHelper.FindChildByName(transform.gameObject, "Heart", true);
		UISprite heartSprite = heart.GetComponent<UISprite>();
		heartSprite.spriteName = roleInfo.GetName() + "bg";

		if (m_mileage != null)
		{
			// 当前赛道
			m_mileage.value = 0f;
		}
		
		if(m_mileageLabel != null)
		{
			// 当前赛道
			m_mileageLabel.text = "0";
		}
		
		// Manual stages show the mission panel; every other mode shows the mileage frame and bar
		// instead.
		if (GameDataMng.UserInfo.StageMode == StageModeType.Manual)
		{
			GameObject mission = GenericHelper.FindChildByName(gameObject, "StageMission", true);
			if(mission){
				mission.SetActive(true);
			}
		}
		else
		{
			GameObject frame = GenericHelper.FindChildByName(gameObject, "Sprite - Frame", true);
			GameObject mileage = GenericHelper.FindChildByName(gameObject, "Sprite - Mileage", true);
			if(frame){
				frame.SetActive(true);
			}
			if(mileage){
				mileage.SetActive(true);
			}
		}

		// PickEffect parents coin effects under this child of the player, so PlayerShoot.instance
		// must already exist when this Start runs.
		playerEffect = GenericHelper.FindChildByName(PlayerShoot.instance.gameObject, "Effect", true);
		
		// 檢查無限道具
		if(GameDataMng.UserInfo.StageMode == StageModeType.Infinite) 
		{
			SkillDB.SkillEnum ItemID = SkillDB.SkillEnum.Skill_TreasureDrop;
			int amount = UserInfoUtil.GetItemNum(ItemID);
			if(amount > 0)
			{
				UserInfoUtil.UseItem(ItemID);
				SkillDB.SkillData skillData = Database.instance.skillDB.getSkillData(ItemID);
				TalkingDataHelper.OnUseItem(skillData.name, 1);
				hasDropTreasureIncreased = true;
				UserInfoUtil.Save (null);
			}
		}
	}

	public bool hasDropTreasureIncreased = false;
	public bool isRebornStatus = false;
	
	/// <summary>
	/// 创建生命值
	/// </summary>
	/// <param name="sliderHP">血条.</param>
	private void createHeartHp(GameObject sliderHP)
	{
		// Creates one heart per point of GameScore.HpAmountMax, all using the selected role's
		// in-game sprite; nothing is created if the prefab fails to load.
		int amount = GameScore.HpAmountMax;
		PlayerData playerData = UserInfoUtil.GetRoleSelected();
		string roleSpriteName = playerData.spriteNameInGame;
		Vector3 sizeHeart = new Vector3(150,0,0);
		
		GameObject heartObj = Resources.Load<GameObject>("UI/Prefab/HeartHP");
		if (heartObj) {
			for (int i =0; i< amount; i++) {
				GameObject go = Object.Instantiate(heartObj) as GameObject;
				go.transform.SetParent(sliderHP.transform,false);
				// The first heart sits apart at (-168,33) with its background hidden, and the
				// second starts the row at (55,56).
				if (i == 0) {
					go.transform.localPosition = new Vector3(-168,33,0);
					GameObject bgObj= GenericHelper.FindChildByName(go,"Spritebg",true);
					if (bgObj) {
						bgObj.SetActive(false);
					}
				}
				else if (i == 1) {
					go.transform.localPosition = new Vector3(55,56,0);
				}
				else {
					// Each later heart is placed 150 units right of the previous one, so the third
					// lands at (205,56) and the fourth at (355,56). This reads HpList[i-1], so
					// every earlier heart must carry a HealthPoint or the index falls out of step.
					go.transform.localPosition = HpList[i-1].transform.localPosition + sizeHeart;
				}
				HealthPoint hp = go.GetComponent<HealthPoint>();
				if (hp)
					HpList.Add(hp);
				UISprite spriteL = GenericHelper.FindChildWidgetByName<UISprite>(go,"HeartHPl",true);		
				UISprite spriteF = GenericHelper.FindChildWidgetByName<UISprite>(go,"HeartHPf",true);		
				if (spriteL)
					spriteL.spriteName = roleSpriteName;
				if (spriteF)
					spriteF.spriteName = roleSpriteName;
			}
		}
	}
	
	public void IntoBoss( float value , bool changePos ) {
	}
	
	public void HideBossHp()
	{
	}


	public void AngryBoss( ){
	}

	public void ResetAngryBoss( ){
	}
	
	/// <summary>
	/// When cnt is positive, shows the shield button with cnt in its label; zero or a negative
	/// count hides the button.
	/// </summary>
	public void SetCustomeShieldState( int cnt )
	{
		if(cnt > 0)
		{
			buttonCustomeShield.SetActive(true);
			GameObject num = GenericHelper.FindChildByName(buttonCustomeShield,"Label",true);
			num.GetComponent<UILabel>().text = cnt.ToString();
		}
		else
		{
			buttonCustomeShield.SetActive(false);
		}
	}
	
	void LateUpdate()
	{
		// The bar holds the fraction of the level covered; for example, mileage 250 on a level of
		// length 1000 gives 0.25.
		if(m_mileage != null &&  MapLevel.instance != null)
		{
			m_mileage.value = GameScore.Mileage/MapLevel.instance.levelLength;
		}
		if(m_mileageLabel != null)
		{
			// The label shows whole units because the cast truncates, so 12.9 displays as 12.
			int m0 = (int)GameScore.Mileage;
			// 当前赛道
				m_mileageLabel.text = string.Format("{0:D1}",m0);
		}

		if(DiamondEffect)
		{
			string path = "Effects/Player/fx_coinacquire";			
			PickEffect(path);
			DiamondEffect = false;
		}
		// The flag is consumed here so that each pickup starts exactly one flight coroutine.
		if (GameRuntimeData.isGetEgg) {
			StartCoroutine(PickEggEffect());
			GameRuntimeData.isGetEgg = false;
		}
	}
	
	/// <summary>
	/// Flies a copy of the egg texture toward the egg counter icon, then reveals the icon and shows
	/// the free-treasure count as text such as "x3".
	/// </summary>
	private IEnumerator PickEggEffect()
	{
		GameObject eggClone = NGUITools.AddChild(anchor,eggTexture);
		eggClone.SetActive(true);
		float speed=2f;
		while(Vector3.Distance(eggClone.transform.position, eggIcon.transform.position)>0.01f)
		{
			// Each frame, Lerp covers the fraction deltaTime*speed of the remaining gap, and speed
			// grows by 0.25 per frame, so the approach speeds up until the gap falls under 0.01.
			eggClone.transform.position=Vector3.Lerp(eggClone.transform.position, eggIcon.transform.position, Time.deltaTime * speed);
			speed+=0.25f;
			yield return new WaitForEndOfFrame();
		}
		if (!eggIcon.activeSelf){
			eggIcon.SetActive(true);
		}
		
		Destroy(eggClone);		
		eggNum.text="x" +GameRuntimeData.freeTreasureInGame.ToString();
	}
	
	/// <summary>
	/// Spawns the coin pickup effect at the player's Effect child and has Spawner remove it after
	/// one second.
	/// </summary>
	private void PickEffect(string path)
	{
		string resName = "fx_coinacquire";
		GameObject go = Spawner.Spawn(resName, Vector3.zero, Quaternion.identity);
		go.transform.parent=playerEffect.transform;
		go.transform.localPosition=Vector3.zero;
		StartCoroutine( Spawner.Kill(go, 1f));
	}
	
	/// <summary>
	/// Returns NumberTen when the weapon's specialAdditionType is 0 and sf is enemy, or when it is
	/// 1 and sf is obstacle; every other pairing gives NumberFive.
	/// </summary>
	public string GetScroreSpriteName()
	{
		// 根据当前角色的技能返回
		string tarName = "NumberFive";
		if( UserInfoUtil.GetCurrentWeapon().GetBaseData().specialAdditionType == 0 
		    && sf == ScoreFrom.enemy)
		{
			tarName = "NumberTen";
		}
		
		if(UserInfoUtil.GetCurrentWeapon().GetBaseData().specialAdditionType == 1 
		   && sf == ScoreFrom.obstacle)
		{
			tarName = "NumberTen";
		}
		
		return tarName;
	}
	
	/// <summary>
	/// Tweens go from its current world position to other, and the tween's event receiver calls
	/// PickEndEffect on this object when it finishes.
	/// </summary>
	private void AddEffect(GameObject go, Vector3 other)
	{
		TweenPosition tp = go.AddComponent<TweenPosition>();
		tp.from = go.transform.position;
		tp.to = other;
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "PickEndEffect";
	}
	
	/// <summary>
	/// Turning the effect off and then on restarts it from the beginning.
	/// </summary>
	public void PickEndEffect()
	{
		GameObject eff = GenericHelper.FindChildByName(transform.gameObject, "fx_ui_baoshi", true);
		if(eff)
		{
			eff.SetActive(false);
			eff.SetActive(true);
		}
	}
	
	public void SetDiamondEffectPosition(Vector3 value)
	{
		effectPosition = value;
	}
	
	private void SetMileageEffect()
	{
		GameObject eff = GenericHelper.FindChildByName(transform.gameObject, "fx_ui_mileage", true);
		if(eff)
		{
			eff.SetActive(false);
			eff.SetActive(true);
		}
	}
	
	void Update () 
	{
		// Only visible buttons are advanced. UpdateState hides a button once its time is up, which
		// also stops its updates.
		if(ButtonFastforward.activeSelf)
		    UpdateState(ButtonFastforward, FastforwardTime, FastforwardDefaultTime);
		if(ButtonGuard.activeSelf)
			UpdateState(ButtonGuard, GuardTime, GuardDefaultTime);
		if(ButtonMagnet.activeSelf)
			UpdateState(ButtonMagnet, MagnetTime, MagnetDefaultTime);

		// Each live hint is placed over its target by projecting the world position through the
		// main camera, then mapping it back through the UI camera at depth 0.
		foreach(KeyValuePair<GameObject, GameObject> kvp in DestroyHintList)
		{
			if(null != kvp.Value && null != kvp.Key)
			{
				Vector3 screenPostion = Camera.main.WorldToScreenPoint(kvp.Key.transform.position);
				screenPostion.z = 0;
				kvp.Value.transform.position = UICamera.currentCamera.ScreenToWorldPoint(screenPostion);
			}
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnPause(gameObject);
		}
	}
	
	/// <summary>
	/// Lays out the grid again on each call, then fills Block with the elapsed share of the
	/// duration. For example, a power-up started at time 10 with duration 5 shows a fill of 0.5 at
	/// time 12.5, and at a share of 1 or more the button hides.
	/// </summary>
	void UpdateState(GameObject button, float startTime, float defaultTime)
	{
		grid.GetComponent<UIGrid>().Reposition();
		float n = (Time.time - startTime)/defaultTime;
		GameObject blockObj = GenericHelper.FindChildByName(button,"Block",true);
		UISprite block = blockObj.GetComponent<UISprite>();
		if(null != block)
		{
			block.fillAmount = n;
		}
		
		if( n >= 1.0f)
		{
			button.SetActive(false);
		}
	}
	
	void OnTweenHurtHint()
	{
		// Disabled once finished so that OnHit can restart the tween cleanly.
		m_tweenHurtHint.enabled = false;
	}
	
	void OnTweenWaterHint()
	{
		// When any splash finishes, all splash tweens stop.
		for (int i = 0; i < m_tweenWaterHint.Length; ++i){
			m_tweenWaterHint[i].GetComponent<TweenAlpha>().enabled = false;
			m_tweenWaterHint[i].GetComponent<TweenPosition>().enabled = false;
		}
	}

	public void OnPause(GameObject go)
	{
		// The button's collider is turned off so pausing cannot be triggered again from it;
		// SetPauseButton(true) turns it back on.
		GSStateManager.Share.ToPause();
		SetPauseButton(false);
	}

	public void SetPauseButton(bool flag){
		m_pause.GetComponent<BoxCollider>().enabled = flag;
	}
	
	public void OnResume(GameObject go)
	{
	}
	
	void SaveEnergyInfo()
	{
		// Records an Infinite daily-mission entry before loading the next level scene.
		if(GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
		{
			GameRuntimeData.SetDailyMission("Infinite", 1);
		}
		
		//根据模式跳转到不同关卡
		SceneManager.Share.GotoNextSceneViaPreLoading("ShootLevel_2_1");

	}
	
	public void OnMainmenu(GameObject go)
	{
		GameRuntimeData.chooseModel = 4;
		SceneManager.Share.GotoNextSceneViaPreLoading("MainMenu");
	}
	
	public void OnToSetting(GameObject go)
	{
	}
	
	public void OnDie()
	{
		// Until the guide is finished, death always goes to the final state. After that, relive is
		// offered only while revives remain and the diamond balance covers the price; otherwise
		// Manual stages fail the mission and other modes go to the final state.
		if(GameDataMng.UserInfo.finishGuide)
		{
			if(GameDataMng.BattleInfo.ReviveTime > 0 && GameDataMng.UserInfo.Diamond >= GameDataMng.BattleInfo.GetRevivePrice()) {
				GSStateManager.Share.ToRelive();
			}
			else if(GameDataMng.UserInfo.StageMode == StageModeType.Manual ) {
				GSStateManager.Share.ToMissionFailure();
			}
			else {
				GSStateManager.Share.ToFinal();
			}
		}else
		{
			GSStateManager.Share.ToFinal();
		}
		
	}
	
	public void OnMissionFinish() 
	{
		// Infinite mode has no mission end; other modes stop the player and show the result at
		// once.
		if(GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
		{
			return;
		}
			PlayerShoot.instance.OnStop();
		DelayShowResult1();
	}
	
	private void DelayShowResult1()
	{
		PlayerShoot.instance.OnLevelFinal();
		GSStateManager.Share.ToMissionFailure();
	}
	
	/// <summary>
	/// Timed form of DelayShowResult1: it waits delayTime, makes the same two calls, then waits
	/// another half of delayTime.
	/// </summary>
	private IEnumerator DelayShowResult(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		PlayerShoot.instance.OnLevelFinal();
		GSStateManager.Share.ToMissionFailure();
		yield return new WaitForSeconds(delayTime / 2);
	}
	
	public void OnHit() 
	{
		// Enabling and rewinding the tween lets a new hit restart the flash even in the middle of
		// a tween.
		m_tweenHurtHint.enabled = true;
		m_tweenHurtHint.ResetToBeginning();
		m_tweenHurtHint.PlayForward();
	}

	public void OnWaterHit() 
	{
		// Integer Random.Range excludes its upper bound, so this picks an index from 0 to
		// Length-1.
		int n = Random.Range(0, m_tweenWaterHint.Length);

		m_tweenWaterHint[n].GetComponent<TweenPosition>().enabled = true;
		m_tweenWaterHint[n].GetComponent<TweenAlpha>().enabled = true;
		m_tweenWaterHint[n].GetComponent<TweenPosition>().ResetToBeginning();
		m_tweenWaterHint[n].GetComponent<TweenAlpha>().ResetToBeginning();
		m_tweenWaterHint[n].GetComponent<TweenPosition>().PlayForward();
		m_tweenWaterHint[n].GetComponent<TweenAlpha>().PlayForward();
	}
	
	/// <summary>
	/// Shows the first amount hearts and hides the rest. For example, amount 3 with five hearts
	/// shows hearts 0-2 and hides 3 and 4; a value of zero or less hides them all.
	/// </summary>
	public void UpdateHealthPoint(int amount)
	{
		for (int i = 0; i < HpList.Count; i++) 
		{
			if (i<amount) {
				HpList[i].ShowIcon();
				
			} else {
				HpList[i].HideIcon();
			}
		}
		
	}

	void OnHintBarrier()
	{
		m_Hint.gameObject.SetActive(false);
		m_HintBarrierTween.enabled = false;
	}
	
	void OnShootHead()
	{
		// When the head-shot tween finishes, it awards 10 points and hides the head.
		GameScore.Score += 10;
		m_ShootHead.gameObject.SetActive(false);
		m_ShootHeadTween.enabled = false;
	}

	/// <summary>
	/// Stores the duration and the start time for UpdateState; calling it again restarts the
	/// countdown.
	/// </summary>
	public void OnShowFastforward( float time )
	{
		FastforwardDefaultTime = time;
		ButtonFastforward.SetActive(true);
		FastforwardTime = Time.time;
	}
	
	public void OnShowGuard( float time )
	{
		GuardDefaultTime = time;
		ButtonGuard.SetActive(true);
		GuardTime = Time.time;
	}
	
	public void OnShowMagnet( float time )
	{
		MagnetDefaultTime = time;
		ButtonMagnet.SetActive(true);
		MagnetTime = Time.time;
	}

	public void OnShowBossHint(bool show)
	{
		GameObject BossHint = GenericHelper.FindChildByName(transform.gameObject, "HintBoss", true);
		if(null != BossHint)
		{			
			BossHint.SetActive(show);
		}
	}

	public void OnShowBossAngry(bool show)
	{
		GameObject BossHint = GenericHelper.FindChildByName(transform.gameObject, "BossFrenzy", true);
		if(null != BossHint)
		{			
			// The animation plays only when showing; the final SetActive hides the object when
			// show is false.
			_bossCrazy = BossHint.GetComponent< Animation >();
			if( show )
			{
				BossHint.SetActive(show);
				_bossCrazy.Play();
			}
			BossHint.SetActive(show);
		}
	}

	public void OnShowDestroyHint(GameObject go)
	{
		GameObject DestroyPanel	= GenericHelper.FindChildByName(transform.gameObject, "DestroyHit", true);
		if(null != DestroyPanel)
		{
			GameObject DestroySource = GenericHelper.FindChildByName(DestroyPanel, "Destroy", true);
			
			// Entries whose key or value has been destroyed are gathered first and removed
			// afterwards, because the dictionary cannot change during enumeration.
			if(DestroyHintList.Count != 0)
			{
				DestroyHintRemoveList.Clear();
				foreach(KeyValuePair<GameObject, GameObject> kvp in DestroyHintList)
				{
					if(null == kvp.Value)
					{
						DestroyHintRemoveList.Add(kvp.Key, kvp.Value);
					}
					
					if(null == kvp.Key && !DestroyHintRemoveList.ContainsKey(kvp.Key))
					{
						DestroyHintRemoveList.Add(kvp.Key, kvp.Value);
					}
				}
				
				if(DestroyHintRemoveList.Count != 0)
				{
					foreach(KeyValuePair<GameObject, GameObject> kvp in DestroyHintRemoveList)
					{
						if(null != kvp.Key)
							DestroyHintList.Remove(kvp.Key);
						
						if(null != kvp.Value)
							DestroyHintList.Remove(kvp.Value);
					}
				}
			}
			
			
			if(null == DestroySource)
			{
				return;
			}

			// The template is cloned under the panel and placed at the screen position of go,
			// using the same projection as Update.
			GameObject clone = NGUITools.AddChild(DestroyPanel, DestroySource);
			clone.SetActive(true);
			Vector3 screenPosition = Camera.main.WorldToScreenPoint(go.transform.position);
			screenPosition.z = 0;
			clone.transform.position = UICamera.currentCamera.ScreenToWorldPoint(screenPosition);
			// The clip is copied and added back under the same name, so the event added below
			// belongs only to this clone's clip.
			AnimationClip destroyClip = Object.Instantiate(clone.GetComponent<Animation>().GetClip("DestroyHit")) as AnimationClip;
			clone.GetComponent<Animation>().AddClip(destroyClip, "DestroyHit");
			
			float time = clone.GetComponent<Animation>().GetClip("DestroyHit").length;
			
			// The event fires at the clip's end and calls DestroySpawns with the clone as
			// argument; it is added to this clone's own copy of the clip.
			AnimationEvent clip = new AnimationEvent();
			clip.time = time;
			clip.functionName = "DestroySpawns";
			clip.objectReferenceParameter = clone;
			clone.GetComponent<Animation>().GetClip("DestroyHit").AddEvent(clip);
			clone.animation.Play("DestroyHit");
			// Dictionary.Add throws on a duplicate key, so the same go cannot be registered again
			// while its entry remains.
			DestroyHintList.Add(go, clone);
		}
	}
	
	/// <summary>
	/// Shows or hides the hostage slider and sets its value in either case.
	/// </summary>
	public void OnShowHostageMileage(float value, bool isShow)
	{
		m_sliderEnery.SetActive(isShow);
		m_sliderEnery.GetComponent<UISlider>().value = value;
	}
	
	/// <summary>
	/// After either of these two methods runs, exactly one of the vehicle and role health bars is
	/// visible.
	/// </summary>
	public void OnShowVehicleHp()
	{
		m_sliderVehicleHp.SetActive(true);
		m_sliderHp.SetActive(false);
	}
	
	public void OnShowRoleHp()
	{
		m_sliderHp.SetActive(true);
		m_sliderVehicleHp.SetActive(false);
	}
	
	public void OnShowVehicle()
	{
	}
	
	void OnGuideBox(GameObject go)
	{
	}

	void OnDisable()
	{
	}
}
