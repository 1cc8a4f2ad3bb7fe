/*
 * Keeps one toggle in sync with the combined music and sound setting: checked only when both are
 * off, and each click turns both off or both on and saves. Start, rerun by OnEnable, reapplies
 * stored volume and toggle state.
 */
using UnityEngine;

/// <summary>
/// Put this script on the toggle object, turning music and sound on or off when it is clicked.
/// </summary>
public class UIVoiceMusicSetting : MonoBehaviour 
{
	void Start () 
	{
		// Volume is applied only when an Arsenal instance exists.
		if (Arsenal.instance != null)
   		{
			Arsenal.instance.SetAudioVolume(GameDataMng.UserSetting.AudioVolume);
		}

		if (GameDataMng.UserSetting.IsMusicEnable() == false && GameDataMng.UserSetting.IsAudioEnable() == false)
		{
			GetComponent<UIToggle>().value = true;
		}else
		{
			GetComponent<UIToggle>().value = false;
		}

		UIEventListener.Get(gameObject).onClick = OnButtonTurn;
	}


	void Update()
	{

	}

	void OnEnable()
	{
		Start();
	}


	/// <summary>
	/// When music and sound differ, a click changes nothing.
	/// </summary>
	void OnButtonTurn(GameObject go)
	{
		if (GameDataMng.UserSetting.IsMusicEnable() && GameDataMng.UserSetting.IsAudioEnable())
		{
			GameDataMng.UserSetting.SetMusic(0f);
			// Runs after SetMusic so IsMusicEnable holds the new value; ShootManager is used when
			// no MainMenuManager exists.
			SetMusic();
			GameDataMng.UserSetting.SetAudio(0f);
			GameDataMng.UserSetting.Save();
			
			if (Arsenal.instance != null)
   			{
				Arsenal.instance.SetAudioVolume(GameDataMng.UserSetting.AudioVolume);
			}
		}else if (GameDataMng.UserSetting.IsMusicEnable() == false && GameDataMng.UserSetting.IsAudioEnable() == false)
		{
			GameDataMng.UserSetting.SetMusic(1f);
			SetMusic();
			GameDataMng.UserSetting.SetAudio(1f);
			GameDataMng.UserSetting.Save();

			if (Arsenal.instance != null)
   			{
				Arsenal.instance.SetAudioVolume(GameDataMng.UserSetting.AudioVolume);
			}
		}

	}
	
	void SetMusic()
	{
        if (MainMenuManager.instance != null)
        {
            MainMenuManager.instance.SetAudio(GameDataMng.UserSetting.IsMusicEnable());
        }
        else
        {
            ShootManager.instance.SetAudio(GameDataMng.UserSetting.IsMusicEnable());
        }
	}

}
