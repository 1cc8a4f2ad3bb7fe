/*
 * Plays a barrier's legacy animations through a cached Animation component, in one of two modes
 * set by m_fusionPoint. With a fusion point, Awake puts each clip on its own layer with weight 1
 * and disables it, so the On* methods blend clips by switching states on and off. Attack, fire and
 * cast are limited to the fusion point's hierarchy through mixing transforms. Without a fusion
 * point, the states keep their defaults and the methods fall back to Play and CrossFade. Awake
 * must run before any other member, since every method reads _animation.
 */
using UnityEngine;

[AddComponentMenu("Barrier/Barrier Animation")]
public class BarrierAnimation : MonoBehaviour
{
	#region member property

	// target transform to mix animation
	public Transform m_fusionPoint;

	/// <summary>
	/// Every state is fetched from the Animation component by the clip's name, so each assigned
	/// clip must also be in that component's clip list.
	/// </summary>
	public AnimationClip m_animIdle;
	public AnimationClip m_animBeHit;
	public AnimationClip m_animAttack;
	public AnimationClip m_animFire;
	public AnimationClip m_animCast;
	public AnimationClip m_animDie;
	public AnimationClip m_animAway;
	public AnimationClip m_animInto;
	public AnimationClip m_animKiss;
	public AnimationClip m_animKissLoop;
	public AnimationClip m_aniRun;
    private Animation _animation;

    /// <summary>
    /// Speed multiplier applied to the run, into and idle states; OnInto also divides by it, so it
    /// must be positive for that duration to mean anything.
    /// </summary>
    public float AnimationRate = 1.0f;

	#endregion

	void Awake()
	{   
        _animation = animation;
        
        // Layer plan when a fusion point exists: idle 0, run 1, into 2, attack/fire/cast 3, hit 4,
        // die 5. Higher layers take precedence over lower ones where both animate the same bones.
        if (m_fusionPoint != null)
        {
			if (m_aniRun != null)
			{
				_animation[m_aniRun.name].layer = 1;
				_animation[m_aniRun.name].weight = 1.0f;
				_animation[m_aniRun.name].enabled = false;
			}
			
            if (m_animInto != null)
            {
                _animation[m_animInto.name].layer = 2;
                _animation[m_animInto.name].weight = 1.0f;
                _animation[m_animInto.name].enabled = false;
            }

            if (m_animIdle != null)
            {
                _animation[m_animIdle.name].layer = 0;
                _animation[m_animIdle.name].weight = 1.0f;
                _animation[m_animIdle.name].enabled = false;
            }
            
            if (m_animAttack != null)
            {
                _animation[m_animAttack.name].layer = 3;
			    _animation[m_animAttack.name].weight = 1.0f;
                _animation[m_animAttack.name].blendMode = AnimationBlendMode.Blend;
                // AddMixingTransform limits this state to the fusion point and its children, so
                // the rest of the body keeps the lower layers' motion.
                _animation[m_animAttack.name].AddMixingTransform(m_fusionPoint);
                _animation[m_animAttack.name].enabled = false;
            }
            // Uses Unity's Object-to-bool conversion, which acts as the null test the other blocks
            // write out.
            if (m_animBeHit)
            {
                _animation[m_animBeHit.name].layer = 4;
                _animation[m_animBeHit.name].weight = 1.0f;
                _animation[m_animBeHit.name].blendMode = AnimationBlendMode.Blend;
                _animation[m_animBeHit.name].AddMixingTransform(m_fusionPoint);
                _animation[m_animBeHit.name].enabled = false;
            }

            if (m_animFire != null)
            {
                _animation[m_animFire.name].layer = 3;
                _animation[m_animFire.name].weight = 1.0f;
                _animation[m_animFire.name].blendMode = AnimationBlendMode.Blend;
                _animation[m_animFire.name].AddMixingTransform(m_fusionPoint);
                _animation[m_animFire.name].enabled = false;
            }
            
            if (m_animCast != null)
            {
                _animation[m_animCast.name].layer = 3;
			    _animation[m_animCast.name].weight = 1.0f;
                _animation[m_animCast.name].blendMode = AnimationBlendMode.Blend;
                _animation[m_animCast.name].AddMixingTransform(m_fusionPoint);
                _animation[m_animCast.name].enabled = false;
            }
            
            if (m_animDie != null)
            {
                _animation[m_animDie.name].layer = 5;
                _animation[m_animDie.name].weight = 1.0f;
                _animation[m_animDie.name].enabled = false;
            }
        }
	}


    void Update()
    { 
    }

	public bool isPlaying
	{
		get
		{
			return _animation.isPlaying;
		}
	}

	public void OnStop()
	{
		_animation.Stop();
	}

	public void OnRun()
	{
		if(m_aniRun == null)
			return;
			
		// Enabling the state lets it blend on its own layer over idle; Play would stop the other
		// states on the same layer instead.
		if (m_fusionPoint != null)
		{
			_animation[m_aniRun.name].weight = 1.0f;
			_animation[m_aniRun.name].enabled = true;
		}
		else
		{
			_animation.Play(m_aniRun.name);
		}
		
		// Speed is set after either path so both modes run at AnimationRate.
		_animation[m_aniRun.name].speed= AnimationRate;	
	}
	
    /// <summary>
    /// Returns the seconds the into clip takes at the current rate, or 0 when there is none.
    /// Example: a 2 s clip at AnimationRate 2 gives 1 s.
    /// </summary>
    public float OnInto()
    {
        if (m_animInto == null)
            return 0;

		if (m_fusionPoint != null)
		{
            // Only enables the state and relies on the weight of 1 set in Awake.
            _animation[m_animInto.name].enabled = true;
		}
		else
		{
			_animation.Play(m_animInto.name);
		}
        _animation[m_animInto.name].speed = AnimationRate;
        return _animation[m_animInto.name].length / AnimationRate;
    }

    public void OnIdle()
    {
        if (m_fusionPoint != null)
        {
            if (null != m_animIdle)
            {
                _animation[m_animIdle.name].weight = 1.0f;
                _animation[m_animIdle.name].enabled = true;
            }
        }
        else if (null != m_animIdle)
        {
            _animation.Play(m_animIdle.name);
        }

        // The speed is set outside both branches so it also applies when idle is only enabled on
        // layer 0.
        if (null != m_animIdle)
        {
            _animation[m_animIdle.name].speed= AnimationRate;	
        }
    }

    public bool IsAttackLoop()
    {
        return m_animAttack != null && m_animAttack.wrapMode == WrapMode.Loop;
    }

    /// <summary>
    /// Shared by attack, fire and cast. It cross-fades in both modes; with a fusion point these
    /// clips share layer 3, so the fade only replaces the other layer-3 clip.
    /// </summary>
    private void OnAttack(AnimationClip clip)
    {   
        if (clip == null)
            return;
        _animation.CrossFade(clip.name);
    }

    public void OnAttack()
    {
        OnAttack(m_animAttack);
    }

    public void OnFire()
    {
        OnAttack(m_animFire);
    }

    public void OnCast()
    {
        OnAttack(m_animCast);
    }
	
	/// <summary>
	/// Does nothing without a fusion point. Otherwise it enables the layer-4 hit state over
	/// whatever is playing.
	/// </summary>
	public void OnDamage()
	{
		if (m_fusionPoint != null)
        {
            _animation[m_animBeHit.name].enabled = true;
		}
	}

	public void OnDie()
	{
		if (m_fusionPoint != null)
		{
			// A die clip that plays once first turns off every other state, so only the death pose
			// remains when it ends.
			if (m_animDie.wrapMode == WrapMode.Once)
			{
				DisableOthers();
			}
            _animation[m_animDie.name].enabled = true;
		}
		else
		{
            _animation.CrossFade(m_animDie.name, 0.1f);
		}
	}
    /// <summary>
    /// Ignores the fusion mode: it sets the speed and cross-fades over zero seconds, so the switch
    /// is immediate.
    /// </summary>
    public void OnDie(float speed)
    {
        _animation[m_animDie.name].speed = speed;
        _animation.CrossFade(m_animDie.name, 0f);
    }
	public void OnAway()
	{
        _animation.CrossFade(m_animAway.name, 0.1f);
    }
	
	public bool IsInto()
	{
        return _animation.IsPlaying(m_animInto.name);
	}

    public bool IsAttacking()
    {
        return _animation.IsPlaying(m_animAttack.name);
    }

    public bool IsDying()
    {
        return _animation.IsPlaying(m_animDie.name);
    }
    
    public void OnKiss()
    {
        _animation.Play(m_animKiss.name);
        // The loop clip is queued to start once the kiss clip completes. IsKissing checks only the
        // first clip, so it returns false during the loop.
        _animation.CrossFadeQueued(m_animKissLoop.name, 0.1f);
    }

    public bool IsKissing()
    {
        return _animation.IsPlaying(m_animKiss.name);
    }
	
	/// <summary>
	/// Disables every state except die; OnDie calls it right before enabling die.
	/// </summary>
	private void DisableOthers()
	{
        if (m_animIdle != null)
        {
            _animation[m_animIdle.name].enabled = false;
        }
        if (m_animBeHit != null)
        {
            _animation[m_animBeHit.name].enabled = false;
        }
        if (m_animAttack != null)
        {
            _animation[m_animAttack.name].enabled = false;
        }
        if (m_animCast != null)
        {
            _animation[m_animCast.name].enabled = false;
        }
        if (m_animFire != null)
        {
            _animation[m_animFire.name].enabled = false;
        }
        if (m_animAway != null)
        {
            _animation[m_animAway.name].enabled = false;
        }
        if (m_animInto != null)
        {
            _animation[m_animInto.name].enabled = false;
        }
        if (m_animKiss != null)
        {
            _animation[m_animKiss.name].enabled = false;
        }
        if (m_animKissLoop != null)
        {
            _animation[m_animKissLoop.name].enabled = false;
        }
		if (m_aniRun != null)
		{
			_animation[m_aniRun.name].enabled = false;
		}
	}
}
