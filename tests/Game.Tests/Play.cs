using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game through the host, as a player drives it; what the game writes to standard output
/// and standard error is captured. The game's static fields carry over between tests, so the ones
/// that the tests rely on are set here first.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly Host Host;
    readonly StringWriter output = new StringWriter();
    readonly StringWriter errors = new StringWriter();
    readonly TextWriter oldOut = Console.Out;
    readonly TextWriter oldError = Console.Error;

    public Play()
    {
        Console.SetOut(output);
        Console.SetError(errors);
        LevelController.adCallOnlyOnceonLoadingScreen = true;
        LevelController.adCallOnlyOnce = true;
        LevelController.adCallOnly = 0;
        GUIEvents.SwitchGamePadOn = false;
        PlayerControlsSwitch.isGamePadStatus = false;
        MyAudioSettings.soundEffects = 1;
        MyAudioSettings.background = 1;
        IndicatorDistance.isShowingMap = false;
        CameraClimber.canClimb = CameraClimber.climbNow = false;
        WeaponBehavior.actionOn = false;
        DrinkPickup.canPlaceBomb = false;
        InputControl.isPickable = false;
        GameStartManger.sniperShowEnd = false;
        MenuTutorial.gamePadDemoShouldPlay = false;
        VideoAd.instance = new VideoAd();
        Host = new Host();
    }

    /// <summary>Runs the command lines, then returns the screen.</summary>
    public string Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            string said = Host.Run(line);
            Assert.False(said.StartsWith("no ") || said.StartsWith("bad ") || said.StartsWith("unknown "), said);
        }
        return Host.Show();
    }

    /// <summary>From the loader to the menu.</summary>
    public string Menu() { return Run("wait 6"); }

    /// <summary>From the loader through the menu's level map into level n; levels 1..unlocked are open.</summary>
    public string Level(int n, int saved = 8)
    {
        PlayerPrefs.SetInt("currentLevel", saved);
        Menu();
        return Run("click MenuStartButton_Click", "click selectLevel " + n, "click MapPlay_click", "wait 2");
    }

    public string Out { get { return output.ToString(); } }
    public string Errors { get { return errors.ToString(); } }

    public void Dispose()
    {
        Console.SetOut(oldOut);
        Console.SetError(oldError);
    }
}
