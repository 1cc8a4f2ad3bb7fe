/*
 * Sets up and drives legacy Animation clips for the player in three modes: running (RunnerGroup),
 * vehicle (VehicleGroup) and flying (FlyingGroup). Each mode is an array, and the action methods
 * index it by the id they receive. Awake caches the Animation component, puts each clip on a layer
 * at full weight and disables it, so only the base run clip starts enabled. The action methods
 * then play, cross-fade, enable or stop clips by name. StopAll disables every state before dying,
 * jumping up, leaving flight or stopping. Awake must run before any action method, because all of
 * them use the cached component.
 */
using UnityEngine;

[AddComponentMenu("Player/Player Animation")]
public class PlayerAnimation : MonoBehaviour
{
	/// <summary>
	/// Transform passed to AddMixingTransform for the runner run, fire, hit and bump clips, so
	/// those clips animate only this transform and its children.
	/// </summary>
	public Transform m_fusionPoint;

	/// <summary>
	/// Base run clip, placed on layer 1 and enabled in Awake. OnAccelerate and OnDecelerate change
	/// this clip's speed, not the speed of the per-group run clip.
	/// </summary>
	public AnimationClip m_animRun;
	public RunnerGroup[] m_runnerGroup;

	public AnimationClip m_animJumpUp;

	public VehicleGroup[] m_vehicleGroup;

	public FlyingGroup[] m_flyingGroup;

	[System.Serializable]
	public class RunnerGroup
	{
		public AnimationClip m_animIdle;
		public AnimationClip m_animStart;
		public AnimationClip m_animRun;
		public AnimationClip m_animFire;
		public AnimationClip m_animFireOff;
		public AnimationClip m_animFireBoth;
		public AnimationClip m_animHit;
		public AnimationClip m_animBump;
		public AnimationClip m_animDie;
		
		/// <summary>
		/// Layers used here: run 3, fire and fire-off 4, hit and bump 5, and idle, start and die 6.
		/// In the legacy system a higher layer takes precedence over lower ones. Every clip except
		/// m_animFireOff is looked up by name with no null check, so each must be assigned and
		/// present on the component.
		/// </summary>
		public void Initialize(Animation _animation, Transform fusionPoint)
		{
			_animation[m_animIdle.name].layer = 6;
			_animation[m_animIdle.name].weight = 1.0f;
			_animation[m_animIdle.name].enabled = false;

			_animation[m_animStart.name].layer = 6;
			_animation[m_animStart.name].weight = 1.0f;
			_animation[m_animStart.name].enabled = false;

			_animation[m_animRun.name].layer = 3;
			_animation[m_animRun.name].weight = 1.0f;
			// This group's run clip plays at one and a half times its authored speed,
			// independently of the base run clip.
			_animation[m_animRun.name].speed = 1.5f;
			_animation[m_animRun.name].blendMode = AnimationBlendMode.Blend;
			// Blend mode plus the mixing transform limits this clip to the bones under the fusion
			// point. It then combines with lower-layer clips on the rest of the body instead of
			// replacing them.
			_animation[m_animRun.name].AddMixingTransform(fusionPoint);
			_animation[m_animRun.name].enabled = false;

			_animation[m_animFire.name].layer = 4;
			_animation[m_animFire.name].weight = 1.0f;
			_animation[m_animFire.name].blendMode = AnimationBlendMode.Blend;
			_animation[m_animFire.name].AddMixingTransform(fusionPoint);
			_animation[m_animFire.name].enabled = false;

			// The fire-off clip is optional: a null clip is skipped here, in Stop and in the
			// fire-off action methods.
			if (null != m_animFireOff)
			{
				_animation[m_animFireOff.name].layer = 4;
				_animation[m_animFireOff.name].weight = 1.0f;
				_animation[m_animFireOff.name].blendMode = AnimationBlendMode.Blend;
				_animation[m_animFireOff.name].AddMixingTransform(fusionPoint);
				_animation[m_animFireOff.name].enabled = false;
			}

			_animation[m_animHit.name].layer = 5;
			_animation[m_animHit.name].weight = 1.0f;
			_animation[m_animHit.name].blendMode = AnimationBlendMode.Blend;
			_animation[m_animHit.name].AddMixingTransform(fusionPoint);
			_animation[m_animHit.name].enabled = false;

			_animation[m_animBump.name].layer = 5;
			_animation[m_animBump.name].weight = 1.0f;
			_animation[m_animBump.name].blendMode = AnimationBlendMode.Blend;
			_animation[m_animBump.name].AddMixingTransform(fusionPoint);
			_animation[m_animBump.name].enabled = false;

			_animation[m_animDie.name].layer = 6;
			_animation[m_animDie.name].weight = 1.0f;
			_animation[m_animDie.name].enabled = false;
		}

		/// <summary>
		/// Disables each state of this group; StopAll calls it for every group in the array.
		/// </summary>
		public void Stop(Animation _animation)
		{
			_animation[m_animIdle.name].enabled = false;
			_animation[m_animStart.name].enabled = false;
			_animation[m_animRun.name].enabled = false;
			_animation[m_animFire.name].enabled = false;
			
			if (null != m_animFireOff)
			{
				_animation[m_animFireOff.name].enabled = false;
			}
			
			_animation[m_animHit.name].enabled = false;
			_animation[m_animBump.name].enabled = false;
			_animation[m_animDie.name].enabled = false;
		}
	}

	[System.Serializable]
	public class VehicleGroup
	{
		public AnimationClip m_animDrive;
		public AnimationClip m_animStart;
		public AnimationClip m_animHit;
		public AnimationClip m_animEnd;
		public AnimationClip m_animDie;

		/// <summary>
		/// Every vehicle clip sits on layer 8 at full weight, above all runner layers, and starts
		/// disabled. No mixing transform is added, so these clips are not limited to the fusion
		/// point's bones.
		/// </summary>
		public void Initialize(Animation _animation, Transform fusionPoint)
		{
			_animation[m_animDrive.name].layer = 8;
			_animation[m_animDrive.name].weight = 1.0f;
			_animation[m_animDrive.name].enabled = false;

			_animation[m_animStart.name].layer = 8;
			_animation[m_animStart.name].weight = 1.0f;
			_animation[m_animStart.name].enabled = false;

			_animation[m_animHit.name].layer = 8;
			_animation[m_animHit.name].weight = 1.0f;
			_animation[m_animHit.name].enabled = false;

			_animation[m_animEnd.name].layer = 8;
			_animation[m_animEnd.name].weight = 1.0f;
			_animation[m_animEnd.name].enabled = false;

			_animation[m_animDie.name].layer = 8;
			_animation[m_animDie.name].weight = 1.0f;
			_animation[m_animDie.name].enabled = false;
		}

		public void Stop(Animation _animation)
		{
			_animation[m_animDrive.name].enabled = false;
			_animation[m_animStart.name].enabled = false;
			_animation[m_animHit.name].enabled = false;
			_animation[m_animEnd.name].enabled = false;
			_animation[m_animDie.name].enabled = false;
		}
	}

	[System.Serializable]
	public class FlyingGroup
	{
		public AnimationClip m_animFlying;
		public AnimationClip m_animStart;
		public AnimationClip m_animHit;
		public AnimationClip m_animEnd;
		public AnimationClip m_animDie;

		/// <summary>
		/// The flying loop goes on layer 1, beneath the layer-8 start, hit, end and die clips. That
		/// lets OnFlyingStart enable it while the start clip plays above it.
		/// </summary>
		public void Initialize(Animation _animation, Transform fusionPoint)
		{
			_animation[m_animFlying.name].layer = 1;
			_animation[m_animFlying.name].weight = 1.0f;
			_animation[m_animFlying.name].enabled = false;
			
			_animation[m_animStart.name].layer = 8;
			_animation[m_animStart.name].weight = 1.0f;
			_animation[m_animStart.name].enabled = false;

			_animation[m_animHit.name].layer = 8;
			_animation[m_animHit.name].weight = 1.0f;
			_animation[m_animHit.name].enabled = false;

			_animation[m_animEnd.name].layer = 8;
			_animation[m_animEnd.name].weight = 1.0f;
			_animation[m_animEnd.name].enabled = false;

			_animation[m_animDie.name].layer = 8;
			_animation[m_animDie.name].weight = 1.0f;
			_animation[m_animDie.name].enabled = false;
		}

		public void Stop(Animation _animation)
		{
			_animation[m_animFlying.name].enabled = false;
			_animation[m_animStart.name].enabled = false;
			_animation[m_animEnd.name].enabled = false;
			_animation[m_animDie.name].enabled = false;
		}
	}

	private Animation _animation;

	void Awake()
	{
		_animation = animation;
		// Only the base run clip starts enabled; jump-up goes on layer 8 and waits for OnJumpUp.
		_animation[m_animRun.name].layer = 1;
		_animation[m_animRun.name].weight = 1.0f;
		_animation[m_animRun.name].enabled = true;

		_animation[m_animJumpUp.name].layer = 8;
		_animation[m_animJumpUp.name].weight = 1.0f;
		_animation[m_animJumpUp.name].enabled = false;

		// Every element of all three arrays is initialised with the same fusion point.
		foreach (RunnerGroup runner in m_runnerGroup)
		{
			runner.Initialize(_animation, m_fusionPoint);
		}

		foreach (VehicleGroup vehicle in m_vehicleGroup)
		{
			vehicle.Initialize(_animation, m_fusionPoint);
		}

		foreach (FlyingGroup flying in m_flyingGroup)
		{
			flying.Initialize(_animation, m_fusionPoint);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Disables the base run, jump-up and every group's states, so the caller can then play the
	/// single clip that should remain.
	/// </summary>
	void StopAll()
	{
		_animation[m_animRun.name].enabled = false;
		_animation[m_animJumpUp.name].enabled = false;

		foreach (RunnerGroup runner in m_runnerGroup)
		{
			runner.Stop(_animation);
		}
		
		foreach (VehicleGroup vehicle in m_vehicleGroup)
		{
			vehicle.Stop(_animation);
		}
		
		foreach (FlyingGroup flying in m_flyingGroup)
		{
			flying.Stop(_animation);
		}
	}

	#region PLAYER ACTION
	public void OnIdle(int id)
	{
		// The id must be a valid index into m_runnerGroup; vehicle and flying ids below index
		// their own arrays the same way.
		_animation.Play(m_runnerGroup[id].m_animIdle.name);
	}
	
	public void OnStart(int id)
	{
		// Fades in the layer-6 start clip over 0.1 seconds. At the same time it enables the group
		// run clip (layer 3) and base run clip (layer 1) beneath it, so running is already under
		// way when the start clip ends.
		_animation.CrossFade(m_runnerGroup[id].m_animStart.name, 0.1f);
		_animation[m_runnerGroup[id].m_animRun.name].enabled = true;
		_animation[m_animRun.name].enabled = true;
	}
	
	public void OnRun(int id)
	{
		_animation[m_animRun.name].enabled = true;
		_animation.Play(m_runnerGroup[id].m_animRun.name);
	}

	public void OnAccelerate(float speed)
	{
		// Sets the speed of the base run clip only. OnDecelerate returns it to 1.0, not to any
		// earlier value.
		_animation[m_animRun.name].speed = speed;
	}
	
	public void OnDecelerate()
	{
		_animation[m_animRun.name].speed = 1.0f;
	}
	
	public void OnSwitchWeapon(int id)
	{
		// Play stops other clips on the same layer. Because every group's run clip is on layer 3,
		// this also stops the previous group's run clip.
		_animation.Play(m_runnerGroup[id].m_animRun.name);
	}
	
	public void OnFire(int id)
	{
		_animation.Play(m_runnerGroup[id].m_animFire.name);
	}
	
	//when equip two weapons.
	public void OnFireBoth(int id)
	{
		if (null != m_runnerGroup[id].m_animFireBoth)
		{
			_animation.Play(m_runnerGroup[id].m_animFireBoth.name);
		}
	}
	
	public void OnStopFire(int id)
	{
		_animation.Stop(m_runnerGroup[id].m_animFire.name);
	}
	
	//when equip the third weapon.
	public void OnFireOff(int id)
	{
		if (m_runnerGroup[id].m_animFireOff != null)
		{
			_animation.Play(m_runnerGroup[id].m_animFireOff.name);
		}
	}
	
	public void OnStopFireOff(int id)
	{
		if (m_runnerGroup[id].m_animFireOff != null)
		{
			_animation.Stop(m_runnerGroup[id].m_animFireOff.name);
		}
	}
	
	public void OnJump(float apex)
	{
	}
	
	public void OnSlip(int id)
	{
	}
	
	public void OnLand(int id)
	{
	}

	public void OnHit(int id)
	{
		// Hit and bump share layer 5, so cross-fading to one fades out the other.
		_animation.CrossFade(m_runnerGroup[id].m_animHit.name, 0.1f);
	}
	
	public void OnBump(int id)
	{
		_animation.CrossFade(m_runnerGroup[id].m_animBump.name, 0.1f);
	}
	
	public void OnDie(int id)
	{
		// Everything is disabled first so the die clip plays alone.
		StopAll();
		_animation.Play(m_runnerGroup[id].m_animDie.name);
	}
	
	public void OnStop()
	{
		StopAll();
	}

	public bool IsStarting(int id)
	{
		// Callers can poll this to wait until the start clip has finished.
		return _animation.IsPlaying(m_runnerGroup[id].m_animStart.name);
	}

	public bool IsSlipping()
	{
		return false;
	}
	
	public bool IsDying(int id)
	{
		return _animation.IsPlaying(m_runnerGroup[id].m_animDie.name);
	}

	public void OnJumpUp(float time)
	{
		StopAll();
		// Scales playback so the clip spans slightly longer than time. For example, a 1.0 s clip
		// with time 2.0 gets speed 1.0 / 2.1 ≈ 0.48 and lasts 2.1 s. A time of zero gives an
		// infinite speed.
		_animation[m_animJumpUp.name].speed = _animation[m_animJumpUp.name].length / (time * 1.05f);
		_animation.Play(m_animJumpUp.name);
	}
	#endregion

	#region VEHICLE ACTION
	public void OnVehicleStart(int id)
	{
		_animation.Play(m_vehicleGroup[id].m_animStart.name);
	}

	public bool IsVehicleStarting(int id)
	{
		return _animation.IsPlaying(m_vehicleGroup[id].m_animStart.name);
	}

	public void OnVehicleDrive(int id)
	{
		_animation.CrossFade(m_vehicleGroup[id].m_animDrive.name, 0.1f);
	}

	public void OnVehicleOff(int id)
	{
		_animation.CrossFade(m_vehicleGroup[id].m_animEnd.name, 0.1f);
	}

	public bool IsVehicleOffing(int id)
	{
		return _animation.IsPlaying(m_vehicleGroup[id].m_animEnd.name);
	}

	public void OnVehicleHit(int id)
	{
		_animation.CrossFade(m_vehicleGroup[id].m_animHit.name, 0.1f);
		// Drive is queued to fade back in once the other clips finish, so a hit returns to driving
		// without another call.
		_animation.CrossFadeQueued(m_vehicleGroup[id].m_animDrive.name, 0.1f, QueueMode.CompleteOthers);
	}

	public void OnVehicleDie(int id)
	{
		_animation.CrossFade(m_vehicleGroup[id].m_animDie.name, 0.1f);
	}

	public bool IsVehicleDying(int id)
	{
		return _animation.IsPlaying(m_vehicleGroup[id].m_animDie.name);
	}
	#endregion

	#region FLYING ACTION
	public void OnFlyingStart(int id, int weapon_id)
	{
		_animation.Play(m_flyingGroup[id].m_animStart.name);
		// Start plays on layer 8 while the flying loop is enabled on layer 1 beneath it, so flight
		// carries on after start finishes.
		_animation[m_flyingGroup[id].m_animFlying.name].enabled = true;
	}

	public bool IsFlyingStarting(int id)
	{
		return _animation.IsPlaying(m_flyingGroup[id].m_animStart.name);
	}

	public void OnFlyingOff(int id)
	{
		// Disabling everything first leaves the end clip as the only active state; OnFlyingDie
		// does the same before its die clip.
		StopAll();
		_animation.Play(m_flyingGroup[id].m_animEnd.name);
	}

	public bool IsFlyingOffing(int id)
	{
		return _animation.IsPlaying(m_flyingGroup[id].m_animEnd.name);
	}

	public void OnFlyingDie(int id)
	{
		StopAll();
		_animation.Play(m_flyingGroup[id].m_animDie.name);
	}
	
	public bool IsFlyingDying(int id)
	{
		return _animation.IsPlaying(m_flyingGroup[id].m_animDie.name);
	}
	#endregion
}
