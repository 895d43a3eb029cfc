/*
 * These tests drive a fresh game through Play's command host the way a player would, then check
 * the screen text, the order of loaded scenes and the captured console output. Each test wraps its
 * Play in a using block so Console output is restored afterwards. The assembly disables test
 * parallelization, so tests run one at a time. Static fields and saved PlayerPrefs values that a
 * test depends on are set before Menu() or Level() starts the flow. Scenes is the shared helper
 * that records scene changes by sampling over time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Starts with the current scene, then waits 0.1 s per step and keeps the scene name only when
    /// it differs from the last one kept, so repeats collapse. For example, 60 steps cover six
    /// seconds and could give "loader env_bt menu". A scene that loads and unloads between two
    /// samples is never recorded.
    /// </summary>
    static string Scenes(Play p, int steps)
    {
        List<string> seen = new List<string> { Application.loadedLevelName };
        for (int i = 0; i < steps; i++)
        {
            p.Run("wait 0.1");
            // This compares only against the last entry, so returning to an earlier scene is
            // recorded again.
            if (seen[seen.Count - 1] != Application.loadedLevelName) seen.Add(Application.loadedLevelName);
        }
        return string.Join(" ", seen);
    }

    [Fact]
    public void Job01_StartUp()
    {
        using (Play p = new Play())
        {
            Assert.Contains("Loading", p.Run("show"));
            // Sixty steps match the six seconds that Play.Menu waits with "wait 6".
            Assert.Equal("loader env_bt menu", Scenes(p, 60));
            string s = p.Run("show");
            Assert.DoesNotContain("Loading", s);
            Assert.Contains("LiveView", s);
            Assert.DoesNotContain("Exception", p.Errors);
        }
    }

    [Fact]
    public void Job02_Menu()
    {
        using (Play p = new Play())
        {
            p.Menu();
            string s = p.Run("click MenuStartButton_Click");
            Assert.Contains("MapView", s);
            Assert.Contains("LoadingScreenTemp", s);
            // The temporary loading overlay must clear within three seconds while the map view
            // stays up.
            Assert.DoesNotContain("LoadingScreenTemp", p.Run("wait 3"));
            Assert.Contains("LiveView", p.Run("click MenuBackButton_Click"));
            Assert.Contains("SettingsPanel", p.Run("click MenuSettings_click"));
            s = p.Run("click MenuQuitButton_Click");
            Assert.Contains("QuitPanel", s);
            Assert.DoesNotContain("SettingsPanel", s);
            // The ad call is only reported on the error output, so it is checked there rather than
            // raising an exception.
            Assert.Contains("Ad: ShowAppLovinOrStartApp", p.Errors);
            Assert.Contains("LiveView", p.Run("click MenuQuitNo_click"));
            Assert.False(p.Host.Quit);
            // From the live view, Escape opens the same quit panel as the quit button.
            Assert.Contains("QuitPanel", p.Run("key Escape"));
            p.Run("click MenuQuitButton_Click", "click MenuQuitYes_click");
            Assert.True(p.Host.Quit);
        }
    }

    [Fact]
    public void Job03_SoundAndMusic()
    {
        using (Play p = new Play())
        {
            // This is set after the Play constructor, which sets background to 1, so the settings
            // panel opens with music off.
            MyAudioSettings.background = 0;
            p.Menu();
            string s = p.Run("click MenuSettings_click");
            Assert.Contains("MusicOff", s);
            Assert.Contains("SoundOn", s);
            s = p.Run("click MenuMusic_click true");
            Assert.Contains("MusicOn", s);
            Assert.True(PlaySound.Click.music.isPlaying);
            Assert.Equal(1, PlayerPrefs.GetInt("Background"));
            s = p.Run("click MenuSound_click false");
            Assert.Contains("SoundOff", s);
            Assert.Equal(0, PlayerPrefs.GetInt("SoundEffects"));
            // The click sound is stopped first, so that "not playing" after the back click shows
            // the sound effect was muted.
            PlaySound.Click.click.Stop();
            p.Run("click MenuBackButton_Click");
            Assert.False(PlaySound.Click.click.isPlaying);
            s = p.Run("click MenuSettings_click", "click MenuMusic_click false");
            Assert.Contains("MusicOff", s);
            Assert.False(PlaySound.Click.music.isPlaying);
        }
    }

    [Fact]
    public void Job04_LevelMap()
    {
        using (Play p = new Play())
        {
            // A saved value of 3 should unlock levels up to Level4 and leave Level5 locked, which
            // disables Play.
            PlayerPrefs.SetInt("currentLevel", 3);
            p.Menu();
            GameObject env = GameObject.Find("Env");
            string s = p.Run("click MenuStartButton_Click", "click selectLevel 5");
            Assert.Contains("Level4 [unlocked4]", s);
            Assert.Contains("Level5 [locked]", s);
            Assert.Contains("Play off", s);
            s = p.Run("click selectLevel 4", "click selectLevel 2");
            Assert.Contains("Level4 [unlocked4]", s);
            Assert.Contains("Level2 [current2]", s);
            Assert.DoesNotContain("Play off", s);
            p.Run("click MapPlay_click");
            // Level 2 loads straight after the menu with no environment scene, and the same Env
            // object survives.
            Assert.Equal("menu level2", Scenes(p, 20));
            Assert.Same(env, GameObject.Find("Env"));
            // Level 4 needs env_mlt, so the old Env is destroyed. Unity's overloaded bool then
            // reads it as false.
            p.Run("click GotoMenu true", "wait 2", "click selectLevel 4", "click MapPlay_click");
            Assert.Equal("menu env_mlt level4", Scenes(p, 20));
            Assert.False(env);
            Assert.True(GameObject.Find("Env"));
            Assert.DoesNotContain("Exception", p.Errors);
        }
    }

    [Fact]
    public void Job05_GamepadOrTouch()
    {
        using (Play p = new Play())
        {
            p.Menu();
            string s = p.Run("pad Xbox Controller", "wait 0.1");
            // The newline and indentation match the screen's nested layout, where Tick sits under
            // the active control group.
            Assert.Contains("JoyStick off\n      Tick", s);
            Assert.Contains("Knife", s);
            s = p.Run("pad none", "wait 0.1");
            Assert.DoesNotContain("Knife", s);
            Assert.Contains("Mobile off\n      Tick", s);
            s = p.Run("click GamePadOn");
            Assert.Contains("JoyStick off\n      Tick", s);
            s = p.Run("click GamePadOff");
            Assert.Contains("Mobile off\n      Tick", s);
        }
    }

    [Fact]
    public void Job06_Demo()
    {
        using (Play p = new Play())
        {
            p.Menu();
            string s = p.Run("pad Xbox Controller", "wait 0.1", "click StartDemoGamePlay", "wait 2");
            Assert.Contains("scene level1 status Resume", s);
            // Play's constructor resets this flag to false, so a true value here comes from the
            // demo.
            Assert.True(MenuTutorial.gamePadDemoShouldPlay);
        }
    }

    [Fact]
    public void Job07_LinksAndShare()
    {
        using (Play p = new Play())
        {
            p.Menu();
            p.Run("click OpenBattleShipGame", "click OpenHeliGame", "click CASVR_Link_Click", "click More_Click",
                "click OpenFacebookPageUrl", "click Share_Click");
            string store = "OpenURL https://store.example/apps/";
            // Replace and TrimEnd normalise line endings so each click yields exactly one output
            // line, in click order.
            Assert.Equal(new[] { store + "details?id=com.example.commando", store + "details?id=com.example.helicopter",
                store + "details?id=com.example.sniper", store + "developer?id=ExampleStudio", store + "details?id=com.example.commando",
                "Share FPS Commando Adventure https://store.example/apps/details?id=com.example.commando" },
                p.Out.Replace("\r", "").TrimEnd().Split('\n'));
        }
    }

    [Fact]
    public void Job25_MenuAtNormalTime()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            p.Run("click Pause", "click GotoMenu false");
            // paused again while the menu loads, so only the menu itself can restore the time
            Assert.Contains("timeScale 0", p.Run("click Pause"));
            // Two seconds after loading, the menu itself must have put timeScale back to 1.
            Assert.Contains("scene menu status - timeScale 1", p.Run("wait 2"));
        }
    }

    [Theory]
    [InlineData(null, 1)]
    [InlineData(3, 4)]
    [InlineData(20, 9)]
    public void UnlockedLevelsClamped(int? saved, int unlocked)
    {
        using (Play p = new Play())
        {
            if (saved.HasValue) PlayerPrefs.SetInt("currentLevel", saved.Value);
            p.Menu();
            string s = p.Run("click MenuStartButton_Click");
            // Occurrences equal split parts minus one. The open prefix "[unlocked" matches
            // numbered labels such as "[unlocked4]".
            Assert.Equal(unlocked, s.Split("[unlocked").Length - 1);
            Assert.Equal(9 - unlocked, s.Split("[locked]").Length - 1);
        }
    }

    [Theory]
    [InlineData(9, 1, "env_bt level1")]
    [InlineData(9, 4, "env_mlt level4")]
    [InlineData(1, 9, "env_mltnew level9")]
    public void EnvironmentForLevel(int from, int level, string loads)
    {
        using (Play p = new Play())
        {
            p.Level(from);
            // The argument is the level plus one. For example, level 4 passes 5 and expects
            // env_mlt followed by level4.
            LevelController.instance.LoadEnvPlusLevel(level + 1);
            Assert.Equal("level" + from + " " + loads, Scenes(p, 20));
            Assert.DoesNotContain("Exception", p.Errors);
        }
    }

    [Theory]
    [InlineData("click MenuStartButton_Click", "MapView")]
    [InlineData("click MenuQuitButton_Click", "QuitPanel")]
    [InlineData("wait 3", "VR_Ad_PopUp")]
    public void EscapeOrder(string open, string closed)
    {
        using (Play p = new Play())
        {
            p.Menu();
            // The VR ad popup is opened by starting its coroutine directly, and the "wait 3" step
            // gives it time to appear.
            if (closed == "VR_Ad_PopUp") MenuGUIManager.instance.StartCoroutine(MenuGUIManager.instance.ShowAdPopUp(true));
            Assert.Contains(closed, p.Run(open));
            // One Escape press must close the open layer and return to LiveView without also
            // opening the quit panel, as it would from LiveView.
            string s = p.Run("key Escape", "wait 0.1");
            Assert.Contains("LiveView", s);
            Assert.DoesNotContain(closed, s);
            Assert.DoesNotContain("QuitPanel", s);
        }
    }
}
