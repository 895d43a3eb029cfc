/*
 * Covers the level flow through scripted Play sessions: start, pause and resume, restart, leaving
 * to the menu, the map, HUD, silencer, ads, climbing, the bomb timer, dialogs and saved progress.
 * Each test starts a level and drives it with Run commands or direct calls on LevelControl and
 * PlayerProfile, then searches the returned snapshot or reads component state. PlayerPrefs values
 * set before Level shape how the level starts, as in the silencer and ads tests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

    [Fact]
    public void Job08_LevelStart()
    {
        using (Play p = new Play())
        {
            string s = p.Level(2);
            // A direct start of level 2 skips the intro: no AnimationCamera or AnimationGUI,
            // controls unlocked, status Resume at full time scale and 1100 hit points, the
            // trailing space stopping a longer number from matching.
            Assert.StartsWith("scene level2 status Resume timeScale 1", s);
            Assert.Null(GameObject.Find("AnimationCamera"));
            Assert.DoesNotContain("AnimationGUI", s);
            Assert.False(InputControl.instance.lockControls);
            Assert.Contains("player hp 1100 ", s);
            Assert.DoesNotContain("Exception", p.Errors);
        }
    }

    [Fact]
    public void Job09_PauseAndResume()
    {
        using (Play p = new Play())
        {
            p.Level(2);
            string s = p.Run("click Pause");
            // Time.time is read after pausing, so a 1-second wait at timeScale 0 must leave it
            // unchanged; after Resume and a 1-second wait it must have moved by more than 0.9.
            float t = Time.time;
            Assert.Contains("status Pause timeScale 0", s);
            Assert.Contains("PauseDialog", s);
            Assert.DoesNotContain("HUD", s);
            p.Run("wait 1");
            Assert.Equal(t, Time.time);
            s = p.Run("click Resume", "wait 1");
            Assert.Contains("status Resume timeScale 1", s);
            Assert.DoesNotContain("PauseDialog", s);
            Assert.True(Time.time > t + 0.9f);
            // Escape toggles: the first press pauses, the second brings the HUD back and leaves
            // the status at Resume.
            Assert.Contains("status Pause timeScale 0", p.Run("key Escape"));
            Assert.Contains("HUD", p.Run("key Escape"));
            Assert.Equal(GameStatus.Resume, LevelControl.instance.gameStatus);
            // Sent to the background during play, the game pauses; a second freezing dialog keeps time frozen.
            Assert.Contains("status Pause timeScale 0", p.Run("send GameManager OnApplicationPause true"));
            Assert.Contains("timeScale 0", p.Run("click WatchVideoDialog"));
        }
    }

    [Fact]
    public void Job10_Restart()
    {
        using (Play p = new Play())
        {
            p.Level(2);
            LevelControl old = LevelControl.instance;
            // Restart reloads level2: the player moved to (5, 0, 5) is back at the origin and
            // LevelControl.instance is a new object.
            string s = p.Run("move 5 0 5", "click Pause", "click Restart", "wait 2");
            Assert.StartsWith("scene level2 status Resume timeScale 1", s);
            Assert.Contains(" at (0.0, 0.0, 0.0)", s);
            Assert.NotSame(old, LevelControl.instance);
            Assert.DoesNotContain("Exception", p.Errors);
        }
    }

    [Theory]
    [InlineData(true, "MapView", "LiveView")]
    [InlineData(false, "LiveView", "MapView")]
    public void Job11_BackToMenu(bool level, string shown, string hidden)
    {
        using (Play p = new Play())
        {
            p.Level(2);
            // GotoMenu's flag picks the menu view: true shows MapView, false LiveView, and the
            // other is absent from the snapshot.
            string s = p.Run("click GotoMenu " + level, "wait 3");
            Assert.StartsWith("scene menu", s);
            Assert.Contains(shown, s);
            Assert.DoesNotContain(hidden, s);
        }
    }

    [Fact]
    public void Job12_Map()
    {
        using (Play p = new Play())
        {
            p.Level(2);
            // The map hides the HUD and locks controls while open.
            string s = p.Run("click ShowMap true");
            Assert.Contains("PlayerMarker", s);
            Assert.DoesNotContain("HUD", s);
            Assert.True(InputControl.instance.lockControls);
            p.Run("move 5 0 10", "wait 0.1");
            // The marker maps world x to x and world z to negative y: the player at (5, 0, 10)
            // puts it at (5, -10, 0).
            Assert.Equal(new Vector3(5, -10, 0), At("PlayerMarker"));
            // Mouse0 and Escape each close the map and return to Resume, and after Escape the
            // controls are unlocked again.
            s = p.Run("key Mouse0");
            Assert.DoesNotContain("PlayerMarker", s);
            Assert.Contains("status Resume", s);
            p.Run("click ShowMap true");
            s = p.Run("key Escape");
            Assert.DoesNotContain("PlayerMarker", s);
            Assert.Contains("status Resume", s);
            Assert.False(InputControl.instance.lockControls);
        }
    }

    [Fact]
    public void Job13_Hud()
    {
        using (Play p = new Play())
        {
            p.Level(2);
            // With 15 rifle bullets left the HUD shows 15/90 and a half-full reload bar, offers
            // Crouch and shows neither the pick nor the bomb button.
            string s = p.Run("set WeaponBehavior.bulletsLeft 15 rifle", "wait 0.4");
            Assert.Contains("Ammo \"15/90\"", s);
            Assert.Contains("ReloadBar 0.50", s);
            Assert.Contains("Weapon [rifle]", s);
            Assert.Contains("Crouch", s);
            Assert.DoesNotContain("TapToPick", s);
            Assert.DoesNotContain("BombButton", s);
            // Weapon 1, the pistol, turns zoom and reload off and empties the ammo text; crouching
            // swaps Crouch for Stand, and the pick and bomb flags bring their buttons in.
            s = p.Run("set PlayerWeapons.currentWeapon 1", "set FPSRigidBodyWalker.crouched true",
                "set InputControl.isPickable true", "set DrinkPickup.canPlaceBomb true", "wait 0.4");
            Assert.Contains("Zoom off", s);
            Assert.Contains("Reload off", s);
            Assert.Contains("Ammo \"\"", s);
            Assert.Contains("Weapon [pistol]", s);
            Assert.Contains("Stand", s);
            Assert.DoesNotContain("Crouch", s);
            Assert.Contains("TapToPick", s);
            Assert.Contains("BombButton", s);
            // With the gamepad on, the pick prompt becomes the PadPick text instead of TapToPick;
            // weapon 0 is the knife.
            s = p.Run("set PlayerWeapons.currentWeapon 0", "set GUIEvents.SwitchGamePadOn true", "pad Gamepad", "wait 0.4");
            Assert.Contains("Weapon [knife]", s);
            Assert.Contains("PadPick \"Press A to pick up\"", s);
            Assert.DoesNotContain("TapToPick", s);
        }
    }

    [Fact]
    public void Job14_SilencerToggledAndForcedOff()
    {
        using (Play p = new Play())
        {
            Assert.Contains("Count \"10\"", p.Level(2));
            Image i = GameObject.Find("Silencer").GetComponent<Image>();
            // The silencer image is gray when off and white when on, and each click flips it.
            Assert.Equal(Color.gray, i.color);
            p.Run("click SilencerStatusToggle", "wait 0.4");
            Assert.Equal(Color.white, i.color);
            p.Run("click SilencerStatusToggle", "wait 0.4");
            Assert.Equal(Color.gray, i.color);
        }
        using (Play p = new Play())
        {
            // With no barrel bullets left but the status saved as on, the level hides the silencer
            // and forces BarrelBulletsStatusProp to false.
            PlayerPrefs.SetInt("BarrelBullets", 0);
            PlayerPrefs.SetInt("BarrelBulletsStatus", 1);
            Assert.DoesNotContain("Silencer", p.Level(2));
            Assert.False(PlayerProfile.instance.BarrelBulletsStatusProp);
        }
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void Job14_SilencedEnemyAlertsNoOne(bool silenced, bool alerted)
    {
        using (Play p = new Play())
        {
            p.Level(2);
            // The silencer is set after the level starts and before the player moves to (3, 0,
            // 38); Enemy3 wakes either way, but Enemy2 only without the silencer.
            PlayerProfile.instance.BarrelBulletsStatusProp = silenced;
            p.Run("move 3 0 38", "wait 6");
            Assert.True(GameObject.Find("Enemy3").GetComponent<EnemyAI>().amIActive());
            Assert.Equal(alerted, GameObject.Find("Enemy2").GetComponent<EnemyAI>().amIActive());
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Job22_Ads(bool removed)
    {
        using (Play p = new Play())
        {
            if (removed) PlayerPrefs.SetInt("RemoveAds", 1);
            p.Level(2);
            // Errors grows over the session, so each check records its length and searches only
            // the text added since, tying each ad line to the step just run.
            int n = p.Errors.Length;
            p.Run("click Pause", "wait 1");
            Assert.Equal(!removed, p.Errors.Substring(n).Contains("Ad: ShowUnityOrAndHeyzapp"));
            n = p.Errors.Length;
            p.Run("click Resume", "send Player ApplyDamage 5000", "wait 4");
            // Pausing, failing, clearing and going to the menu each log their own ad request
            // unless RemoveAds is set, and with it set no line starting "Ad: Show" appears at all.
            Assert.Contains("FailedDialog", p.Host.Show());
            Assert.Equal(!removed, p.Errors.Substring(n).Contains("Ad: showHezap_elseAplovin_elseAdmob"));
            p.Run("click Restart", "wait 2");
            n = p.Errors.Length;
            Assert.Contains("ClearDialog", p.Run("move 0 0 80", "wait 18"));
            Assert.Equal(!removed, p.Errors.Substring(n).Contains("Ad: ShowUnityOrAndHeyzapp"));
            n = p.Errors.Length;
            p.Run("click GotoMenu false", "wait 3");
            Assert.Equal(!removed, p.Errors.Substring(n).Contains("Ad: ShowInterstitial"));
            if (removed) Assert.DoesNotContain("Ad: Show", p.Errors);
        }
    }

    [Fact]
    public void Job23_Climb()
    {
        using (Play p = new Play())
        {
            Assert.DoesNotContain("ClimbButton", p.Level(2));
            // The climb button appears once the player reaches x 9, and ClimbNow lifts the player
            // to (10, 2, 0).
            Assert.Contains("ClimbButton", p.Run("move 9 0 0", "wait 0.4"));
            Assert.Contains(" at (10.0, 2.0, 0.0)", p.Run("click ClimbNow"));
        }
    }

    [Fact]
    public void Job24_Bomb()
    {
        using (Play p = new Play())
        {
            p.Level(2);
            // The bomb is placed at the player's position, (4, 0, 4); its timer starts at 02:00,
            // the bomb button goes, and two seconds later the timer reads 01:58.
            string s = p.Run("set DrinkPickup.canPlaceBomb true", "move 4 0 4", "wait 0.4", "click placeBomb", "wait 0.4");
            Assert.Equal(new Vector3(4, 0, 4), At("Bomb"));
            Assert.Contains("Timer \"02:00\"", s);
            Assert.DoesNotContain("BombButton", s);
            Assert.Contains("Timer \"01:58\"", p.Run("wait 2"));
        }
    }

    [Theory]
    [InlineData(-1f, "00:00")]
    [InlineData(125.7f, "02:05")]
    [InlineData(600f, "10:00")]
    public void TimeString(float seconds, string shown)
    {
        using (Play p = new Play())
        {
            p.Level(1);
            // Minutes and seconds come out as two digits each, with fractions dropped and
            // negatives shown as zero: 125.7 gives 02:05, 600 gives 10:00 and -1 gives 00:00.
            Assert.Equal(shown, LevelControl.instance.GetTimeString(seconds));
        }
    }

    [Fact]
    public void DialogsLeaveStatus()
    {
        using (Play p = new Play())
        {
            p.Level(2);
            // The video dialog only freezes and unfreezes time, leaving defaultStatus; closing the
            // map from a paused game resumes it.
            LevelControl.instance.VideoDialog(true);
            Assert.Contains("status defaultStatus timeScale 0", p.Run("wait 0.1"));
            LevelControl.instance.VideoDialog(false);
            Assert.Contains("status defaultStatus timeScale 1", p.Run("wait 0.1"));
            p.Run("click Pause");
            LevelControl.instance.MapButton_Click(false);
            Assert.Contains("status Resume timeScale 1", p.Run("wait 0.1"));
        }
    }

    [Fact]
    public void EscapeInPauseClosesCoinsThenBundleThenResumes()
    {
        using (Play p = new Play())
        {
            p.Level(2);
            p.Run("key Escape", "click BundleSwitch true");
            // While paused, each Escape closes one layer: the coins dialog first, then the bundle,
            // and only then does play resume.
            LevelControl.instance.CoinsDialog.SetActive(true);
            string s = p.Run("key Escape");
            Assert.DoesNotContain("CoinsDialog", s);
            Assert.Contains("Bundle", s);
            Assert.Contains("status Pause", s);
            s = p.Run("key Escape");
            Assert.DoesNotContain("Bundle", s);
            Assert.Contains("status Pause", s);
            Assert.Contains("status Resume", p.Run("key Escape"));
        }
    }

    [Fact]
    public void EscapeClosesHealthRecoveryWhenNotPlaying()
    {
        using (Play p = new Play())
        {
            p.Level(2);
            LevelControl.instance.HealthRecoveryDialog.SetActive(true);
            // During play, Escape with the health-recovery dialog open neither pauses nor closes
            // it; once the status is defaultStatus, Escape closes the dialog and the status
            // returns to Resume.
            string s = p.Run("key Escape");
            Assert.Contains("status Resume", s);
            Assert.Contains("HealthRecoveryDialog", s);
            LevelControl.instance.GameStatusChange(GameStatus.defaultStatus);
            s = p.Run("key Escape");
            Assert.DoesNotContain("HealthRecoveryDialog", s);
            Assert.Contains("status Resume", s);
        }
    }

    [Theory]
    [InlineData(2, GameStatus.Clear, 3)]
    [InlineData(8, GameStatus.Clear, 8)]
    [InlineData(2, GameStatus.Failed, 2)]
    public void ProgressSavedOnClearOnlyRising(int saved, GameStatus end, int expected)
    {
        using (Play p = new Play())
        {
            p.Level(3, saved);
            // On Clear the saved level becomes the larger of the saved value and the level played,
            // so 2 rises to 3 and 8 stays 8; Failed leaves it unchanged.
            LevelControl.instance.GameStatusChange(end);
            Assert.Equal(expected, PlayerPrefs.GetInt("currentLevel"));
        }
    }
}
