/*
 * Holds the in-game panels as child states and switches between them. Awake publishes the instance
 * through Share. Start creates the child states under AncherCenter and enters the main panel and
 * the timer directly. Pause, relive, final and mission-failure screens are reached through
 * ChangeToState, and Exit passes null to leave the active one. SetTimer lets other screens run the
 * shared countdown before continuing.
 */
using UnityEngine;
using Sirius;

public class GSStateManager : SceneState
{
    static GSStateManager mShare;
	public GameObject AncherCenter;
	public GameObject panelGame;
	public GameObject panelRelive;
	public GameObject panelPause;
	public GameObject panelFinal;
	public GameObject panelSettings;
	public GameObject panelSuccess;
	public GameObject panelFailure;
    public GameObject panelMissionSituation;
	public GameObject panelTimer;

	GSPanelMain mStateMain;
	GSPause mStatePause;
	GSPanelRelive mStateRelive;
	StateFinal mStateFinal;
	GSTimer mStateTimer;
	GSMissionSituation mStateMissionFailure;
	public static GSStateManager Share
	{
		get
		{
			return mShare;
		}
	}
	
	public void ToMainGame()
	{
	}

	public void ToPause()
	{
		ChangeToState(mStatePause);
	}

	public void ToFinal()
	{
		ChangeToState(mStateFinal);
	}

	public void ToFailure()
	{
	}

	public void ToRelive()
	{
		ChangeToState(mStateRelive);
	}

    public void ToMissionFailure()
    {
        ChangeToState(mStateMissionFailure);
    }

	public void SetTimer(System.Action finish)
	{
		// The cast throws InvalidCastException if mStateCurrent holds something other than a
		// GSTimer.
		GSTimer stateTimer = (GSTimer)mStateTimer.mStateCurrent;
		stateTimer.StartCountDown(finish);
	}
	
	public void Exit()
	{
		ChangeToState(null);
	}
	
	void Awake()
	{
		mShare = this;
	}
	
	void Start()
	{
		OnEnter();
	}

	public override void OnEnter()
	{
		AddStates();
		// Main and timer are entered directly here rather than through ChangeToState, and OnLeave
		// leaves them the same way.
		mStateMain.OnEnter();
		mStateTimer.OnEnter();
	}

	void AddStates()
	{
		mUIRoot = AncherCenter;
		mStateMain = AddChild<GSPanelMain>(panelGame);
		mStatePause = AddChild<GSPause>(panelPause);
		mStateRelive = AddChild<GSPanelRelive>(panelRelive);
		mStateFinal = AddChild<StateFinal>(panelFinal);
		mStateTimer = AddChild<GSTimer>(panelTimer);
	    mStateMissionFailure = AddChild<GSMissionSituation>(panelMissionSituation);
	}
	
	void Update()
	{
		OnUpdate();
	}
	
	public override void OnLeave()
	{
		mStateMain.OnLeave();
		mStateTimer.OnLeave();
		base.OnLeave();
	}
}
