/*
 * Pauses the game while its panel is up. Start freezes time with timeScale 0, blocks shooter input
 * and pauses the weapon audio. Its three buttons resume, restart or return to the main menu.
 * Resume exits the state and runs the shared GSTimer countdown. Only when that countdown ends does
 * ApplyResume restore time and decide, from the stage mode, the map type and the server guide
 * records, whether input is accepted. Restart charges one unit of the stamina that matches the
 * stage mode and reloads the level from inside the save callback.
 */
using UnityEngine;

[AddComponentMenu("UI/GS Pause")]
public class GSPause : SceneState 
{
    private const string tip = "您的体力不足";
	public GameObject buttonResume;
	public GameObject buttonRestart;
	public GameObject buttonMainMenu;
	void Start()
	{
		// Every child whose name contains "AnchorScale" is scaled, not only the first one found.
		GameObject[] AnchorScaleObj = GenericHelper.FindChildrenByPartName(gameObject, "AnchorScale", true);
		foreach(GameObject go in AnchorScaleObj)
		{
			GenericHelper.IpadScale(go, false);
		}
		UIEventListener.Get( buttonResume ).onClick = OnResume;
		UIEventListener.Get( buttonRestart ).onClick = OnRestart;
		UIEventListener.Get( buttonMainMenu ).onClick = OnMainMenu;

		Arsenal.instance.GetCurrentWeapon().GetComponent<Weapon>().PauseAudio();
		ShooterInput.Instance.AcceptInput = false;
		Time.timeScale = 0;
	}
	
	void OnResume(GameObject go)
	{
		// Disabling the collider keeps a second tap from starting another countdown.
		buttonResume.GetComponent<BoxCollider>().enabled = false;
		// history bug
		GSStateManager.Share.Exit();
		GSStateManager.Share.SetTimer(ApplyResume);
	}
	
	void ApplyResume()
	{
		// Normal play restores timeScale to 1 here; a guide started from pause keeps time at 0 in
		// the else branch.
		if(!GameRuntimeData.isGuidingFromPause)
		{
		    Time.timeScale = 1;
		    if (GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
            {
                if (MapManager.Share.IsShooterMode())
                {
                    // In infinite mode, input for each map type depends on whether its server
                    // guide succeeded; when the guide is null, input is accepted.
                    Guide guide =  GuideManager.Share.GetServerGuide(19);
                    ShooterInput.Instance.AcceptInput = true;
                    if (guide != null)
                    {
                        if (guide.success == 1)
                        {
  				          ShooterInput.Instance.AcceptInput = true;
                        }
                        else
                        {
                            ShooterInput.Instance.AcceptInput = false;
                        }
                    }
                }
                else if (MapManager.Share.IsLandscape())
                {
                    //飞行传送门
                    Guide guide = GuideManager.Share.GetServerGuide(21);
                    // Input is set on first and then turned off only when a guide record exists
                    // and its success is not 1.
                    ShooterInput.Instance.AcceptInput = true;
                    if (guide != null)
                    {
                        if (guide.success == 1)
                        {
                          ShooterInput.Instance.AcceptInput = true;
                        }
                        else
                        {
                          ShooterInput.Instance.AcceptInput = false;
                        }
                    }
                }
                else if (MapManager.Share.IsParkourMode())
                {
                    Guide guide = GuideManager.Share.GetServerGuide(25);
                    ShooterInput.Instance.AcceptInput = true;
                    if (guide != null)
                    {
                        if (guide.success == 1)
                        {
                            ShooterInput.Instance.AcceptInput = true;
                        }
                        else
                        {
                            ShooterInput.Instance.AcceptInput = false;
                        }
                    }
                }
                else if (MapManager.Share.IsFactoryMode())
                {
                    // Factory maps and any other map type accept input with no guide check.
                    ShooterInput.Instance.AcceptInput = true;
                }
                else
                {
                    ShooterInput.Instance.AcceptInput = true;
                }
            }
            else
            {
                // Finite stages always accept input on resume.
                ShooterInput.Instance.AcceptInput = true;
            }
		}
		else
		{
			Time.timeScale = 0;
			// into the guide so the input enabled
			ShooterInput.Instance.AcceptInput = true;
		}
		// The pause button is restored in both branches.
		GSPanelMain.instance.SetPauseButton(true);
	}

	/// <summary>
	/// Checks and spends one stamina unit, then reloads the level. On a shortfall, a message box
	/// with an empty callback is shown and the scene stays.
	/// </summary>
	void OnRestart(GameObject go)
	{
        int needEnergy =1;
        GameRuntimeData.GuideGroupDisabled();
        buttonRestart.GetComponent<BoxCollider>().enabled = false;
        if (GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
        {
            // Infinite mode reads the general stamina from EnergyHelper. For example, Energy 0 is
            // less than needEnergy 1, so only the tip is shown.
            if (EnergyHelper.Energy < needEnergy)
            {
                MessageBoxData data = new MessageBoxData(tip);
                UIMessageBox.Create(data, (arg) =>
                {
                });
                return;
            }
            else
            {
                // 挑战模式 消耗体力
                UserInfoUtil.UseEnergy();
                UserInfoUtil.SetTaskRoleRun();
                GameRuntimeData.SetDailyMission("Infinite", 1);
                // The scene change is requested inside the callback given to Save, so it runs only
                // once Save invokes it, after the energy, task and daily mission updates.
                UserInfoUtil.Save(() =>
                {

                    SceneManager.Share.GotoNextSceneViaPreLoading("ShootLevel_2_1");
                });
            }
        }
        else
        {
            //闯关 消耗专属体力
            if (GameDataMng.UserInfo.energyFinite > 0)
            {
                UserInfoUtil.UseEnergyFinite(needEnergy);
                UserInfoUtil.Save(() =>
                {
                    SceneManager.Share.GotoNextSceneViaPreLoading("ShootLevel_2_1");
                });
            }
            else
            {
                MessageBoxData data = new MessageBoxData();
                data.body = "挑战模式专属体力不足!";
                data.Single = true;
                UIMessageBox.Create(data, (arg) =>
                {
                });
                return;
            }
        }
	}

	/// <summary>
	/// Disables the collider against repeated taps, resets chooseModel to 0 and turns off guide
	/// groups before loading the main menu.
	/// </summary>
	void OnMainMenu(GameObject go)
	{
		buttonMainMenu.GetComponent<BoxCollider>().enabled = false;
		GameRuntimeData.chooseModel = 0;
		GameRuntimeData.GuideGroupDisabled();
		SceneManager.Share.GotoNextSceneViaPreLoading("MainMenu");
	}
}
