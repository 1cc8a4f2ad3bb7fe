/*
 * Base class for the player's weapons. It holds weapon data and linked off-hand and component
 * weapons, creates the crosshair UI, and owns a fire sound and a looping jam sound. Subclasses
 * override Start, calling base.Start, and override the fire handlers, whose defaults only log.
 * Start must run before mPlayerAnimator or the audio sources are used.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
	// 0 attack 1 close attacking 2 middle attacking 3 far attacking
	public enum AtkEnum
	{
		Shoot = 0,
		Close,
		Middle,
		Far,
	};

	public delegate void VoidDelegate();
	
	public GameObject frontSight;
	FrontSight fsScript;
	public Transform componentTF;


	protected bool d_started = false;
	protected bool d_fireSwitch = false;
	protected PlayerAnimator mPlayerAnimator;
	protected float weaponBlendById;
	protected AudioSource _audio;
	protected AudioSource audioJam;
	protected float audioVolume;
	protected float jamVolume;
	
	#region public var
	public WeaponInfo weaponData { get; set; }
	public Weapon offHandWeapon { get; set; }
	public bool isOffHand { get; set; }
	public bool isBothShoot { get; set; }
	public Weapon componentWeapon { get; set; }
	public bool isComponent { get; set; }
	public VoidDelegate fireAnimate { get; set; }
	#endregion


	#region function
	/// <summary>
	/// Instantiates the crosshair under the shared front-sight parent, hidden until InheritOnEnable
	/// shows it.
	/// </summary>
	public void InitFrontSight()
	{
		if (frontSight != null)
		{
			GameObject go = NGUITools.AddChild (GSModuleScore.instance.frontSightParent, frontSight);
			fsScript = go.GetComponent<FrontSight> ();
			fsScript.gameObject.SetActive (false);
		}
	}
	
	public void DestroyFrontSight()
	{
		if (frontSight != null && fsScript != null)
		{
			Destroy (fsScript.gameObject);
		}
	}
	
	/// <summary>
	/// Shows the on-target sight while aimed and starts its scale tween. While the tween runs, that
	/// sight stays up even after aim is lost, until InshowDelay resets it.
	/// </summary>
	protected void AimedFrontSight (bool aimed)
	{
		if (fsScript != null)
		{
			fsScript.frontSightGet.enabled = aimed;
			fsScript.frontSightNormal.enabled = !aimed;

			if (aimed)
			{
				fsScript.frontSightGetScale.enabled = true;
				fsScript.frontSightGetScale.SetOnFinished (InshowDelay);
			}

			if (fsScript.frontSightGetScale.enabled)
			{
				fsScript.frontSightGet.enabled = true;
				fsScript.frontSightNormal.enabled = false;
			}
		}
	}

	void InshowDelay () 
	{
		fsScript.frontSightGetScale.ResetToBeginning ();
		fsScript.frontSightGetScale.enabled = false;
	}
	
	protected void InheritOnEnable(bool show)
	{
		if (fsScript != null)
		{
			fsScript.gameObject.SetActive(show);
		}
	}
	
	protected virtual void Start()
	{
		if (d_started)
		{
			return;
		}
		d_started = true;

		// The jam source is created here; if the object has no AudioSource of its own, the
		// GetComponent below returns this jam source too.
		audioJam = gameObject.AddComponent<AudioSource>();
		audioJam.playOnAwake = false;
		audioJam.loop = true;
		jamVolume = audioJam.volume;
		
		_audio = GetComponent<AudioSource>();
		if (_audio)
		{
			// Base volumes are kept so that SetAudioVolume scales from them: a setting of 0.5 on a
			// base of 0.8 always gives 0.4.
			audioVolume = _audio.volume;
		}

		SetAudioVolume(GameDataMng.UserSetting.AudioVolume);

		mPlayerAnimator = PlayerShoot.instance.GetPlayerAnimator();
	}
	
	public virtual void UpdateWeaponBlend(float toValue)
	{
		weaponBlendById = toValue;
		mPlayerAnimator.SetWeaponBlend(weaponBlendById);
	}
	
	public virtual void SetAudioVolume(float volume)
	{
		if (_audio)
		{
			_audio.volume = audioVolume * Mathf.Clamp(volume, 0, 1);
		}

		if (audioJam)
		{
			audioJam.volume = jamVolume * Mathf.Clamp (volume, 0, 1);
		}
	}
	
	public virtual void PauseAudio()
	{
		if (_audio)
		{
			_audio.Pause();
		}
	}
	
	void OnDestroy()
	{
		if (frontSight != null && fsScript != null)
		{
			Destroy (fsScript.gameObject);
		}
	}

	public virtual void OnStartFire()
	{
		Debug.Log ("Weapon OnStartFire " + weaponData.GetBaseData().name);
	}

	public virtual void OnStopFire()
	{
		Debug.Log ("Weapon OnStopFire " + weaponData.GetBaseData().name);
	}

	public virtual void OnFire (Vector3 target)
	{
		Debug.Log ("Weapon OnFire " + weaponData.GetBaseData().name);
	}

	public virtual void OnComponentFire ()
	{
		Debug.Log ("Weapon OnComponentFire " + weaponData.GetBaseData().name);
	}
	#endregion
}
