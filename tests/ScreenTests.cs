/*
 * Builds one component in an empty scene registered with EngineHost, then drives it with messages
 * and frames to check the settings panel's sound toggle and the countdown timer's tweens. Scene
 * registers a factory under a name, loads it and runs one frame so the component starts, then
 * returns the instance the factory made.
 */
using UnityEngine;
using Xunit;

// Menu and HUD panels built as a scene would hold them: taps and tweens reach the game's handlers.
public class ScreenTests
{
    static T Scene<T>(string name) where T : Component
    {
        T made = null;
        EngineHost.RegisterScene(name, () => made = new GameObject(typeof(T).Name).AddComponent<T>());
        Application.LoadLevel(name);
        EngineHost.Frame();
        return made;
    }

    [Fact]
    public void TapOnSoundOffReachesTheSettingsPanel()
    {
        Play.Fresh();
        GameDataMng.UserSetting = new Setting();
        var panel = Scene<MMSettingsPanel>("Test.Settings");
        Assert.True(panel.m_buttonVoiceOff.activeSelf);

        panel.m_buttonVoiceOff.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
        EngineHost.Frame();

        Assert.False(GameDataMng.UserSetting.IsAudioEnable());
        Assert.False(panel.m_buttonVoiceOff.activeSelf);
        Assert.True(GameDataMng.UserSetting.IsMusicEnable());
    }

    [Fact]
    public void CountDownTweensRunTheirFinishCallbackInTurn()
    {
        Play.Fresh();
        var timer = Scene<GSTimer>("Test.Timer");
        // All three tweens start disabled, so any tween found enabled later was turned on by
        // StartCountDown; at 90 frames the callback has not run, and by 290 it has and the block
        // is hidden.
        timer.m_tween1.enabled = timer.m_tween2.enabled = timer.m_tween3.enabled = false;
        bool finished = false;
        timer.StartCountDown(() => finished = true);

        EngineHost.Frames(90);
        Assert.False(finished);
        Assert.False(timer.m_tween3.enabled);
        Assert.True(timer.m_label2.enabled || timer.m_label1.enabled);

        EngineHost.Frames(200);
        Assert.True(finished);
        Assert.False(timer.m_block.activeSelf);
        Assert.Empty(Play.Errors);
    }
}
