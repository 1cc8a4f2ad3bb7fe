/*
 * Drives the player's Mecanim Animator through hashed parameters and layer weights. Some values
 * are mirrored onto an optional adornment Animator and an AdornmentAnimator component. OnEnable
 * looks up both Animators. The Set methods write bools, triggers, floats and layer weights, and
 * the Is methods compare the current layer-0 state with hashed state paths. ClearAllStates resets
 * every bool and trigger this class sets on the player Animator except relive, then recomputes the
 * run type from the current weapon and map.
 */
using UnityEngine;

/// <summary>
/// Player-Animator
/// 
/// </summary>
public class PlayerAnimator : MonoBehaviour
{
	/// <summary>
	/// Trigger on the adornment Animator, fired by SetUpperWeight.
	/// </summary>
	private const string kUseSkill = "IsSkill";
	
	public GameObject playerModel;
	public GameObject adornmentModel;
	
	private Animator mPlayerAnimator;
	private Animator mAdornmentAnimator;
	
	private readonly int JUMP_STATE = Animator.StringToHash("IsJump");
	
	/// <summary>
	/// State-path hashes like this one are compared with the nameHash of the current layer-0 state
	/// by IsJump, IsRun, IsShoot and IsDead; the other hashes name parameters.
	/// </summary>
	private readonly int JUMP_STATE_NAME_1 = Animator.StringToHash("JumpRunShoot.JumpPartI");

	private readonly int WEAPON_STATE = Animator.StringToHash("Weapon");
	
	private readonly int RUN_STATE = Animator.StringToHash("IsRun");

	private readonly int RUN_STATE_NAME = Animator.StringToHash("Base Layer.Run");
	
	private readonly int SHOOT_STATE = Animator.StringToHash("IsShoot");
	
	private readonly int SHOOT_STATE_NAME = Animator.StringToHash("Base Layer.RunShoot1");
	
	private readonly int END_STATE = Animator.StringToHash("IsEnd");
	
	private readonly int LAND_STATE = Animator.StringToHash("IsLand");
	
	private readonly int LEFT_STATE = Animator.StringToHash("IsRunLeft");
	
	private readonly int RIGHT_STATE = Animator.StringToHash("IsRunRight");
	
	private readonly int BUMP_STATE = Animator.StringToHash("IsBump");
	
	private readonly int RELIVE_STATE = Animator.StringToHash("IsRelive");
	
	private readonly int SLIDE_STATE = Animator.StringToHash("IsSlide");
	
	private readonly int Death_STATE = Animator.StringToHash("IsKill");
	
	private readonly int Death_STATE_NAME = Animator.StringToHash("Base Layer.Killed");
	
	private readonly int Hit_STATE = Animator.StringToHash("IsHit");
	
	private readonly int START_STATE = Animator.StringToHash("IsStart");
	
	private readonly int JUMPHIGH_STATE = Animator.StringToHash("IsJumpHigh");
	
	private readonly int IDLE_STATE = Animator.StringToHash("IsIdle");
	
	private readonly int ToSHOOTMODE_STATE = Animator.StringToHash("IsToShootMode");
	
	public readonly int RUNTYPE_STATE = Animator.StringToHash("RunType");
	
	/// <summary>
	/// Layer indices 1 to 3 belong to the player Animator, while SKATEADORMENT_LAYER indexes the
	/// adornment Animator.
	/// </summary>
	private readonly int SKILL_LAYER = 1/*Use Skill Layer id*/;
	
	private readonly int SKATE_LAYER = 2/*Use SkatingLayer id*/;
	
	private readonly int SKATEADORMENT_LAYER = 1;
	
	private readonly int SKATESLIDE_LAYER = 3;
	
	void OnEnable()
	{
		GetAnimator(playerModel, ref mPlayerAnimator);
	}
	
	/// <summary>
	/// The Animator is fetched only while the reference is still null, so repeated OnEnable calls
	/// keep the cached one. A missing model or component is logged, not thrown. The adornment
	/// Animator is looked up here whichever model is passed.
	/// </summary>
	void GetAnimator(GameObject model, ref Animator animator)
	{
		if (model)
		{
			if (null == animator)
			{
				animator = model.GetComponent<Animator>();
			}
			
			if (!animator)
			{
				Debug.LogError("Can't find player's animator component!");
			}
		
		}
		else
		{
			Debug.LogError("Can't find player's model!");
		}
		
		if (adornmentModel && null == mAdornmentAnimator)
		{
			mAdornmentAnimator = adornmentModel.GetComponent<Animator>();
		}
	}

	public void ClearAllStates()
	{
		SetRun(false);
		SetEnd(false);
		SetRunShoot(false);
		SetLand(false);
		SetBump(false);
		SetDeath(false);
		SetSlide(false);
		SetIdle(false);
		SetRunType();
		
		mPlayerAnimator.ResetTrigger(JUMP_STATE);
		mPlayerAnimator.ResetTrigger(LEFT_STATE);
		mPlayerAnimator.ResetTrigger(RIGHT_STATE);
		mPlayerAnimator.ResetTrigger(Hit_STATE);
		mPlayerAnimator.ResetTrigger(START_STATE);
		mPlayerAnimator.ResetTrigger(JUMPHIGH_STATE);
		mPlayerAnimator.ResetTrigger(ToSHOOTMODE_STATE);
		
	}

	public void SetUpperWeight(float value)
	{
		mPlayerAnimator.SetLayerWeight(SKILL_LAYER, value);
		// Any non-zero weight fires the adornment skill trigger, so raising the weight over
		// several calls fires it each time.
		if (mAdornmentAnimator && value != 0.0f)
		{
			mAdornmentAnimator.SetTrigger(kUseSkill);
		}
	}

	public void SetSkateWeight(float value)
	{
		mPlayerAnimator.SetLayerWeight(SKATE_LAYER, value);
		if (null != mAdornmentAnimator)
		{
			mAdornmentAnimator.SetLayerWeight(SKATEADORMENT_LAYER, value);
		}
	}

	public void SetSkateRunType()
	{
	}

	public void SetSkateSlideWeight(float value)
	{
		mPlayerAnimator.SetLayerWeight(SKATESLIDE_LAYER, value);
	}

	public void SetWeaponBlend(float weaponTypeId)
	{
		mPlayerAnimator.SetFloat(WEAPON_STATE, weaponTypeId);
	}

	public float GetWeaponBlend()
	{
		return mPlayerAnimator.GetFloat(WEAPON_STATE);
	}

	public void SetStart()
	{
		mPlayerAnimator.SetTrigger(START_STATE);
	}
	
	public void ResetStart()
	{
		mPlayerAnimator.ResetTrigger(START_STATE);
	}

	public void SetJump()
	{
		SetSlide(false);
		mPlayerAnimator.SetTrigger(JUMP_STATE);
		
	}
	
	public void SetJumpHigh()
	{
		SetSlide(false);
		mPlayerAnimator.SetTrigger(JUMPHIGH_STATE);
	}

	public bool GetJump()
	{
		return false;
	}
	
	public bool IsJump()
	{
		var stateinfo = mPlayerAnimator.GetCurrentAnimatorStateInfo(0);
		return stateinfo.nameHash == JUMP_STATE_NAME_1;
	}
	
	public void SetRun(bool value)
	{
		mPlayerAnimator.SetBool(RUN_STATE, value);
	}
	
	public void SetRunType()
	{
		// On LandscapeScroll maps the run type is always 1, whatever the weapon. Otherwise banana
		// or no weapon gives 3, carrot gives 2 and any other weapon gives 0. For example, a carrot
		// on a LandscapeScroll map gives 1.
		WeaponType _weaponType =  (WeaponType)Arsenal.instance.GetCurrentWeaponData().id;
        
		if ( MapManager.Share.MapWorldType == WorldType.LandscapeScroll)
		{
			 mPlayerAnimator.SetFloat(RUNTYPE_STATE, 1f);
		}
		else if (_weaponType == WeaponType.WeaponBanana ||_weaponType == WeaponType.Null) 
		{
			mPlayerAnimator.SetFloat(RUNTYPE_STATE, 3f);
		}
		else if(_weaponType == WeaponType.WeaponCarrot)
		{
			mPlayerAnimator.SetFloat(RUNTYPE_STATE, 2f);
		}
		else
		{
			mPlayerAnimator.SetFloat(RUNTYPE_STATE, 0f);

		}
	}

	public bool IsRun()
	{
		var stateinfo = mPlayerAnimator.GetCurrentAnimatorStateInfo(0);
		return stateinfo.nameHash == RUN_STATE_NAME;
	}
	
	public void SetRunShoot(bool value)
	{
		mPlayerAnimator.SetBool(SHOOT_STATE, value);
		// Shooting turns off the run bool, but clearing shooting does not turn running back on.
		if (value)
		{
			SetRun(false);
		}
	}
	
	public bool IsShoot()
	{
		var stateinfo = mPlayerAnimator.GetCurrentAnimatorStateInfo(0);
		return stateinfo.nameHash == SHOOT_STATE_NAME;
	}
	
	public void SetEnd(bool value)
	{
		mPlayerAnimator.SetBool(END_STATE, value);
	}
	
	public void SetLand(bool value)
	{
		mPlayerAnimator.SetBool(LAND_STATE, value);
	}

	public void SetLeft()
	{
		mPlayerAnimator.SetTrigger(LEFT_STATE);
	}
	
	public void SetRight()
	{
		mPlayerAnimator.SetTrigger(RIGHT_STATE);
	}
	
	public void SetBump(bool value)
	{
		mPlayerAnimator.SetBool(BUMP_STATE, value);
	}

	public void SetSlide(bool value)
	{
		mPlayerAnimator.SetBool(SLIDE_STATE, value);
		// The slide flag is forwarded to an AdornmentAnimator on the same GameObject when one
		// exists.
		if (null != base.gameObject.GetComponent<AdornmentAnimator>())
		{
			base.gameObject.GetComponent<AdornmentAnimator>().SetSkateSliderWeight(value);
		}
	}
	
	public bool IsSlide()
	{
		return mPlayerAnimator.GetBool(SLIDE_STATE);
	}

	public void SetDeath(bool value)
	{
		// Trace for true: ClearAllStates calls SetDeath(false), which clears the kill bool. Only
		// afterwards does the last line set it to true, so moving that line before ClearAllStates
		// would leave it false.
		SetSlide(false);
		SetUpperWeight(0.0f);
		
		if (value)
		{
			ClearAllStates();
		}
		
		mPlayerAnimator.SetBool(Death_STATE, value);
	}
	
	public void SetRelive(bool value)
	{
		mPlayerAnimator.SetBool(RELIVE_STATE, value);
	}
	
	public void SetHit()
	{
		mPlayerAnimator.SetTrigger(Hit_STATE);
	}
	
	public void SetShootModeState()
	{
		mPlayerAnimator.SetTrigger(ToSHOOTMODE_STATE);
	}
	
	public void SetIdle(bool flag)
	{
		mPlayerAnimator.SetBool(IDLE_STATE, flag);
	}
	
	public float GetShootModeLength()
	{
		// Length of the current state on the skate layer (2), not layer 0.
		return mPlayerAnimator.GetCurrentAnimatorStateInfo(SKATE_LAYER).length;
	}
	
	public bool IsDead()
	{
		// Returns false during any layer-0 transition. Otherwise it returns true only once Killed
		// has played past one full cycle, meaning normalizedTime is above 1.
		if (IsTransition())
		{
			return false;
		}
		
		var stateinfo = mPlayerAnimator.GetCurrentAnimatorStateInfo(0);
		if (stateinfo.nameHash == Death_STATE_NAME
		    && stateinfo.normalizedTime > 1.0f)
		{
			return true;
		}
		return false;
	}

	public bool IsTransition()
	{
		return mPlayerAnimator.IsInTransition(0);
	}
	
	public void AccelerateRate(float rate)
	{
		// Multiplies the overall speed, and DecelerateRate divides by the same rate. Calling both
		// with 2 brings 1.0 back to 1.0; unmatched calls accumulate.
		mPlayerAnimator.speed *= rate;
	}
	
	public void DecelerateRate(float rate)
	{
		mPlayerAnimator.speed /= rate;
	}
}
