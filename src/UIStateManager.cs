/*
 * Top-level UI state machine for the menu scene, exposed as a singleton through share. On Start it
 * creates one child state per panel and enters either the comic state or the loading state,
 * depending on whether the player has finished the comic. It then starts or mutes the scene music
 * according to the user's settings. The To methods switch the active child through the inherited
 * ChangeToState; some first play the background cloud animation or store a choice in
 * GameRuntimeData. Refresh methods pass the call to a child only while it is current, and a music
 * change requested through changeMusic takes effect on the next Update.
 */
using UnityEngine;

public class UIStateManager : SceneState
{
	/// <summary>
	/// Set in Awake, so other scripts can use share from their Start onward.
	/// </summary>
	static UIStateManager mShare = null;
	public GameObject AnchorCenter;

	public GameObject panel_Loading;
	public GameObject panel_Attendance;
	public GameObject panel_Shop;
	public GameObject panel_Mission;
	public GameObject panel_MainMenu;
	public GameObject panel_HomePage;
	public GameObject panel_Setting;
	public GameObject panel_Charge;
	public GameObject panel_Notice;
	public GameObject Panel_Prepare;
	public GameObject panel_Stage;
	public GameObject panel_CharacterUpgrade;
	public GameObject panel_Common;
	public GameObject panel_Rank;
	public GameObject panel_Treasure;
	public GameObject panel_Decoration;
	public GameObject panel_Fragment;
	public GameObject panel_HappyTime;
    public GameObject Panel_WonderfulActivity;
    public GameObject panel_Task;
    public GameObject panel_ChooseMode;
    public GameObject panel_StateChallenge;
    public GameObject panel_StagePrepare;
    public GameObject panel_StarReward; //获得星星飘出来
    public GameObject panel_DrawStarReward; //领取星星奖励
	public GameObject panel_ComicShow; //漫画
    public GameObject panel_Skate;

	public bool changeMusic = false;

    public AudioClip musicInAccount;
    public AudioClip musicInMainMenu;

    public AudioSource currentMusic;

	//====================
	//	instance variables
	//====================
	StateLoading  mStateLoading      = null;
	StateAttendance mStateAttendance = null;
	StateShop mStateShop = null;
	StateMission mStateMission = null;
	StateMainMenu mStateMainMenu = null;
    StateHomePage mStateHomePage = null;
	StateRank mStateRank = null;
	
	StateSetting mStateSetting = null;

    StateCharge mStateCharge = null;
	
	StateNotice mStateNotice = null;
	
	StatePrepare mStatePrePare = null;

    StateStation mStateStation = null;
    StateCharacterUp mStateCharacterUpgrade = null;

	StateTreasure mStateTreasure = null;

	StateDecoration mStateDecoration = null;

    StateFragment mStateFrament = null;
	
	StateHappyTime mStateHappyTime = null;

    StateActivity mStateActivity = null;
    StateChooseMode mStateChooseMode = null;
    StateStage mStateChallenge = null;

    StagePrepare mStagePrepare = null;
    StateStarReward mStateStarReward = null;
    StateDrawStar mStateDrawStar = null;
    StateTask mStateTask = null;

	StateComicShow mStateComic = null; //for comic

    StateSkate mStateSkate = null;

	UIMainCommon mStateCommon = null;
	
	//===================
	//	class properties
	//===================
	public static UIStateManager share {
		get { return mShare; }
	}
	
	//=================
	//	class methods
	//=================
	private void AddStates() {		
		// The shared root is assigned before any child state is created.
		SceneState.mUIRoot = AnchorCenter;
		
		
		
		
		mStateLoading       = AddChild<StateLoading>( panel_Loading );
		mStateAttendance 	= AddChild<StateAttendance>( panel_Attendance );
		mStateShop       	= AddChild<StateShop>( panel_Shop );
		mStateMission    	= AddChild<StateMission>( panel_Mission );
		mStateMainMenu   	= AddChild<StateMainMenu>( panel_MainMenu );
		
		
		mStateSetting   	= AddChild<StateSetting>( panel_Setting );

        mStateCharge = AddChild<StateCharge>(panel_Charge);

		mStateRank       	= AddChild<StateRank>( panel_Rank );
		
		mStateNotice       	= AddChild<StateNotice>( panel_Notice );
		
		mStatePrePare      	= AddChild<StatePrepare>( Panel_Prepare );
		
        mStateStation       = AddChild<StateStation>( panel_Stage );
        mStateCharacterUpgrade = AddChild<StateCharacterUp>(panel_CharacterUpgrade);
        mStateHomePage      = AddChild<StateHomePage>(panel_HomePage);
		mStateCommon      = AddChild<UIMainCommon>(panel_Common);
		mStateTreasure = AddChild<StateTreasure>(panel_Treasure);
		mStateDecoration = AddChild<StateDecoration>(panel_Decoration);
        mStateFrament = AddChild<StateFragment>(panel_Fragment);
		mStateHappyTime = AddChild<StateHappyTime>(panel_HappyTime);
        mStateActivity = AddChild<StateActivity>(Panel_WonderfulActivity);
        mStateChooseMode = AddChild<StateChooseMode>(panel_ChooseMode);
        mStateChallenge = AddChild<StateStage>(panel_StateChallenge);
        mStagePrepare = AddChild<StagePrepare>(panel_StagePrepare);
        mStateStarReward = AddChild<StateStarReward>(panel_StarReward);
        mStateDrawStar = AddChild<StateDrawStar>(panel_DrawStarReward);
        mStateTask = AddChild<StateTask>(panel_Task);
		mStateComic = AddChild<StateComicShow>(panel_ComicShow); //for comic
        mStateSkate = AddChild<StateSkate>(panel_Skate);
	}
	
	public StateMainMenu GetMainMenu()
	{
		return mStateMainMenu;
	}
	
	public void ToAttendance() {
		ChangeToState( mStateAttendance );
	}
	
	public void ToStateHappyTime(int idx)
	{
		ChangeToState(mStateHappyTime);
		// After the switch, the child's own current state is cast, so that nested state must be a
		// StateHappyTime.
		StateHappyTime state = (StateHappyTime)mStateHappyTime.mStateCurrent;
		state.SwitchPanel(idx);
	}

    public void ToStateActivity() {
        ChangeToState(mStateActivity);
    }
	
	public void ToStateMission() {
        Background.share.PlayForwardCloud();
		ChangeToState( mStateMission );
	}
	
	public void ToStateMainMenu() {
		ChangeToState( mStateMainMenu );
	}

	public void ToStateRank()
	{
        Background.share.PlayForwardCloud();
		ChangeToState(mStateRank);
	}
	
	public void ToStateHomePage()
	{
		ChangeToState(mStateHomePage);
	}

    public void DestroyHomePage()
    {
		// Calls OnLeave directly without changing which state is current.
		mStateHomePage.OnLeave();
    }
	
	public void ToStateSetting()
	{
		ChangeToState(mStateSetting);
	}

    public void ToStateCharge(int idx)
    {
        Background.share.PlayForwardCloud();
        // The index is stored in GameRuntimeData before the switch and also passed to the panel
        // after it.
        GameRuntimeData.chargeChooseId = idx;
		ChangeToState(mStateCharge);
		StateCharge state = (StateCharge)mStateCharge.mStateCurrent;
		state.SwitchPanel(idx);
    }
	
	public void ToStateNotice()
	{
		ChangeToState(mStateNotice);
	}
	
	public void ToStateRoleUpgrade()
	{
		ChangeToState(mStateCharacterUpgrade);
	}
	
	public void ToStateShop()
	{
		ChangeToState(mStateShop);
	}
	
	public void ToStatePrepare()
	{
		ChangeToState(mStatePrePare);
	}

    public void ToStateStage()
    {
        ChangeToState(mStateStation);
    }
	
	public void ToStateTreasure()
	{
        Background.share.PlayForwardCloud();
		ChangeToState(mStateTreasure);
	}

    public void ToStateTask()
    {
        Background.share.PlayForwardCloud();
        ChangeToState(mStateTask);
    }
	
	public void ToStateDecoration()
	{
        Background.share.PlayForwardCloud();
		ChangeToState(mStateDecoration);
	}

    public void ToStateFragment()
    {
        ChangeToState(mStateFrament);
    }

    public void ToStateChooseMode()
    {
        ChangeToState(mStateChooseMode);
    }

    public void ToStateChallenge()
    {
        ChangeToState(mStateChallenge);
    }

    public void ToStagePrepare()
    {
        ChangeToState(mStagePrepare);
    }

    public void ToStateStarReward()
    {
        ChangeToState(mStateStarReward);
    }

    public void ToStateLoading()
    {
        ChangeToState(mStateLoading);
    }

    public void ToStateSkate()
    {
        ChangeToState(mStateSkate);
    }

    public void ToStateDrawStar()
    {
        ChangeToState(mStateDrawStar);
    }
	
	public void ShowCommon(bool enable = true)
	{
		if (enable)
		{
			// Leaving and then entering again restarts the common panel even if it is already
			// showing.
			if (mStateCommon)
			{
				mStateCommon.OnLeave();
				mStateCommon.OnEnter();
			}
		}
		else
		{
			mStateCommon.OnLeave();
		}
	}

    public void RefreshCharge()
    {
        // Acts only while the charge state is the active child; at any other time nothing is
        // refreshed.
        if (mStateCurrent == mStateCharge)
        {
            StateCharge state = (StateCharge)mStateCurrent.mStateCurrent;
            state.Refresh();
        }
    }
	
	public void RefreshDecoration()
	{
		if (mStateCurrent == mStateDecoration)
        {
            StateDecoration state = (StateDecoration)mStateCurrent.mStateCurrent;
            state.RefreshItem();
        }
	}

    public void RefreshFragment()
    {
        if (mStateCurrent == mStateFrament)
        {
            StateFragment state = (StateFragment)mStateCurrent.mStateCurrent;
            state.RefreshItem();
        }
    }

    public void freshWeapon()
    {
        if (mStateCurrent == mStateShop)
        {
            mStateShop.fresh();
        }
    }



	public void ToCharcterUp() {
		ChangeToState( mStateCharacterUpgrade );
	}
	
	public void Reset()
	{
		mStateMission.ResetMission();
        GameRuntimeData.Clear();
	}

    public BaseState GetCurrent()
    {
        // Returns the current child's own current state, one level below the manager.
        return mStateCurrent.mStateCurrent;
    }
	
	//==================
	//	events/messages
	//==================
	void Awake() {
		// If more than one instance exists, the last to run Awake becomes share.
		mShare = this;
	}
	
	void Start()
	{
		// OnEnter must run before the music code because it assigns currentMusic from this
		// object's AudioSource.
		OnEnter();

        if (currentMusic && currentMusic.clip == null)
        {
            // Falls back to the main-menu clip only when no clip is assigned.
            currentMusic.clip = this.musicInMainMenu;
        }
        if (currentMusic)
        {
            if (GameDataMng.UserSetting.IsMusicEnable())
            {
                // Scales the existing volume by the user's setting, e.g. 0.8 * 0.5 = 0.4.
                currentMusic.volume = currentMusic.volume * GameDataMng.UserSetting.MusicVolume;
                currentMusic.Play();
            }
            else
            {
                currentMusic.mute = true;
                currentMusic.Stop();
            }
        }
	}
	
	void Update()
    {
        OnUpdate();

        // The flag is cleared as soon as it is read, so each request causes exactly one clip
        // change and Play.
        if (changeMusic == true)
        {
            changeMusic = false;
            this.SetCurrentMusic(GameRuntimeData.chooseModel);

            if (this.currentMusic != null)
            {
                this.currentMusic.Play();
            }
        }
	}
	
	public override void OnEnter() {
		AddStates();
        if (GameDataMng.UserInfo.finishComic)
        {
            ChangeToState(mStateLoading);
        }
        else
        {
            ChangeToState(mStateComic);
        }
        changeMusic = false;
        // Replaces any source assigned in the Inspector with the AudioSource on this object.
        currentMusic = this.gameObject.GetComponent<AudioSource>();
    }

    public void SetCurrentMusic(int model)
    {
        // Model 0 picks the account music and models 1 or 4 the main-menu music; any other value
        // keeps the current clip.
        if (model == 0)
        {
            this.currentMusic.clip = this.musicInAccount;
        }
        else if (model == 4 || model == 1)
        {
            this.currentMusic.clip = this.musicInMainMenu;
        }
    }

    public void SetAudioSource()
    {
        this.currentMusic = this.gameObject.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Applies the user's music and sound settings; music restarts only if a different clip was
    /// playing or none was playing.
    /// </summary>
    public void SetMusicAndVoice()
    {
        if (GameDataMng.UserSetting.IsMusicEnable())
        {
            this.currentMusic.mute = false;
            if (this.currentMusic.clip != this.musicInMainMenu || !this.currentMusic.isPlaying)
            {
                this.currentMusic.Stop();
                this.currentMusic.clip = this.musicInMainMenu;
                this.currentMusic.Play();
            }
        }
        else
        {
            // Clears any pending changeMusic request so Update does not restart playback after
            // music has been turned off.
            changeMusic = false;
            this.SetAudioSource();
            this.currentMusic.clip = this.musicInMainMenu;
            this.currentMusic.Stop();
        }

        // Sound effects are set to full volume or silence, with no level in between.
        if (GameDataMng.UserSetting.IsAudioEnable())
        {
            GameDataMng.UserSetting.SetAudio(1f);
        }
        else
        {
            GameDataMng.UserSetting.SetAudio(0f);
        }
    }
}
