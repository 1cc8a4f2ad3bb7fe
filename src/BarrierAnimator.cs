/*
 * Drives a barrier's Mecanim Animator, swapping clips into it and then steering it through
 * parameters. Awake wraps the component's existing controller in an AnimatorOverrideController. It
 * fills that controller with the inspector clips plus a death clip that SetDeathAnimation picks
 * from Resources by the current weapon, then installs it. The Set* methods only set triggers,
 * bools and integers, and the controller's transitions decide what plays. The Is* queries compare
 * the current layer-0 state hash with precomputed full-path hashes. Awake must run before any
 * other member, since mAnimator is assigned there.
 */
using UnityEngine;

public class BarrierAnimator : MonoBehaviour
{
	const float InitializedAnimatorSpeed = 1f;

	#region Barrier Animations Name

	/// <summary>
	/// These are keys into the override controller, so each must match a clip name used by the
	/// original controller.
	/// </summary>
	private const string kStartAnimation = "Start";

	private const string kIdleAnimation = "Idle";

	private const string kAttackAnimation = "Attack";

	private const string kHitAnimation = "Hit";

	private const string kDeathAnimation = "Death";

	private const string kUpperAnimation = "Frighten";
	
	private const string kDeathAnimationByCharge = "Death 0";
	
	private const string KDeathAnimationByCarrotLeft = "Carrot_Hit";
	
	private const string KDeathAnimationByCarrotRight = "Carrot_Hit 1";
	
	private const string KDeathAnimationByStarLeft = "Star_Hit";
	
	private const string KDeathAnimationByStarRight = "Star_Hit 1";

	#endregion

	#region Barrier Animations Name

	public AnimationClip m_animStart;
	public AnimationClip m_animIdle;
	public AnimationClip m_animBeHit;
	public AnimationClip m_animAttack;
	public AnimationClip m_animDie;
	public AnimationClip m_animDieByCharge;
	public AnimationClip m_animDieByCarrotLeft;
	public AnimationClip m_animDieByCarrotRight;
	public AnimationClip m_animDieByStarLeft;
	public AnimationClip m_animDieByStarRight;
	public AnimationClip m_upperStatus;

	#endregion

	private GameObject barrierModel;

	private Animator mAnimator;
	
	public float animatorRate = 1.5f;

	#region Animator State Configuration

	/// <summary>
	/// Parameter names are hashed once here so each Set* call avoids a string lookup.
	/// </summary>
	private readonly int Death_STATE = Animator.StringToHash("IsKill");
	
	private readonly int Hit_STATE = Animator.StringToHash("IsHit");
	
	private readonly int Attack_STATE = Animator.StringToHash("IsAttack");
	
	private readonly int ForeAnimator_STATE = Animator.StringToHash("ForeAnimator");
	
	private readonly int DeathByCharge_STATE = Animator.StringToHash("IsChargeKill");
	
	private readonly int Frighten_STATE = Animator.StringToHash("IsFrighten");
	
	private readonly int Frighten_STATE1 = Animator.StringToHash("IsFrighten1");

	private readonly int DeathByWeaponCarrot_STATE = Animator.StringToHash("IsWeaponCarrotKill");

	private readonly int DeathByWeaponStar_STATE = Animator.StringToHash("IsWeaponStarKill");

	private readonly int DeathByWeaponPump_STATE = Animator.StringToHash("IsWeaponPumpKill");

	private readonly int DeathByWeaponBubble_STATE = Animator.StringToHash("IsWeaponBubbleKill");

	private readonly int DeathByWeaponCandy_STATE = Animator.StringToHash("IsWeaponCandyKill");

	/// <summary>
	/// Full-path hashes, including the layer prefix, to compare with AnimatorStateInfo.nameHash.
	/// </summary>
	private readonly int DEATH_STATE_NAME = Animator.StringToHash ("Base Layer.Death");

	private readonly int INTRODUCTION_STATE_NAME = Animator.StringToHash ("Base Layer.Start");
	
	private readonly int IDLE_STATE_NAME = Animator.StringToHash ("Base Layer.Idle");

	private readonly int ATTACK_STATE_NAME = Animator.StringToHash ("Base Layer.Attack");
	
	/// <summary>
	/// Index of the layer whose weight SetUpperWeight controls.
	/// </summary>
	private readonly int UPPER_LAYER = 1;

	#endregion

	#region Private helpful Field
	
	/// <summary>
	/// Cleared by the first SetAttack call; nothing in this class sets it back, so the attack
	/// trigger fires at most once per component.
	/// </summary>
	private bool isOnceAttack = true;
	
	/// <summary>
	/// Created once per instance; Awake fills it and then makes it the Animator's controller.
	/// </summary>
	private readonly AnimatorOverrideController aoc = new AnimatorOverrideController ();

	#endregion

	void Awake()
	{
		barrierModel = gameObject;
		if (barrierModel)
        {
			if (null == mAnimator)
			{
				mAnimator = barrierModel.GetComponent<Animator>();
				// The override must be based on the existing controller before any clip is
				// assigned, because the keys refer to that controller's original clips.
				aoc.runtimeAnimatorController = mAnimator.runtimeAnimatorController;

				SetAnimationClip(kStartAnimation, m_animStart);
				SetAnimationClip(kIdleAnimation, m_animIdle);
				SetAnimationClip(kAttackAnimation, m_animAttack);

				SetAnimationClip(kHitAnimation, m_animBeHit);

				// The inspector value is replaced by the weapon-based choice. A null result is
				// skipped by SetAnimationClip, so the Death state keeps its original clip while
				// m_animDie becomes null.
				m_animDie = SetDeathAnimation();

				SetAnimationClip(kDeathAnimation, m_animDie);

				SetAnimationClip(kUpperAnimation, m_upperStatus);
				
				SetAnimationClip(kDeathAnimationByCharge, m_animDieByCharge);
				SetAnimationClip(KDeathAnimationByCarrotLeft, m_animDieByCarrotLeft);
				SetAnimationClip(KDeathAnimationByCarrotRight, m_animDieByCarrotRight);
				SetAnimationClip(KDeathAnimationByStarLeft, m_animDieByStarLeft);
				SetAnimationClip(KDeathAnimationByStarRight, m_animDieByStarRight);

				if (aoc)
                {   
					// Overrides only take effect once the override controller is assigned to the
					// Animator.
					mAnimator.runtimeAnimatorController = aoc;
					mAnimator.speed *= InitializedAnimatorSpeed; 
				}
			}
			if (!mAnimator)
            {   
				Debug.LogError("Can't find player's animator component!");
			}
		}
		else
        {   
			Debug.LogError("Can't find player's model!");
		}
	}

	/// <summary>
	/// Expects a weight from 0 to 1 for layer 1; 0 hides the upper layer and 1 shows it fully.
	/// </summary>
	public void SetUpperWeight(float value)
	{
		mAnimator.SetLayerWeight(UPPER_LAYER, value);
	}
	
	public float GetUpperAnimatorLength()
	{
		float upperLength = mAnimator.GetCurrentAnimatorStateInfo(0).length;
		return upperLength;
	}

	#region Set different animation

	/// <summary>
	/// Picks a death clip from the current weapon and, for carrot and banana, from substrings in
	/// the parent object's name. Any weapon not listed, or a name that matches no branch, returns
	/// null. The carrot and banana branches require a parent transform.
	/// </summary>
	private AnimationClip SetDeathAnimation()
	{
		WeaponType currentWeapon = (WeaponType)Arsenal.instance.GetCurrentWeaponData().id;
		AnimationClip currentWeaponAnimation = null;
		// Random.Range with ints excludes the maximum, so this is 1 or 2 with equal odds, choosing
		// between the two variants.
		int randomHit = Random.Range(1, 3);
		if(currentWeapon == WeaponType.WeaponCarrot)
		{
			string name = transform.parent.gameObject.name;
			if(randomHit == 1)
			{
				// The CookClow_ test must come first because those names also contain Clow_, and
				// the Clow_ branch excludes FlyingClow_ names.
				if(name.Contains("CookClow_"))
					currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Clow1Dart_Dead") as AnimationClip;
				else if(name.Contains("BlackMan_") || name.Contains("Doraemon_") || name.Contains("Smith_"))
					currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/SmithDart_Dead") as AnimationClip;
				else if(name.Contains("Clow_") && !name.Contains("FlyingClow_"))
					currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/ClowDart_Dead") as AnimationClip;
			}
			else
			{
				if(name.Contains("CookClow_"))
					currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Clow1Dart_Dead1") as AnimationClip;
				else if(name.Contains("BlackMan_") || name.Contains("Doraemon_") || name.Contains("Smith_"))
					currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/SmithDart_Dead1") as AnimationClip;
				else if(name.Contains("Clow_") && !name.Contains("FlyingClow_"))
					currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/ClowDart_Dead1") as AnimationClip;
			}
		}
		else if(currentWeapon == WeaponType.WeaponStar || currentWeapon == WeaponType.WeaponNewBanana)
		{
			if(randomHit == 1)
			{
				currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Star_Hit") as AnimationClip;
			}
			else
			{
				currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Star_Hit 1") as AnimationClip;
			}
		}
		else if(currentWeapon == WeaponType.WeaponBanana)
		{
			string name = transform.parent.gameObject.name;
			if(randomHit == 1)
			{
				// Here Clow_ is tested first, so CookClow_ names also take this branch.
				if(name.Contains("Clow_") && !name.Contains("FlyingClow_"))
					currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Clow1Shit_Dead") as AnimationClip;
				else if(name.Contains("BlackMan_") || name.Contains("Doraemon_") || name.Contains("Smith_"))
					currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/SmithShit_Dead") as AnimationClip;
			}
			else
			{
				if(name.Contains("Clow_") && !name.Contains("FlyingClow_"))
					currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Clow1Shit_Dead1") as AnimationClip;
				else if(name.Contains("BlackMan_") || name.Contains("Doraemon_") || name.Contains("Smith_"))
					currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/SmithShit_Dead1") as AnimationClip;
			}
		}
		else if(currentWeapon == WeaponType.WeaponPump)
		{
			// Pump has a single clip and ignores randomHit.
			currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Pump_Hit") as AnimationClip;
		}
		else if(currentWeapon == WeaponType.WeaponBubble)
		{
			if(randomHit == 1)
			{
				currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Bubble_Hit") as AnimationClip;
			}
			else
			{
				currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Bubble1_Hit") as AnimationClip;
			}
		}
		else if(currentWeapon == WeaponType.WeaponCandy)
		{
			if(randomHit == 1)
			{
				currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Candy_Hit") as AnimationClip;
			}
			else
			{
				currentWeaponAnimation = Resources.Load("Animations/BarrierDeath/Candy_Hit1") as AnimationClip;
			}
		}

		return currentWeaponAnimation;
	}

	public void SetHit()
	{
		mAnimator.SetTrigger(Hit_STATE);
	}

	public void SetFrighten()
	{
		mAnimator.SetTrigger(Frighten_STATE);
	}
	
	public void SetAnotherFrighten()
	{
		mAnimator.SetTrigger(Frighten_STATE1);
	}

	public void SetDead()
	{
		mAnimator.SetBool(Death_STATE, true);
	}

	public void SetDeadByCharge()
	{
		mAnimator.SetBool(DeathByCharge_STATE, true);
	}

	public void SetAttack()
	{
		if (isOnceAttack)
        {
			mAnimator.SetTrigger (Attack_STATE);
			isOnceAttack = false;
		}
	}

	public void SetIdle()
	{
		mAnimator.SetBool(ForeAnimator_STATE, true);	
	}

	/// <summary>
	/// Plays nothing itself. It returns the length of the introduction state if layer 0 is in it
	/// right now, otherwise 0.
	/// </summary>
	public float PlayForeAnimator()
	{   
		if(mAnimator.GetCurrentAnimatorStateInfo(0).nameHash == INTRODUCTION_STATE_NAME)
        {
			return mAnimator.GetCurrentAnimatorStateInfo(0).length;
		}
		return 0;
	}
	
	#endregion
	
	//Determine the current animation
	public bool IsInto()
	{
		// A zero hash is treated the same as being in the introduction.
		if(mAnimator.GetCurrentAnimatorStateInfo(0).nameHash == 0)
			return true;
		return mAnimator.GetCurrentAnimatorStateInfo(0).nameHash == INTRODUCTION_STATE_NAME;
	}

	public bool IsAttacking()
	{
		return mAnimator.GetCurrentAnimatorStateInfo(0).nameHash == ATTACK_STATE_NAME;
	}
	
	public bool HasChargeAnimation()
	{
		if(m_animDieByCharge != null)
			return true;
		return false;
	}
	
	public bool IsDying()
	{
		// Any layer-0 transition counts as dying.
		if(mAnimator.IsInTransition(0))
			return true;
		AnimatorStateInfo state = mAnimator.GetCurrentAnimatorStateInfo(0);
		// Returns false only when the Death state has played past its end. Example: normalizedTime
		// 0.6 gives true and 1.2 gives false. Any state other than Death also returns true.
		if(state.nameHash == DEATH_STATE_NAME && state.normalizedTime > 1f)
			return false;
		return true;
	}
	
	public bool IsIdle()
	{
		return mAnimator.GetCurrentAnimatorStateInfo(0).nameHash ==IDLE_STATE_NAME;
	}

    public bool IsAttackLoop()
    {
        return m_animAttack != null && m_animAttack.wrapMode == WrapMode.Loop;
    }
	
	/// <summary>
	/// Set the animation clip to the Animator Override Controller
	/// </summary>
	private void SetAnimationClip(string animationName, AnimationClip clip)
	{
		// A null clip is skipped, so that state keeps the controller's original clip.
		if (clip)
        {
			aoc[animationName] = clip;
		}
	}
	
	private int SetDeadMirror()
	{
		// Returns 1 or 2, since the int maximum is excluded; the value selects one of two mirrored
		// death variants.
		int deathMirror = Random.Range(1, 3);
		return deathMirror;
	}
	
	public void SetDeadByWeaponCarrot()
	{
		int deathMirror = SetDeadMirror();
		mAnimator.SetInteger(DeathByWeaponCarrot_STATE, deathMirror);
	}

	public void SetDeadByWeaponStar()
	{
		int deathMirror = SetDeadMirror();
		mAnimator.SetInteger(DeathByWeaponStar_STATE, deathMirror);
	}

	public void SetDeadByWeaponBanana()
	{
		int deathMirror = SetDeadMirror();
		// Banana kills set the same integer parameter as carrot kills.
		mAnimator.SetInteger(DeathByWeaponCarrot_STATE, deathMirror);
	}

	public void SetDeadByWeaponPump()
	{
		// Pump kills use a bool instead of a random variant, which matches the single pump clip.
		mAnimator.SetBool(DeathByWeaponPump_STATE, true);
	}

	public void SetDeadByWeaponBubble()
	{
		int deathMirror = SetDeadMirror();
		mAnimator.SetInteger(DeathByWeaponBubble_STATE, deathMirror);
	}

	public void SetDeadByWeaponCandy()
	{
		int deathMirror = SetDeadMirror();
		mAnimator.SetInteger(DeathByWeaponCandy_STATE, deathMirror);
	}
}
