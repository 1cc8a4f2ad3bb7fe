/*
 * Runs the settings screen with NGUI click handlers on its child buttons. It shows or hides two ON
 * sprites to match the saved music and sound flags. Those sprites' active state is what the music
 * and voice handlers read as the current state, so SetBgmButton runs after Init and after every
 * toggle. Returning saves the settings and opens the main menu. Logging off, which clearing user
 * data also leads to, resets runtime state and loads the GameStart scene.
 */
using UnityEngine;

public class StateSetting : SceneState
{
    public GameObject returnBtn;
    public GameObject m_buttonLogOff;
    private GameObject m_buttonMusic;
    private GameObject m_buttonVoice;

    private GameObject musicSprite;
    private GameObject voiceSprite;

    /// <summary>
    /// Init must run before SetBgmButton because it looks up the sprites that SetBgmButton shows or
    /// hides.
    /// </summary>
    private void Start()
    {
        Init();
        GameObject scaleAnchor = GenericHelper.FindChildByName(gameObject, "AnchorScale", true);
        GenericHelper.IpadScale(scaleAnchor, false);
        SetBgmButton();
    }

    /// <summary>
    /// Finds buttons by child name and assigns their handlers. The diamond and clear-data buttons
    /// are optional: each is wired only if found and is then hidden at the end. returnBtn and
    /// m_buttonLogOff are inspector fields used without a check.
    /// </summary>
    private void Init()
    {
        m_buttonMusic = GenericHelper.FindChildByName(gameObject, "ButtonMusic", true);
        m_buttonVoice = GenericHelper.FindChildByName(gameObject, "ButtonVoice", true);
        musicSprite = GenericHelper.FindChildByName(m_buttonMusic, "MusicON", true);
        voiceSprite = GenericHelper.FindChildByName(m_buttonVoice, "VoiceON", true);

        GameObject buttonDiamond = GenericHelper.FindChildByName(gameObject, "ButtonDiamond", true);
        if (buttonDiamond)
        {
            UIEventListener.Get(buttonDiamond).onClick = (go) => { RewardDiamond(); };
        }

        GameObject buttonClearUserInfo = GenericHelper.FindChildByName(gameObject, "ClearUserInfo", true);
        if (buttonClearUserInfo)
        {
            UIEventListener.Get(buttonClearUserInfo).onClick = (go) => { ClearUserInfo(); };
        }


        UIEventListener.Get(returnBtn).onClick += OnReturn;
        UIEventListener.Get(m_buttonMusic).onClick = OnButtonMusic;
        UIEventListener.Get(m_buttonVoice).onClick = OnButtonVoice;
        UIEventListener.Get(m_buttonLogOff).onClick = OnButtonLogOff;

        m_buttonLogOff.SetActive(true);
        if (buttonDiamond) buttonDiamond.SetActive(false);
        if (buttonClearUserInfo) buttonClearUserInfo.SetActive(false);


    }

    /// <summary>
    /// Replaces UserInfo with a fresh object that keeps only the account and icon name. It stamps
    /// the registration time with the current server second, saves, and then logs off.
    /// </summary>
    private void ClearUserInfo() 
    {
        if (GameDataMng.UserInfo != null)
            GameDataMng.UserInfo.ClearAllData();

        GameDataMng.UserInfo = new UserInfo(GameDataMng.UserInfo.Account)
        {
            IconName = GameDataMng.UserInfo.IconName,
        };
        GameDataMng.UserInfo.registerTime = ServerTime.CurrentSecond;

        UserInfoUtil.Save();
        OnButtonLogOff(null);
    }

    /// <summary>
    /// Grants 50000 diamonds and refreshes the shared common UI before persisting.
    /// </summary>
    private void RewardDiamond()
    {
        UserInfoUtil.AddDiamond(50000);
        UIStateManager.share.ShowCommon();
        UserInfoUtil.Save();
    }


    /// <summary>
    /// A missing sprite is skipped rather than toggled.
    /// </summary>
    private void SetBgmButton()
    {
        if (GameDataMng.UserSetting.IsMusicEnable())
        {
            if (musicSprite)
            {
                musicSprite.SetActive(true);
            }
        }
        else
        {
            if (musicSprite)
            {
                musicSprite.SetActive(false);
            }
        }

        if (GameDataMng.UserSetting.IsAudioEnable())
        {
            if (voiceSprite)
            {
                voiceSprite.SetActive(true);
            }
        }
        else
        {
            if (voiceSprite)
            {
                voiceSprite.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Pushes the saved sound volume to Arsenal when one exists, then saves the settings before
    /// leaving.
    /// </summary>
    public void OnReturn(GameObject go)
    {

        if (Arsenal.instance != null)
        {
            Arsenal.instance.SetAudioVolume(GameDataMng.UserSetting.AudioVolume);
        }

        GameDataMng.UserSetting.Save();
        UIStateManager.share.ToStateMainMenu();
    }


    /// <summary>
    /// The visible ON sprite, not the stored flag, decides which way this toggles. With no music
    /// source yet, SetAudioSource runs with changeMusic cleared, and the resulting source gets the
    /// main-menu clip before Play or Stop.
    /// </summary>
    public void OnButtonMusic(GameObject go)
    {
        if (!musicSprite.activeSelf)
        {
            GameDataMng.UserSetting.SetMusic(1);

            if (UIStateManager.share.currentMusic != null)
                UIStateManager.share.currentMusic.mute = false;

            if (UIStateManager.share.currentMusic != null)
            {
                UIStateManager.share.currentMusic.Play();
            }
            else
            {
                UIStateManager.share.changeMusic = false;
                UIStateManager.share.SetAudioSource();
                AudioSource source = UIStateManager.share.currentMusic;
                source.clip = UIStateManager.share.musicInMainMenu;
                source.Play();
            }
        }
        else if (musicSprite.activeSelf)
        {
            GameDataMng.UserSetting.SetMusic(0);
            if (UIStateManager.share.currentMusic != null)
            {
                UIStateManager.share.currentMusic.Stop();
            }
            else
            {
                UIStateManager.share.changeMusic = false;
                UIStateManager.share.SetAudioSource();
                AudioSource source = UIStateManager.share.currentMusic;
                source.clip = UIStateManager.share.musicInMainMenu;
                source.Stop();
            }
        }

        // Resyncing the sprite makes the next click read the new state.
        GameDataMng.UserSetting.Save();
        SetBgmButton();
    }

    /// <summary>
    /// Only flips the stored sound flag; no audio source is touched.
    /// </summary>
    public void OnButtonVoice(GameObject go)
    {
        if (!voiceSprite.activeSelf)
        {
            GameDataMng.UserSetting.SetAudio(1);
        }
        else if (voiceSprite.activeSelf)
        {
            GameDataMng.UserSetting.SetAudio(0);
        }

        GameDataMng.UserSetting.Save();
        SetBgmButton();
    }

    /// <summary>
    /// go is not read, which lets ClearUserInfo pass null. Auto login is turned off and saved
    /// before the guide manager, UI state and runtime data are cleared.
    /// </summary>
    public void OnButtonLogOff(GameObject go)
    {
        GameDataMng.UserInfo.Reset();
        GameDataMng.UserSetting.SetAutoLogin(false);
        GameDataMng.UserSetting.Save();

        GuideManager.Share = null;

        UIStateManager.share.Reset();
        GameRuntimeData.Clear();
        SceneManager.Share.GotoNextScene("GameStart");
    }

    //设置音效
    private void SetMusic()
    {
        // Sends the music flag to MainMenuManager when it exists, otherwise to ShootManager.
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
