/*
 * A mission-failure screen derived from SceneState that switches to the fail music and binds four
 * buttons by child name. Three of them load the MainMenu scene after setting a different
 * GameRuntimeData.chooseModel value: 2 for weapon upgrade, 3 for role upgrade and 4 for return.
 */
using UnityEngine;

public class GSMissionFailure : SceneState
{

	void Start ()
	{
		ShootManager.instance.SetMusicAndVoice(ShootManager.instance.missionFailMusic);
		Init();

	}

	void Init ()
	{
		// Despite their names, buttonRestart and buttonRestart1 hold the weapon-upgrade and
		// role-upgrade buttons; the play-again button is restartbutton.
		GameObject buttonRestart = GenericHelper.FindChildByName (gameObject, "Button - WeaponUpgrade", true); 
		GameObject buttonRestart1 = GenericHelper.FindChildByName (gameObject, "Button - RoleUpgrade", true); 
		GameObject buttonHome = GenericHelper.FindChildByName (gameObject, "Button - Return", true);
		GameObject restartbutton = GenericHelper.FindChildByName (gameObject, "Button - Playagain", true);
		UIEventListener.Get (buttonRestart).onClick = this.OnButtonWeaponUpgrade;
		UIEventListener.Get (buttonRestart1).onClick = this.OnButtonRoleUpgrade;
		UIEventListener.Get (buttonHome).onClick = this.OnButtonReturn;
		UIEventListener.Get(restartbutton).onClick = this.OnRestart;

	}
	void OnButtonWeaponUpgrade(GameObject go){
		GameRuntimeData.chooseModel = 2;

		SceneManager.Share.GotoNextSceneViaPreLoading("MainMenu");
	}
	void OnButtonRoleUpgrade(GameObject go){
		GameRuntimeData.chooseModel = 3;
		SceneManager.Share.GotoNextSceneViaPreLoading ("MainMenu");
	}
	void OnButtonReturn(GameObject go){
		GameRuntimeData.chooseModel = 4;
		SceneManager.Share.GotoNextSceneViaPreLoading("MainMenu");
	}

    public void OnRestart (GameObject go)
    {
    }
}
