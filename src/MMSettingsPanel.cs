/*
 * Settings panel for horizontal sensitivity, music and sound effects, reading and writing
 * GameDataMng.UserSetting. Awake binds the buttons and loads the saved values, and the toggles
 * change the settings at once. OnReturn stores the slider value, applies the sound volume, calls
 * Save and hands control back to the main or final scene.
 */
using UnityEngine;

[AddComponentMenu( "UI/MM Settings Panel" )]
public class MMSettingsPanel : MonoBehaviour
{
	public UISlider m_XAxisSensitivity;
	public GameObject mainScene;
	public GameObject finalScene;
    public GameObject returnBtn;
	public GameObject m_buttonMusicOn;
	public GameObject m_buttonMusicOff;
	public GameObject m_buttonVoiceOn;
	public GameObject m_buttonVoiceOff;

	void OnEnable() {
	}
	// Use this for initialization
	void Awake()
	{
        UIEventListener.Get(returnBtn).onClick+= new UIEventListener.VoidDelegate(OnReturn);
        UIEventListener.Get(m_buttonMusicOn).onClick = OnButtonMusicOn;
        UIEventListener.Get(m_buttonVoiceOn).onClick = OnButtonVoiceOn;
        UIEventListener.Get(m_buttonMusicOff).onClick = OnButtonMusicOff;
        UIEventListener.Get(m_buttonVoiceOff).onClick = OnButtonVoiceOff;
		// Each Off button is active exactly when its setting is enabled, so its visibility tracks
		// the on/off state.
		m_XAxisSensitivity.value = GameDataMng.UserSetting.xRate;
		m_buttonMusicOff.SetActive(GameDataMng.UserSetting.IsMusicEnable());
        m_buttonVoiceOff.SetActive(GameDataMng.UserSetting.IsAudioEnable());
	}

    public void OnReturn(GameObject go) 
    {
        gameObject.SetActive(false);
		// IsStageFail decides which scene comes back: the final scene after a failed stage,
		// otherwise the main scene.
		if (GSPanelMain.instance.IsStageFail) 
		{
			finalScene.SetActive(true);
		}
		else 
		{
			mainScene.SetActive(true);
		}
		// The single slider value is stored for both rate arguments.
		GameDataMng.UserSetting.SetRate( m_XAxisSensitivity.value, m_XAxisSensitivity.value);
		if(Arsenal.instance != null)
		Arsenal.instance.SetAudioVolume( GameDataMng.UserSetting.AudioVolume );
		
        // Within this panel, Save is called only here; the toggles change the settings without
        // calling it.
        GameDataMng.UserSetting.Save();
    }
	public void OnButtonMusicOn( GameObject go)
	{
		m_buttonMusicOff.SetActive( true );
		GameDataMng.UserSetting.SetMusic(1f);
		SetMusic();
	}
	
	public void OnButtonMusicOff( GameObject go)
	{
		GameDataMng.UserSetting.SetMusic(0f);
		SetMusic();
		m_buttonMusicOff.SetActive( false );	
	}
	
	public void OnButtonVoiceOn( GameObject go)
	{
		m_buttonVoiceOff.SetActive( true );
		GameDataMng.UserSetting.SetAudio(1f);
	}
	public void OnButtonVoiceOff( GameObject go)
	{
		GameDataMng.UserSetting.SetAudio(0f);
		m_buttonVoiceOff.SetActive( false );
	}

	void OnAEChange()
	{
	}

	/// <summary>
	/// The music state goes to the main menu manager when one exists, otherwise to the shoot
	/// manager.
	/// </summary>
	void SetMusic()
	{
		if(MainMenuManager.instance != null)
		{
			MainMenuManager.instance.SetAudio(GameDataMng.UserSetting.IsMusicEnable());
		}
		else
		{
			ShootManager.instance.SetAudio(GameDataMng.UserSetting.IsMusicEnable());
		}
	}
	void OnBGChange()
	{
	}
}
