/*
 * Drives the settings window on the shared World scene through taps. OpenSettings taps the
 * settings button and waits for the window. Tap finds a button by its path under a transform, and
 * Close shuts a window through the WindowController on its parent. Each test checks both live
 * state (audio sources, current language, visible texts) and what is saved, then closes what it
 * opened so later tests start on a clear map.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The settings window: sound and music switches, the language, and the texts it translates; the back key and the exit window.</summary>
public class SettingsTests
{
    private static Transform OpenSettings()
    {
        GameHost.Tap(GameHost.Find<SettingsButton>().transform.Find("button").GetComponent<Button>());
        // Half a second lets the window's opening finish before it is expected to be active.
        EngineLoop.Run(0.5f);
        SettingWindow_Manager window = GameHost.Find<SettingWindow_Manager>();
        Assert.True(window.gameObject.activeInHierarchy);
        return window.transform;
    }

    private static void Tap(Transform window, string path)
    {
        GameHost.Tap(window.Find(path).GetComponent<Button>());
    }

    [Fact]
    public void SoundAndMusicSwitchesMuteTheirSourcesAndAreSaved()
    {
        TestGame.World();
        Transform window = OpenSettings();
        AudioManager audio = AudioManager.Instance;
        Assert.True(audio.isSound_on);
        AudioSource music = AudioEvent.audioSources[audio.groupNameMusic];
        Assert.True(music.isPlaying && music.loop);
        Assert.Same(((SimpleAudioEvent)GameAssets.Get<AudioEvent>("worldMusic")).clip, music.clip);

        // Both switches are tapped here to turn them off, and again below to turn them back on, so
        // audio is left as it was.
        Tap(window, "Audio/Sound");
        Tap(window, "Audio/Music");

        Assert.False(audio.isSound_on);
        Assert.False(audio.isMusic_on);
        Assert.True(AudioEvent.audioSources[audio.groupNameSFX].mute);
        Assert.True(AudioEvent.audioSources[audio.groupNameMusic].mute);
        // The sound choice is saved in PlayerPrefsX under isSound_on; true is only the default for
        // a missing key.
        Assert.False(PlayerPrefsX.GetBool("isSound_on", true));
        Assert.Equal("offSprite", window.Find("Audio/Sound").GetComponent<Image>().sprite.name);

        Tap(window, "Audio/Sound");
        Tap(window, "Audio/Music");

        Assert.True(audio.isSound_on);
        Assert.False(AudioEvent.audioSources[audio.groupNameMusic].mute);
        Assert.Equal("onSprite", window.Find("Audio/Music").GetComponent<Image>().sprite.name);
        Close(window);
    }

    [Fact]
    public void TheBackKeyClosesTheNewestOpenWindowAndWithNoneOpenAsksToExit()
    {
        // A new map: a window that an earlier test opened twice, or hid without its close, is counted open no more.
        TestGame.World();
        Steps.AtLevel(PlayerInfo.LevelIndex);
        Steps.CloseWindows();
        Transform window = OpenSettings();
        // The back key is ignored while a map tutorial runs; an earlier test's level may have started one.
        MapTutorialManager.IsTutorialRunning = false;

        // The first back key closes the settings window, the newest open one. With none open, the
        // second shows the exit window, and No hides it.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(1f);

        Assert.False(window.gameObject.activeInHierarchy);
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(0.5f);
        Transform exit = GameHost.Find<ExitWindowController>().transform.Find("ExitWindow");
        Assert.True(exit.gameObject.activeInHierarchy);
        Tap(exit, "No");
        EngineLoop.Run(1f);
        Assert.False(exit.gameObject.activeInHierarchy);
    }

    private static void Close(Component window)
    {
        // The WindowController sits on the window's parent, so a window is closed through its
        // parent.
        window.transform.parent.GetComponent<WindowController>().CloseWindow();
        EngineLoop.Run(1f);
    }

    [Fact]
    public void TheLanguageButtonGoesThroughTheLanguagesAndTheTextsFollow()
    {
        TestGame.World();
        GameAssets.Get<GameEvent>("OpenLevelWindowEvent").Raise();
        EngineLoop.Run(0.5f);
        TextMeshProUGUI title = GameHost.Find<LevelWindow>().transform.Find("Title").GetComponent<TextMeshProUGUI>();
        CurrentLevelHolder level = GameAssets.Get<CurrentLevelHolder>();
        // The title shows the level and sub-level one-based: LevelIndex 2 with SubLevelIndex 0
        // reads "3-1".
        string number = (level.LevelIndex + 1) + "-" + (level.SubLevelIndex + 1);
        Assert.Equal("Level " + number, title.text);
        Transform window = OpenSettings();
        TextMeshProUGUI languageText = Wiring.Get<TextMeshProUGUI>(window.Find("Language").GetComponent<SettingsWindow_Language>(), "languageText");
        Assert.Equal("English", languageText.text);

        // Each tap moves to the next language in turn: English, Arabic, Persian, then back to
        // English.
        Tap(window, "Language/Change");
        Assert.Equal("Arabic", LocalizationManager.CurrentLanguage);
        Assert.Equal("العربية", languageText.text);

        Tap(window, "Language/Change");
        Assert.Equal("Persian", LocalizationManager.CurrentLanguage);
        Assert.True(LocalizationManager.IsRight2Left);
        Assert.Equal("فارسی", languageText.text);
        Assert.Equal("مرحله " + number, title.text);

        // The choice is saved and taken again at the next start.
        LocalizationManager.CurrentLanguage = "English";
        GameAssets.Get<GameLanguageSettings>().LoadLanguage();
        Assert.Equal("Persian", LocalizationManager.CurrentLanguage);

        Tap(window, "Language/Change");
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        Assert.Equal("Level " + number, title.text);
        Close(window);
        // The title's parent is the level window opened by the event at the start, and Close shuts
        // it through that window's parent.
        Close(title.transform.parent);
    }
}
