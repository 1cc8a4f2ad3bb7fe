/*
 * Drives the player in a lane-based runner-shooter: each frame Update advances the status state
 * machine, applies gravity, moves the CharacterController by the map viewpoint's per-frame step
 * and by vertical speed, then adds the lane-switch offset and drains queued swipes. Jump, lane,
 * slide and fly are helper state objects rebuilt by Initialize on every reset or relive, and their
 * events adjust animators, collider size, gravity and invulnerability. OnDamage, OnExplode and
 * Kill share the invulnerability timer, the invulnerable and charge flags, the custom shield count
 * and GameScore.Hp. Mode switches toggle the skateboard and animator layer weights, and
 * shape-shift swaps in a tank for a timed span.
 */
using UnityEngine;
using System;
using System.Collections;
using Sirius;

/// <summary>
/// Start fetches this controller and every movement in Update goes through it, so the component
/// must exist.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("Player/Player Shoot")]
/// <summary>
/// 玩家控制
/// </summary>
public class PlayerShoot : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so any object that exists after scene load can reach the player; Kill and the
    /// damage methods also read status through it.
    /// </summary>
    public static PlayerShoot instance;

	/// <summary>
	/// Base gravity in units per second squared; the Gravity property scales it by three
	/// multipliers.
	/// </summary>
	private const float kGravity = 40f;
    /// <summary>
    /// Full standing height of the controller; a power slide halves it.
    /// </summary>
    private const float kCharacterHeight = 2f;
    private const float kCharacterSlideRate = 0.5f;

	public GameObject m_model;
    
	/// <summary>
	/// When true, lane moves are sent to the tank, CanJump refuses jumps and Running skips the fire
	/// logic.
	/// </summary>
	public bool HasVehicle
    {
        get { return hasVehicle; }
        set { hasVehicle = value; }
    }
    
    /// <summary>
    /// Speed along the player's up axis: zeroed while grounded or flying, reduced by Gravity each
    /// airborne frame, and replaced by the jump state's value while jumping.
    /// </summary>
    private float d_verticalSpeed;
    /// <summary>
    /// The viewpoint's step since the last accounted position, passed to the controller each frame.
    /// </summary>
    private Vector3 bezier_move;       
       
    /// <summary>
    /// Camera clip played on entering Idle; Ready waits for it to stop before starting the run.
    /// </summary>
    private const string startName = "StartCamera";
    private const string finishName = "FinishCamera";

    private bool hasVehicle;
    /// <summary>
    /// Blanket damage immunity raised by flying, shape-shift, death and OnStop, separate from the
    /// timed window in d_invulnerableTime.
    /// </summary>
    private bool d_invulnerable;
    /// <summary>
    /// Skin renderer flickered during invulnerability windows and used for the material swaps; it
    /// stays null if no skin child is found.
    /// </summary>
    private Renderer m_skinRenderer;
    private Transform _transform;
    private CharacterController _controller;

    public float Gravity
    {
        // With default multipliers this is 40 * 1 * 2 * 1 = 80; while a power slide starts
        // mid-jump the slider multiplier is 10, giving 800.
        get { return kGravity * gravityMultiple * modeGravityMultiple * gravityMultipleInSlider; }
    }

    [HideInInspector]
    public PlayerStatus status { get; set; }
	/// <summary>
	/// Viewpoint position already applied to the player. x and y track the viewpoint directly,
	/// while z advances only by the distance the controller actually moved, so a blocked step is
	/// retried next frame.
	/// </summary>
	private Vector3 d_lastVP;
    private bool hasSpecialWeapon;

    public bool Invulnerable 
        {
        get { return d_invulnerable; }
        set { d_invulnerable = value; }
    }

    private GameObject mGameObject;
    /// <summary>
    /// Each incoming hit is absorbed whole by one shield charge, however large the damage, before
    /// HP is touched.
    /// </summary>
    public int customeShieldLeft;
    private Material materialCommon;
    private Material materialEffect;
    [HideInInspector]
    public bool isChargeStatus;
    /// <summary>
    /// While true, OnDamage and OnExplode return without any effect.
    /// </summary>
    private bool clearCharge;
    private GameObject shapeShiftGameObject;
    private GameObject tankEffect;

    /// <summary>
    /// Skin child hidden while the tank is active.
    /// </summary>
    private GameObject playerSkin;
    private PlayerTank playerTank;

    private GameObject skateboardGO;
    private GameObject skateboard;

    private JumpState _jumpState;
    private LaneState _laneState;
    private SlideState _slideState; 
    private FlyState _flyState;
    private PlayerAnimator playerAnimator;
    private SkateAnimator skateAnimator;
    private AdornmentAnimator adornmentAnimator;
    private PlayerSkill playerSkill;

    [HideInInspector]
    public float gravityMultiple = 1f;
    [HideInInspector]
    public float modeGravityMultiple = 2f;
    [HideInInspector]
    public float gravityMultipleInSlider = 1f;

    /// <summary>
    /// End time of the timed invulnerability window; starting in the past means Time.time &lt;
    /// d_invulnerableTime is false until a hit or relive sets it.
    /// </summary>
    public float d_invulnerableTime = -10f;

    /// <summary>
    /// Swipes are queued here from the input callback and handled at the end of Update, after the
    /// frame's movement.
    /// </summary>
    private readonly PlayerInputHandler playerInput = new PlayerInputHandler();

    public PlayerData playerData { get; set; }

    [HideInInspector]
    public float m_jumpHeight = 2.5f;
    [HideInInspector]
    public float m_jumpMultiple = 1f;
    [HideInInspector]
    public float m_speedSmoothing = 10;
    
    /// <summary>
    /// Lane-switch offset recomputed each frame and added straight to the position.
    /// </summary>
    private Vector3 move_right = Vector3.zero;
    
    /// <summary>
    /// One-shot flag: the Start status clears it and spends one short-charge item if the player
    /// owns any.
    /// </summary>
    private bool useStartCharge;

    /// <summary>
    /// Runs before any Start, so other objects can use instance during their own Start.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Cached because Update and the move helpers use the transform and controller every frame.
        _transform = transform;
        _controller = GetComponent<CharacterController>();
		
        mGameObject = this.gameObject;

        // Only the jump height is taken from this local role data; the playerData property is not
        // set here.
        PlayerData playerData = UserInfoUtil.GetRoleSelected();
        this.m_jumpHeight = playerData.jump;
        this.playerAnimator = GenericHelper.GetComponent<PlayerAnimator>(mGameObject) as PlayerAnimator;
        this.playerSkill = GenericHelper.GetComponent<PlayerSkill>(mGameObject) as PlayerSkill;
        this.adornmentAnimator = GenericHelper.GetComponent<AdornmentAnimator>(mGameObject) as AdornmentAnimator;
        // The animator drives the model given here, so it has to be set before any animation call.
        this.playerAnimator.playerModel = m_model;

        /*************************皮肤**************************/
        playerSkin = GenericHelper.FindChildByPartName(this.gameObject, "P_M_", "weapon", true);

        // Without a skin child the renderer stays null; SkinFlashCourutine checks for that before
        // using it.
        if (null != playerSkin)
        {
            m_skinRenderer = playerSkin.GetComponent<SkinnedMeshRenderer>();
        }
        
		/*************************武器***************************/
        if(GameDataMng.UserInfo!=null)
		{
			// The effect material is chosen per selected role; with no user info the role-2
			// material is loaded instead.
			string matEffect = "Objects/Players/Materials/Raster_MAT"+GameDataMng.UserInfo.RoleSelected;
			this.materialEffect = Resources.Load<Material>(matEffect);
			
			WeaponInfo[] weaponInfos = UserInfoUtil.GetMainAndOtherWeapon();
	        // Every weapon is registered in Arsenal by its index before EquipWeapon below picks
	        // the equipped one.
	        for (int i = 0; i < weaponInfos.Length; ++i)
	        {
	            Arsenal.instance.InitWeapon(i, weaponInfos[i]);
	        }
    	}
		else
		{
			string matEffect = "Objects/Players/Materials/Raster_MAT"+2;
			this.materialEffect = Resources.Load<Material>(matEffect);
		}
        
        // Runs whether or not user info exists, so a weapon is always equipped before the first
        // reset.
        Arsenal.instance.EquipWeapon();
		/*********************************************************/

        ShooterInput.Instance.OnSwipe += new ShooterInput.SendSwipeDelegate(HandleOnSwipe);

        // Places the player on the ground and sets Idle; it runs before InitSkateboard, and its
        // first-run branch does not touch skateAnimator.
        this.ResetPlayer(true);

        // Heavy weapon damage for the role comes from the weapon named by the current costume's
        // additional skill, using its damageMax.
        int specialWeaponID = GameDataMng.GameInfo.CostumeConfigs[GameDataMng.UserInfo.currentSelectCostume].additionalSkillID;

        RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(GameDataMng.UserInfo.RoleSelected);
        WeaponData weaponData = GameRuntimeData.GetWeapon(specialWeaponID);

        roleInfo.SetHeavyWeaponDamage(weaponData.damageMax);

        // The skateboard is created last and hidden until ToModeParkour shows it.
        InitSkateboard();
    }

    /// <summary>
    /// Replaces all four state objects, so any state or handler from before a reset or relive is
    /// dropped rather than carried over.
    /// </summary>
    private void Initialize()
    {
        _jumpState = new JumpState();
        _jumpState.ClearJumpCount();
        _jumpState.AbortJump();

        // A new jump cancels the heavy gravity set by a slide started in the air.
        _jumpState.OnJumpInitiated += delegate
        {
            gravityMultipleInSlider = 1f;
        };

        _laneState = new LaneState();
        _laneState.ResetState(0);
        
        _slideState = new SlideState();

        //PowerSlide events
        _slideState.OnPowerSlideInitiated += delegate
        {
            // On slide start the animators switch to sliding, a slide begun in the air gets
            // tenfold gravity to bring the player down fast, and the collider shrinks to height 1
            // centred at 0.5.
            playerAnimator.SetSlide(true);
            skateAnimator.SetSlide(true);

            if (playerAnimator.IsJump())
            {
                gravityMultipleInSlider = 10f;
            }

            _controller.center = Vector3.up * 0.5f;
            _controller.height = kCharacterHeight * 0.5f;
        };

        _slideState.OnPowerSlideFinishAnimationTrigger += delegate
        {
            // Gravity goes back to normal at this trigger, before the slide fully finishes.
            gravityMultipleInSlider = 1f;
        };

        _slideState.OnPowerSlideFinished += delegate
        {
            playerAnimator.SetSlide(false);
            skateAnimator.SetSlide(false);
            gravityMultipleInSlider = 1f;
            // Restores centre 1 (2 * 0.5) and height 2, undoing the halved slide collider.
            _controller.center = Vector3.up * kCharacterHeight * 0.5f;
            _controller.height = kCharacterHeight;
        };

        _slideState.ResetState();

        //Fly events
        _flyState = new FlyState();

        // Flying makes the player immune and plays the run animations.
        _flyState.OnFlyInitiated += delegate
        {
            //come to here when magnet on
            playerAnimator.SetRunShoot(true);
            skateAnimator.SetRun(true);
            d_invulnerable = true;
        };
        
        _flyState.OnFlyAnimationFinished += delegate
        {
            playerAnimator.SetJump();
            playerAnimator.SetRunShoot(false);
            skateAnimator.SetRun(false);
            // Input stays off until the fly animation finishes.
            ShooterInput.Instance.AcceptInput = true;
        };

        _flyState.OnFlyFinished += delegate
        {
            //come to here when magnet off
            d_invulnerable = false;
        };

        _flyState.ResetState();
    }
 
    /// <summary>
    /// Called first in every Update. Normal flow is Idle to Ready, then StartRun moves to Start,
    /// which becomes Running on the same frame; Dead waits for the death animation and then becomes
    /// Finish, and OnLevelFinal sets Final. Statuses with no case here do nothing.
    /// </summary>
    private void SelfStateMachine()
    {
        switch (status)
        {
            case PlayerStatus.Idle:
            // Idle plays the start camera clip and leaves at once, so the clip is started only one
            // time.
            Camera.main.animation.Play(startName);                  
            status = PlayerStatus.Ready;
            this.adornmentAnimator.SetIdle(false);    
            break;

            case PlayerStatus.Ready:
			//开局时，金币火箭跳跃游戏中不显现技能按钮
			GSModuleInput.instance.HideButton();
			this.playerSkill.HideSkillEffect();
			
            // While the camera clip plays nothing starts; once it ends StartRun is called if
            // restartRun is true, and StartRun leaves Ready so this happens once.
            if(!Camera.main.animation.IsPlaying(startName))
            {
                GSModuleInput.instance.WaitForBlock1();

                if (restartRun)
                {
                    StartRun();
                }
            }

            // Guide 16 sets input: on in plot mode or in infinite mode when that guide succeeded,
            // off with skills hidden when it exists with success 0; otherwise AcceptInput is left
            // as it was.
            Guide serverGuide = GuideManager.Share.GetServerGuide(16);

            if ( GameDataMng.UserInfo.StageMode == StageModeType.Plot ||
                 (GameDataMng.UserInfo.StageMode == StageModeType.Infinite && null != serverGuide && serverGuide.success == 1) )
            {
                ShooterInput.Instance.AcceptInput = true;
            }
            else if ( null != serverGuide && serverGuide.success == 0 ) 
            {
                ShooterInput.Instance.AcceptInput = false;
                playerSkill.HideSkill();
            }
            
            break;

            // Start lasts one frame: it turns aiming on, marks the game running and moves to
            // Running.
            case PlayerStatus.Start:
            GSModuleScore.instance.enableAim = true;
           
            ShootManager.instance.gameStatus = ShootStatus.Running;
            status = PlayerShoot.PlayerStatus.Running;
            playerAnimator.SetRunShoot(true);
            playerAnimator.SetRunType();
            this.adornmentAnimator.SetIdle(true);

            if (useStartCharge)
            {
                useStartCharge = false;
                int chargeNum = UserInfoUtil.GetItemNum(SkillDB.SkillEnum.Skill_ChargeShort);

                if (chargeNum > 0)
                {
                    UserInfoUtil.UseItem(SkillDB.SkillEnum.Skill_ChargeShort);
                    this.playerSkill.OnSkillChargeShort();
                    TalkingDataHelper.OnUseItem("开局冲锋", 1);
                }
            }

            break;

            case PlayerStatus.Running:

            // With a vehicle no fire decision is made here; on foot in shooter, factory or boss
            // maps firing follows the animator's shoot state every frame.
            if (hasVehicle)
            {
            }
            else if ( MapManager.Share.CheckCurrentMapType(WorldType.ShooterMode) ||
                      MapManager.Share.CheckCurrentMapType(WorldType.FactoryMode) ||
                      MapManager.Share.CheckCurrentMapType(WorldType.BossMode) )
            {
                if (playerAnimator.IsShoot())
                {
                    OnStartFire();
                }
                else
                {
                    OnStopFire();
                }
            }

            // Skills update on every Running frame, with or without a vehicle.
            playerSkill.UpdateSkill();
            break;

            case PlayerStatus.Release:
            // Release fires every frame; OnStartFire still returns when paused or when aiming is
            // off.
            OnStartFire();
            break;

            case PlayerStatus.Dead:
			//清理粒子特效
			SapEffects();
            playerSkill.HideSkill();
            playerAnimator.SetDeath(true);
            skateAnimator.SetDeath();
            this.adornmentAnimator.SetIdle(false);
            ShootManager.instance.gameStatus = ShootStatus.Dead;

            // Only once the animation finishes does the die panel open, the status become Finish
            // and the world stop, so OnDie is called once.
            if (playerAnimator.IsDead())
            {
                GSPanelMain.instance.OnDie();

                status = PlayerStatus.Finish;
                d_invulnerable = true;
                MapLoop.instance.WorldSpeed = 0;
            }

            break;

            case PlayerStatus.Finish:
            break;

            case PlayerStatus.Final:
            // Final keeps calling OnStopFire each frame so the weapon stays quiet.
            ShootManager.instance.gameStatus = ShootStatus.Final;
            OnStopFire();
            break;
        }  
    }
	
	/// <summary>
	/// Removes every child of the "Effect" object whose name does not contain "hudun"; those
	/// children are left in place.
	/// </summary>
	private void SapEffects()
    {
        GameObject effect = GenericHelper.FindChildByName(this.gameObject, "Effect", true);
        if (effect.transform.childCount != 0)
        {
            for (int i = 0; i < effect.transform.childCount; i++)
            {
				if(!effect.transform.GetChild(i).name.Contains("hudun"))
				{
                	Spawner.Kill(effect.transform.GetChild(i).gameObject);
				}
            }
        }
    }

    /// <summary>
    /// Runs before this frame's moves, so isGrounded reflects the last Move call.
    /// </summary>
    private void ApplyGravity()
    {
        // Flying holds the player at its height and skips the landing logic below.
        if (_flyState.Flying)
        {
            d_verticalSpeed = 0f;
            return;
        }
		
        if (_controller.isGrounded)
        {
            d_verticalSpeed = 0f;
        }
        else if ( !isDeadOrEnd() )
        {
            // At 80 gravity and a 0.02 s frame the speed drops by 1.6 per frame; once dead or
            // finished it no longer grows.
            d_verticalSpeed -= Gravity * Time.deltaTime;
        }

        // Landing flags follow the ground only when no jump is active; during a jump the jump
        // state owns vertical motion.
        if (!_jumpState.Jumping)
        {
            playerAnimator.SetLand(_controller.isGrounded);

            if (skateboard.activeSelf)
            {
                skateAnimator.SetLand(_controller.isGrounded);
            }

            if (_controller.isGrounded)
            {
                // The first grounded frame after a jump marks it ended and shows the skills hidden
                // on takeoff; OnJump needs IsEndJump true to jump again.
                if (!_jumpState.IsEndJump)
                {
                    _jumpState.IsEndJump = true;
                    playerSkill.ShowSkill();
                }

                // The fly state ends on the first grounded frame, which OnJump waits for.
                if (!_flyState.IsEndFly)
                {
                    _flyState.EndFly();
                }
            }
        }
    }

    /// <summary>
    /// Refused while a flight has not ended. Otherwise it needs no active jump, the last jump ended
    /// and no vehicle; height is m_jumpHeight * m_jumpMultiple, e.g. 2.5 * 1 = 2.5.
    /// </summary>
    public void OnJump()
    {
        if ( !_flyState.IsEndFly ) 
        {
            return;
        }

        if (!_jumpState.Jumping && _jumpState.IsEndJump && CanJump())
        {
            playerAnimator.SetJump();
            skateAnimator.SetJump();        
            playerSkill.HideSkill();
            playerAnimator.SetRunShoot(false);            
            playerAnimator.SetLand(false);

            if (skateboard.activeSelf)
            {
                skateAnimator.SetLand(false);
            }
			
            _jumpState.StartJump(UnityEngine.Time.time, _transform.position.y, m_jumpHeight * m_jumpMultiple, false);
        }
        else
        {
            // Refused jumps only write the blocking flags to the log.
            Debug.Log("-----jump-----");
            Debug.Log("_jumpState.Jumping " + _jumpState.Jumping);
            Debug.Log("_jumpState.IsEndJump " + _jumpState.IsEndJump);
            Debug.Log("CanJump() " + CanJump());
        }
    }

    /// <summary>
    /// Jump with a given height and no flight check; hasSpecialJump selects the high-jump
    /// animations and is cleared whether or not the jump happens.
    /// </summary>
    public void OnJump(float height)
    {
        if (!_jumpState.Jumping && _jumpState.IsEndJump && CanJump())
        {
            if (!hasSpecialJump)
            {
                playerAnimator.SetJump();
                skateAnimator.SetJump();
            }
            else
            {
                hasSpecialJump = false;
                playerAnimator.SetJumpHigh();
                skateAnimator.SetJumpHigh();
            }
            playerSkill.HideSkill();
            playerAnimator.SetRunShoot(false);
            playerAnimator.SetLand(false);

            if (skateboard.activeSelf)
            {
                skateAnimator.SetLand(false);
            }

            // A height of 0 uses a fixed 2.5, not m_jumpHeight or the multiplier.
            if (height == 0)
            {
                _jumpState.StartJump(Time.time, _transform.position.y, 2.5f, false);
            }
            else
            {
                _jumpState.StartJump(Time.time, _transform.position.y, height, false);
            }
        }
        else
        {
            if (hasSpecialJump)
            {
                hasSpecialJump = false;
            }

            Debug.Log("--------drop occur jump --------");
            Debug.Log("_jumpState.Jumping " + _jumpState.Jumping);
            Debug.Log("_jumpState.IsEndJump " + _jumpState.IsEndJump);
            Debug.Log("CanJump() " + CanJump());
        }
    }

    private void HandleOnSwipe(SwipeDir swipeDir)
    {
        // None is dropped, so the queue only holds real directions.
        if ( swipeDir != SwipeDir.None )
        {
            playerInput.QueueSwipe(swipeDir);
        }
    }

    /// <summary>
    /// Starts a move of one lane in the given direction unless the lane state can't be interrupted
    /// or a wall is on that side.
    /// </summary>
    public void MoveRelative(SlipStatus delta)
    {       
        if (!_laneState.CanCancelMove)
        {
            return;
        }

        if (delta == SlipStatus.Left)
        {
            // A wall on that side cancels the whole move, including the fire stop and lane change
            // below.
            if (DetectWall(Vector3.left))
            {
                return;
            }

            if (hasVehicle)
            {
                playerTank.SetRunLeft();
            }
            else if (_jumpState.IsEndJump && !_jumpState.IsStartJump && !_jumpState.Jumping)
            {
                _slideState.AbortPowerSlide();

                if (skateboard.activeSelf)
                {
                    skateAnimator.SetLeft();
                }

                playerAnimator.SetLeft();
            }
        }
        if (delta == SlipStatus.Right)
        {
            if (DetectWall(Vector3.right))
            {
                return;
            }

            if (hasVehicle)
            {
                playerTank.SetRunRight();
            }
            else if (_jumpState.IsEndJump && !_jumpState.IsStartJump && !_jumpState.Jumping)
            {
                _slideState.AbortPowerSlide();

                if (skateboard.activeSelf)
                {
                    skateAnimator.SetRight();
                }

                playerAnimator.SetRight();
            }
        }
        // Firing pauses on every lane move unless a special weapon is held.
        if (!hasSpecialWeapon)
        {
            OnStopFire();
        }

        // SlipStatus is -1 or 1, so the target is one lane to the left or right; the move is given
        // 0.1 as its duration.
        int targetLane = _laneState.ComputeTargetLane((int) delta);
        _laneState.MoveToLane(Time.time, transform.localPosition, targetLane, 0.1f);
    }

    /// <summary>
    /// Casts 1.5 units along the world direction from a point offset in world space 1 up and 2.5
    /// along z, hitting only the Wall layer.
    /// </summary>
    private bool DetectWall(Vector3 direction)
    {
        RaycastHit hitInfo;
        Physics.Raycast
            (
                _transform.position + new Vector3(0, 1, 2.5f),
                direction,
                out hitInfo,
                1.5f,
                1 << LayerMask.NameToLayer("Wall")
            );

        // hitInfo is left default when the ray misses, so a null collider means no wall.
        return hitInfo.collider != null;
    }

    void Update()
    {
        // Order matters: status first, then gravity, viewpoint move, vertical move, lane offset
        // and finally queued input.
        SelfStateMachine();

        ApplyGravity();

        if (_controller.enabled)
        {
            // The player follows the viewpoint's rotation and position as the map moves it.
            _transform.rotation = MapLoop.instance.vpRotation;
            bezier_move = MapLoop.instance.vpPosition - d_lastVP;
            Vector3 lastPos = _transform.position;
            _controller.Move(bezier_move);
            //The movement caused by bezier curve won't be taken into account when handling next frame movement.
            d_lastVP.z += _transform.position.z - lastPos.z;
            d_lastVP.x = MapLoop.instance.vpPosition.x;
            d_lastVP.y = MapLoop.instance.vpPosition.y;

            #region movement in y (update +y velocity)
            if (_jumpState.Jumping)
            {
                // While jumping the jump state supplies the vertical speed from time, gravity and
                // grounding.
                d_verticalSpeed = _jumpState.GetJumpStatePosition
                    (
                        d_verticalSpeed, 
                        UnityEngine.Time.time, 
                        1, // Map speed never changed
                        Gravity, 
                        _controller.isGrounded
                    );
            }

            if (_slideState.IsPowerSliding)
            {
                //apply sliding
                _slideState.UpdateState();
            }

            if (_flyState.Flying)
            {
                //apply magnet.
                _flyState.UpdateState();
            }
            #endregion

            // Vertical motion is a second Move along the player's up axis, scaled by frame time.
            _controller.Move(_transform.up * d_verticalSpeed * UnityEngine.Time.deltaTime);
        }

        //Player always keeps relative position v.s. vp
        //But for x, the relative target position is changed momently.
        //So a temp translation is temporarily added.
        move_right = _laneState.GetLaneSwitchStatePosition(d_lastVP, UnityEngine.Time.time, 0.4f);
        // The offset bypasses the controller, so lane moves do not collide and still apply while
        // the controller is disabled.
        _transform.position += move_right;

        // Queued swipes run after all movement, so a swipe acts from the final position of this
        // frame.
        playerInput.ProcessQueueAction(Time.time, this, null);
    }

    /// <summary>
    /// Puts the player back at the relive point and rebuilds the state objects; first true starts a
    /// fresh run at Idle, false is a revive that plays the relive animation.
    /// </summary>
    public void ResetPlayer(bool first)
    {
        MapLoop.instance.WorldSpeed = MapManager.Share.SpeedMultiple;
        MapLoop.instance.ItemSpeed = 1;
        MapLoop.instance.SkillSpeed = 1;

        _transform.rotation = MapLoop.instance.vpRotation;
        _transform.position = MapLoop.instance.RelivePosition;
        // Syncing the last viewpoint makes the first Update step zero instead of a jump from an
        // old position.
        d_lastVP = MapLoop.instance.vpPosition;

        playerInput.ClearQueue();
        playerAnimator.ClearAllStates();

        gravityMultipleInSlider = 1;
        d_verticalSpeed = 0;

        Initialize();

        // The equipped weapon's volume is restored on each reset.
        GameDataMng.BattleInfo.VolumeLeft = Arsenal.instance.equipedWeapon.weaponData.GetVolume();

        RaycastHit hit;

        // Looks down up to 2 units from one unit above the player, ground layers only; with no
        // ground found nothing below runs and only an error is logged.
        if (Physics.Raycast(_transform.position + _transform.up, _transform.up * (-1), out hit, 2f, LayerMasks.LGround.Mask))
        {
            // The player sits 0.05 above the hit point with full HP; aiming stays off until the
            // Start status turns it on.
            _transform.position = hit.point + _transform.up * 0.05f;
            GameScore.Hp = GameScore.HpMax;
            _controller.enabled = true;
            GSModuleScore.instance.enableAim = false;

            if (first)
            {
                status = PlayerStatus.Idle;
            }
            else
            {
                playerAnimator.SetRelive(true);
                skateAnimator.ClearAllStates();
                skateAnimator.SetRelive();
                // Clearing restartRun keeps the Ready status from calling StartRun by itself.
                restartRun = false;

                //invulnerable after revive			
                d_invulnerableTime = Time.time + GameDataMng.GameInfo.systemData.resInvulTime;
                StopCoroutine("SkinFlashCourutine");
                // Starting by name lets StopCoroutine with the same name end an earlier flash
                // first.
                StartCoroutine("SkinFlashCourutine");
            }
        }
        else
        {
            Debug.LogError("Cannot find map");
        }
    }

    /// <summary>
    /// Revive in place without the ground check and without changing status: speeds, HP and states
    /// reset, then the charge-relieve skill gives a charge, a magnet and a flight for its duration.
    /// </summary>
    public void RelivePlayer()
    {
        MapLoop.instance.WorldSpeed = MapManager.Share.SpeedMultiple;
        MapLoop.instance.ItemSpeed = 1;
        MapLoop.instance.SkillSpeed = 1;

        _transform.rotation = MapLoop.instance.vpRotation;
        _transform.position = MapLoop.instance.RelivePosition;
        d_lastVP = MapLoop.instance.vpPosition;

        playerInput.ClearQueue();
        playerAnimator.ClearAllStates();

        gravityMultipleInSlider = 1;
        d_verticalSpeed = 0;

        Initialize();

        GameDataMng.BattleInfo.VolumeLeft = Arsenal.instance.equipedWeapon.weaponData.GetVolume();
        GameScore.Hp = GameScore.HpMax;
        _controller.enabled = true;
        GSModuleScore.instance.enableAim = false;

        skateAnimator.ClearAllStates();

        playerAnimator.SetRunType();

        SkillDB.SkillData data = Database.instance.skillDB.getSkillData(SkillDB.SkillEnum.skill_ChargeRelieve);
        playerSkill.OnSkillCharge(data.info, data.duration, 10000);
        playerSkill.GetMagnetSkill(data.duration);

        // The player is lifted by the skill's buff value; flying zeroes vertical speed in
        // ApplyGravity, so the height holds while flying.
        _transform.position += Vector3.up * data.buff;

        _flyState.StartFly(data.duration);
    }

    private void InitSkateboard()
    {
        // Prefab path comes from the currently selected skate.
        string skateboardPath = GameDataMng.UserInfo.SkateInfos[GameDataMng.UserInfo.currentSkate].GetGamePrefab();
        skateboardGO = Resources.Load<GameObject>(skateboardPath);
        skateboard = Instantiate(skateboardGO) as GameObject;
        // false keeps the prefab's local placement under the player.
        skateboard.transform.SetParent(transform, false);
        skateAnimator = skateboard.GetComponent<SkateAnimator>();
        skateboard.SetActive(false);
    }

    /// <summary>
    /// Only players who finished the guide get input here; others keep whatever the guide logic
    /// set.
    /// </summary>
    public void StartRun()
    {
        status = PlayerStatus.Start;

        if (GameDataMng.UserInfo.finishGuide)
        {
            ShooterInput.Instance.AcceptInput = true;
        }
    }

    /// <summary>
    /// Flickers the skin until d_invulnerableTime; the field is read each frame, so pushing it
    /// later extends a running flash.
    /// </summary>
    private IEnumerator SkinFlashCourutine()
    {
        float flash_counter = 0f;

        while (Time.time < d_invulnerableTime)
        {
           flash_counter += Time.deltaTime;

            // Wraps the counter into one 0.1667 s cycle, about six blinks per second; the skin
            // shows only when the counter is above the threshold.
            while (flash_counter > 0.1667f)
            {
                flash_counter -= 0.1667f;
            }

            if (m_skinRenderer)
            {
                //Visual flickering
                m_skinRenderer.enabled = flash_counter > 0.0636794058f;
            }

            yield return null;
        }

        if (m_skinRenderer)
        {
            // Always leaves the skin visible when the window ends.
            m_skinRenderer.enabled = true;
        }
    }

    public void OnGetStar(int stars)
    {
        playerSkill.SetAcquiredEffect();
    }

    // Sent by the Mail pickup: the mission panel picks and starts a mission when it opens.
    private void OnMission(Mail mail)
    {
        GSPanelMain.instance.m_panelMission.SetActive(true);
    }

    // Sent by the WeaponItem pickup: Arsenal takes up the weapon named after "_" in its drop name.
    private void OnGetWeapon(WeaponItem item)
    {
        Arsenal.instance.GetWeapon(item.dropData.name);
    }

    /// <summary>
    /// A repeat pickup first stops and removes the current tank and its effect, then spawns a new
    /// tank under the player and starts it firing.
    /// </summary>
    public void OnShapeShift(DropData dd)
    {
        if (hasVehicle && shapeShiftGameObject)
        {
            playerTank.StopFire();
            Spawner.Kill (shapeShiftGameObject);
            if (tankEffect)
            {
                Spawner.Kill (tankEffect);
            }
        }
        hasVehicle = true;
        GameObject go = Resources.Load<GameObject>("Prefabs/Players/Tank");
        GameObject tankEffectGo = Resources.Load<GameObject>("Prefabs/Effects/FX_Tank_change");

        if (go)
        {
            shapeShiftGameObject = Spawner.Spawn (go, _transform, _transform.position, Quaternion.identity);
            playerTank = shapeShiftGameObject.transform.GetComponent<PlayerTank>();
            playerTank.StartFire();
        }
        if (tankEffectGo)
        {
            tankEffect = Spawner.Spawn (tankEffectGo, _transform, _transform.position, Quaternion.identity);
        }

        // While shape-shifted the player is immune, the skin hidden and the normal weapon and
        // skills put away.
        d_invulnerable = true;
        playerSkin.SetActive(false);
        DischargeWeapon();
        playerSkill.HideSkill();

        float time = 0;
        // Decoration 1004, when present, sets the duration instead of the drop's own.
        if (GameScore.isContainsKey(1004))
        {
            time = GameScore.GetDecorationValue(1004);
        }
        else
        {
            time = dd.duration;
        }

        // Cancelling first means a repeat pickup restarts the timer rather than stacking a second
        // clear.
        CancelInvoke("ClearShapeShift");

        Invoke("ClearShapeShift", time);
    }

    /// <summary>
    /// Undoes OnShapeShift: vehicle and immunity off, skin, weapon and skills back, tank removed.
    /// </summary>
    private void ClearShapeShift()
    {
        hasVehicle = false;
        d_invulnerable = false;
        playerSkin.SetActive(true);
        playerTank.StopFire();
        EquipWeapon();
        playerSkill.ShowSkill();

        Spawner.Kill (shapeShiftGameObject);
        StartCoroutine("WaitForTankEffect");
    }

    private IEnumerator WaitForTankEffect()
    {
        // Toggling the effect off and on replays it before it is handed to Spawner.Kill.
        tankEffect.SetActive(false);
        tankEffect.SetActive(true);
        yield return Spawner.Kill (tankEffect, 1);
    }

    /// <summary>
    /// Instant kill that ignores every invulnerability check; an already dead player is left alone.
    /// </summary>
    public void Kill()
    {
        if (GameScore.Hp < 1)
        {
            return;
        }

        // Hp is now 0, so the Hp < 1 branches below are the ones taken: firing stops, aiming turns
        // off and DeadCharge runs, and with a vehicle the speeds are also restored and speed lines
        // hidden.
        GameScore.Hp = 0;

        GSPanelMain.instance.OnHit();
       
        if (instance.status == PlayerShoot.PlayerStatus.Running)
        {
            playerAnimator.SetHit();
        }

        if (hasVehicle)
        {
            if (GameScore.Hp < 1)
            {
                SpeedLine.instance.showLine = false;
                hasVehicle = false;
                MapLoop.instance.WorldSpeed = MapManager.Share.SpeedMultiple;
                MapLoop.instance.ItemSpeed = 1;
                MapLoop.instance.SkillSpeed = 1;
                playerSkill.DeadCharge();
                OnStopFire();
                GSModuleScore.instance.enableAim = false;

                TalkingDataHelper.OnKill();
                TalkingDataHelper.SetVerboseLogDisabled();
            }
        }
        else
        {
            if (GameScore.Hp < 1)
            {
                OnStopFire();
                GSModuleScore.instance.enableAim = false;
                playerSkill.DeadCharge();
            }
            else if (status == PlayerShoot.PlayerStatus.Running)
            {
                //invulnerable after hit			
                d_invulnerableTime = Time.time + GameDataMng.GameInfo.systemData.hitInvulTime;
                StopCoroutine(SkinFlashCourutine());
                StartCoroutine(SkinFlashCourutine());
            }
        }
    }

    /// <summary>
    /// Checks in order: timed window, charge flag, blanket flag, shield, already dead; only after
    /// all of them is HP reduced.
    /// </summary>
    public void OnDamage(float damage)
    {
        //Check invulnerable
        if (Time.time < d_invulnerableTime)
        {
            return;
        }

        //customize shield
        if (clearCharge)
        {
            return;
        }

        //After jump to air, damage would not be added.
        if (d_invulnerable)
        {
            return;
        }

        if (customeShieldLeft > 0)
        {
            customeShieldLeft--;
            GSPanelMain.instance.SetCustomeShieldState(customeShieldLeft);
            // When the last shield charge is spent the plasma effect is switched off.
            if (customeShieldLeft == 0)
            {
                playerSkill.SetEffectPlasma(false);
            }
            return;
        }

        if (GameScore.Hp < 1)
        {
            return;
        }

        // Example: Hp 100 and damage 30 leaves 70 and, while Running, starts a hitInvulTime window
        // with flicker; Hp 20 and damage 30 gives -10 and the death branch.
        GameScore.Hp -= damage;
        GSPanelMain.instance.OnHit();

        if (instance.status == PlayerShoot.PlayerStatus.Running)
        {
            playerAnimator.SetHit();
        }

        if (hasVehicle)
        {
            if (GameScore.Hp < 1)
            {
                SpeedLine.instance.showLine = false;
                hasVehicle = false;
                MapLoop.instance.WorldSpeed = MapManager.Share.SpeedMultiple;
                MapLoop.instance.ItemSpeed = 1;
                MapLoop.instance.SkillSpeed = 1;
                playerSkill.DeadCharge();
                OnStopFire();
                GSModuleScore.instance.enableAim = false;

                TalkingDataHelper.OnKill();
                TalkingDataHelper.SetVerboseLogDisabled();
                
            }
        }
        else
        {
            if (GameScore.Hp < 1)
            {
                OnStopFire();
                GSModuleScore.instance.enableAim = false;
                playerSkill.DeadCharge();
            }
            else if (status == PlayerShoot.PlayerStatus.Running)
            {
                //invulnerable after hit			
                d_invulnerableTime = Time.time + GameDataMng.GameInfo.systemData.hitInvulTime;
                StopCoroutine(SkinFlashCourutine());
                StartCoroutine(SkinFlashCourutine());
            }
        }
    }

    /// <summary>
    /// Same checks as OnDamage with the blanket flag before the charge flag; a spent shield leaves
    /// the plasma effect on.
    /// </summary>
    public void OnExplode(float damage)
    {
        //Check invulnerable
        if (Time.time < d_invulnerableTime)
        {
            return;
        }

        //After jump to air, damage would not be added.
        if (d_invulnerable)
        {
            return;
        }

        //customize shield
        if (clearCharge)
        {
            return;
        }

        if (customeShieldLeft > 0)
        {
            customeShieldLeft--;
            GSPanelMain.instance.SetCustomeShieldState(customeShieldLeft);
            return;
        }

        if (GameScore.Hp < 1)
        {
            return;
        }

        GameScore.Hp -= damage;
        GSPanelMain.instance.OnHit();

        if (instance.status == PlayerShoot.PlayerStatus.Running)
        {
            playerAnimator.SetHit();
        }

        if (hasVehicle)
        {
            // Here speed lines are hidden on any hit taken in a vehicle, not only a fatal one.
            SpeedLine.instance.showLine = false;

            if (GameScore.Hp < 1)
            {
                hasVehicle = false;
                MapLoop.instance.WorldSpeed = MapManager.Share.SpeedMultiple;
                MapLoop.instance.ItemSpeed = 1;
                MapLoop.instance.SkillSpeed = 1;
                OnStopFire();
                GSModuleScore.instance.enableAim = false;
                playerSkill.DeadCharge();
            }
        }
        else
        {
            if (GameScore.Hp < 1)
            {
                OnStopFire();
                GSModuleScore.instance.enableAim = false;
                // A fatal explosion on foot also disables the controller, so Update's viewpoint
                // and vertical moves stop.
                _controller.enabled = false;
                playerSkill.DeadCharge();
            }
            else if (status == PlayerShoot.PlayerStatus.Running)
            {
                //invulnerable after hit			
                d_invulnerableTime = Time.time + GameDataMng.GameInfo.systemData.hitInvulTime;
                StopCoroutine("SkinFlashCourutine");
                StartCoroutine("SkinFlashCourutine");
            }
        }
    }

    /// <summary>
    /// Ends the run: Finish status, idle animation, immunity and a stopped world.
    /// </summary>
    public void OnStop()
    {
	    status = PlayerShoot.PlayerStatus.Finish;
	    OnStopFire();
        playerAnimator.ClearAllStates();
        playerAnimator.SetIdle(true);
        d_invulnerable = true;
        MapLoop.instance.WorldSpeed = 0;
    }

    public void ToModeShooter(float delayTime = 0f)
    {
        // Waiting delayTime seconds before equipping.
        StartCoroutine(DelayEquipWeapon(delayTime));
    }

    IEnumerator DelayEquipWeapon(float t)
    {
        yield return new WaitForSeconds(t);
        // Skills stay hidden while a charge is active.
        if (!isChargeStatus)
        {
            PlayerSkill.Share.ShowSkill();
        }
        Arsenal.instance.EquipWeapon();

    }

    public void FromModeShooter()
    {
        OnStopFire();
        Arsenal.instance.DischargeWeapon();
        playerSkill.HideSkill();
    }

    /// <summary>
    /// Parkour shows the skateboard and switches the body to the skate layer with upper-body weight
    /// 0.
    /// </summary>
    public void ToModeParkour()
    {
        skateboard.SetActive(true);
        playerAnimator.SetUpperWeight(0);
        playerAnimator.SetSkateSlideWeight(0);
        playerAnimator.SetSkateWeight(1);
        playerAnimator.SetStart();
        playerAnimator.SetSkateRunType();
    }

    public void ToModeBalcony()
    {
        playerAnimator.SetUpperWeight(0);
    }

    public void FromModeParkour()
    {
        skateboard.SetActive(false);
        // Skate layers are zeroed only after the shoot-mode animation length, so the switch back
        // plays first.
        float time = playerAnimator.GetShootModeLength();
        StartCoroutine(SetAnimatorLayer(time));
    }

    public void SetShootModeState()
    {
        playerAnimator.SetShootModeState();
    }

    IEnumerator SetAnimatorLayer(float time)
    {
        yield return new WaitForSeconds(time);
        playerAnimator.SetSkateWeight(0);
        playerAnimator.SetSkateSlideWeight(0);
    }

    public void OnHandRail()
    {
        playerAnimator.SetSkateSlideWeight(1);
        skateAnimator.SetSkateSlideWeight(1);
    }
    public void OffHandRail()
    {
        playerAnimator.SetSkateSlideWeight(0);
        skateAnimator.SetSkateSlideWeight(0);        
    }
    private void EquipWeapon()
    {
        Arsenal.instance.EquipWeapon();
    }

    private void DischargeWeapon()
    {
        Arsenal.instance.DischargeWeapon();
    }

    private void SwitchWeapon()
    {
        // Switching only works with aiming on and while Running.
        if (!GSModuleScore.instance.enableAim)
        {
            return;
        }

        if (status == PlayerStatus.Running)
        {
            Arsenal.instance.SwitchWeapon();
        }
    }

    public void OnStartFire()
    {
        // No firing while paused or while aiming is off, as during reset until the Start status.
        if (Time.timeScale == 0)
            return;

        if (!GSModuleScore.instance.enableAim)
        {
            return;
        }

        Arsenal.instance.equipedWeapon.OnStartFire();
    }

    public void OnStopFire()
    {
        Arsenal.instance.equipedWeapon.OnStopFire();
    }

    public void OnLevelFinal()
    {
        OnStopFire();
        // With the controller off Update skips viewpoint and vertical moves; the lane offset still
        // applies.
        _controller.enabled = false;
        ShooterInput.Instance.AcceptInput = false;
        status = PlayerStatus.Final;
    }

    private void OnApplicationPause(bool bPause)
    {
        MyDebug.Log("OnApplicationPause : " + bPause);
        if (bPause)
        {
            // The pause panel opens only for a living player.
            if (GameScore.Hp > 0)
            {
                GSPanelMain.instance.OnPause(null);
            }
            
            string _deviceId = TalkingDataHelper.GetDeviceId();
            TalkingDataHelper.SetAccount (_deviceId);			
        }
    }
	
    public CharacterController GetCharacterController()
    {
        return _controller;
    }

    public void ResetPosition(float valueZ)
    {
        // Only the y coordinate changes, set to valueZ; x and z stay.
        _transform.position = new Vector3(_transform.position.x, valueZ, _transform.position.z);
    }

    private void OnApplicationFocus(bool focus)
    {
        MyDebug.Log("OnApplicationFocus : " + focus);
    }

    public PlayerAnimator GetPlayerAnimator()
    {
        return playerAnimator;
    }

    public void AccelerateRate()
    {
        playerAnimator.AccelerateRate(2);
    }

    public void DecelerateRate()
    {
        playerAnimator.DecelerateRate(2);
    }

    public bool CanJump()
    {
        // Only a vehicle blocks jumping here; OnJump adds its own state checks.
        return !hasVehicle;
    }

    public bool CanCancelMove()
    {
        return _laneState.CanCancelMove;
    }

    public bool MovingToLane()
    {
        return _laneState.MovingToLane;
    }

    public void SlideRight()
    {
        MoveRelative(SlipStatus.Right);
    }

    public void SlideLeft()
    {
        MoveRelative(SlipStatus.Left);
    }

    public void SetMaterialEffect()
    {
        // Call ReserveMaterial before this so SetMaterialCommon has the original to restore.
        m_skinRenderer.sharedMaterial = materialEffect;
    }

    public void ReserveMaterial()
    {
        materialCommon = m_skinRenderer.sharedMaterial;
    }

    public void SetMaterialCommon()
    {
        m_skinRenderer.material = materialCommon;
    }

    public bool isStarting ()
    {
        return status == PlayerStatus.Idle || status == PlayerStatus.Ready;
    }

    public bool isDeadOrEnd ()
    {
        // ApplyGravity stops adding fall speed in any of these statuses.
        return status == PlayerStatus.Dead || status == PlayerStatus.Final || status == PlayerStatus.Finish;
    }

    public void SetSpecialWeapon(bool value)
    {
        hasSpecialWeapon = value;
    }

    public SlideState slideState
    {
        get { return _slideState; }
    }

    public string VehicleName { get; set; }
    public bool ClearCharge
    {
        get { return clearCharge; }
        set { clearCharge = value; }
    }

    public PlayerInputHandler GetPlayerInput()
    {
        return playerInput;
    }

    public bool GetSpecialWeapon()
    {
        return hasSpecialWeapon;
    }

    public delegate void OnLaneSwitchDelegate(int previousLane, int targetLane);

    /// <summary>
    /// Values are not ordered by flow: Start (1) follows Ready (2), so statuses should not be
    /// compared numerically; SelfStateMachine has cases only for Idle, Ready, Start, Running,
    /// Release, Dead, Finish and Final.
    /// </summary>
    public enum PlayerStatus
    {
        Idle = 0,       
        Start = 1,
        Ready = 2,
        
        Running = 3,
        Firing = 10,
        Jumping = 20,
        Slipping = 25,
        Lane = 30,
        Release = 31,
        Vehicle = 40,        

        Dead = 100,
        Finish = 200,
        Final = 1000
    }

    public enum SlipStatus
    {
        /// <summary>
        /// Cast to int and passed to ComputeTargetLane as a one-lane offset.
        /// </summary>
        Left = -1,
        Right = 1
    }
	
	public bool d_isCharging {get;set;}
	[HideInInspector]
	public bool hasSpecialJump;
	[HideInInspector]
	public bool restartRun = true;
}
