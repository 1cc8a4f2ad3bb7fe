/*
 * Starts the opening scene. Awake publishes the instance and sets up MainManager. Start builds the
 * account state and switches to it, and OnEnter plays or silences the scene's music according to
 * the user settings.
 */
using UnityEngine;
using Sirius;

public class GameStartManager : SceneState
{
    static GameStartManager mShare;
	public GameObject AncherCenter;
	public GameObject panelAccount;

	StateAccount mStateAccount;


	public static GameStartManager Share
	{
		get
		{
			return mShare;
		}
	}

	public void ToAccount()
	{
		ChangeToState(mStateAccount);
	}

	public void Exit()
	{
		ChangeToState(null);
	}
	
	void Awake()
	{
		mShare = this;
		// The settings and the platform helper that OnEnter and StateAccount read are set up here.
		MainManager.getInstance();
	}
	
	void Start()
	{
		OnEnter();

		ToAccount();
	}


	public override void OnEnter()
	{
		AddStates();
		
		AudioSource audio = gameObject.GetComponent<AudioSource>();
		if(GameDataMng.UserSetting.IsMusicEnable())
		{
			// Scales the inspector volume by the music setting; for example, 0.8 times 0.5 gives
			// 0.4.
			audio.volume = audio.volume * GameDataMng.UserSetting.MusicVolume;
			audio.Play();
		}
		else
		{
			audio.mute = true;
			audio.Stop();
		}
	}

	void AddStates()
	{
		mUIRoot = AncherCenter;
		mStateAccount = AddChild<StateAccount>(panelAccount);

	}
	
	void Update()
	{
		OnUpdate();
	}
	
	public override void OnLeave()
	{
		base.OnLeave();
	}
}
