/*
 * A failure screen that binds restart, main-menu and settings buttons by child name once Start has
 * cached the game object. Restart costs EnergyHelper energy. With enough energy it spends and
 * saves it, sets chooseModel to 2 and loads ShootLevel_2_1 through the preloading path; otherwise
 * a single-button dialog sends the player to the main menu. Settings swaps this panel for the
 * m_setting panel.
 */
using System;
using UnityEngine;

[AddComponentMenu("UI/GS MissionFail")]
public class GSMissionFail : MonoBehaviour
{
	private GameObject			mGameObject;

	public GameObject m_setting;

	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
			mGameObject = gameObject;
			Init ();
	}

	private void Init ()
	{
		GameObject buttonRestart = GenericHelper.FindChildByName(mGameObject, "Button - Restart", true);
		GameObject buttonHome = GenericHelper.FindChildByName(mGameObject, "Button - MainMenu", true);
		GameObject buttonSettings = GenericHelper.FindChildByName(mGameObject, "Button - Settings", true);
		UIEventListener.Get(buttonRestart).onClick = this.OnButtonRestart;
        UIEventListener.Get(buttonHome).onClick = this.OnButtonMainMenu;
        UIEventListener.Get(buttonSettings).onClick = this.OnButtonSetting;
		
	}

	public void OnButtonRestart (GameObject go)
	{
		var cost = 1;
		// With Energy at 0 this fails for the cost of 1, and with Energy at 1 it passes.
		if (EnergyHelper.Energy < cost) {
			UIMessageBox.Create (gameObject, 
			                     new MessageBoxData () {
				body = "您的体力不足",
				Single = true,
			}, 
			                     n =>
			                     {
				// Any dialog result leads to the main menu, since the callback ignores n.
				OnButtonMainMenu (null);
			});
		} else {
			UserInfoUtil.UseEnergy ();
			UserInfoUtil.Save (null);
			SaveEnergyInfo ();
		}
	}

	void SaveEnergyInfo(){

		GameRuntimeData.chooseModel = 2;

		SceneManager.Share.GotoNextSceneViaPreLoading("ShootLevel_2_1");
	}

	public void OnButtonSetting (GameObject go)
	{
		m_setting.SetActive (true);
		gameObject.SetActive (false);
	}

	public void OnButtonMainMenu (GameObject go)
	{
		SceneManager.Share.GotoNextSceneViaPreLoading ("MainMenu");
	}
}
