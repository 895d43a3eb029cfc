/*
 * Handles the button events for the menu and gameplay screens, and passes most clicks on to
 * LevelControl, MenuGUIManager, MenuTutorial and the ad managers. Start sets the static instance,
 * seeds the gamepad mode on first launch and tops up low player health outside the menu. The
 * shared static SwitchGamePadOn is set by GamePadOn and GamePadOff, and by Update when it detects
 * a joystick in the menu scene. In the menu, Update shows that mode on the toggle buttons. For the
 * rewarded video, WatchVideo plays the ad and polls it with CheckVideoStatus1. WatchVideoCompleted
 * then restores health and resumes play, while WatchVideoCanceled kills the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class GUIEvents : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so it is unset until this object's Start has run.
    /// </summary>
    public static GUIEvents instance;           
    
    /// <summary>
    /// EnableCameras sets the far clip plane of each of these cameras to farClipPlane.
    /// </summary>
    public Camera[] cams;

    public bool place;

    public GameObject GamePadDialogue;
    public GameObject warningStatus;

    public UnityEngine.UI.Button JoyStick;
    public UnityEngine.UI.Button Mobile;

    public GameObject Knife;
    /// <summary>
    /// Static, so the chosen control mode lasts across scene loads within one run.
    /// </summary>
    public static bool SwitchGamePadOn = true;

    public GameObject JoyStickTik;
    public GameObject MobileTik;

    public bool StatusFlag;
    public bool StatusFlagOnce;
    /// <summary>
    /// Instance field, so the SkipDemo guard in Start applies once for each GUIEvents object.
    /// </summary>
    bool once = true;

    /// <summary>
    /// OneTimeOn and OneTimeOff remember the last joystick state Update saw. SwitchGamePadOn is
    /// therefore overwritten only when a controller appears or disappears, not every frame, and a
    /// choice made with GamePadOn or GamePadOff holds until then.
    /// </summary>
    public bool OneTimeOn;
    public bool OneTimeOff;

    public GameObject HeliCobra;
    public GameObject LoadingScreenTemp;
    public GameObject gameplayUIObj;

    void Start()
    {
        instance = this;	

        if (PlayerControlsSwitch.isGamePadStatus)
        {
            StatusFlagOnce = true;
        }
        else
        {
            StatusFlagOnce = false;
        }

        EnableCameras();

        // A missing "firstTime" key reads as 0. On first launch the mode is copied from
        // PlayerControlsSwitch and the key is set to 1, so later launches skip this and keep the
        // static's current value.
        if (PlayerPrefs.GetInt("firstTime") == 0)
        {
            SwitchGamePadOn = PlayerControlsSwitch.isGamePadStatus;
            PlayerPrefs.SetInt("firstTime", 1);
        }

        if (Application.loadedLevelName == "level1" )
        {
            if (once)
            {
                // SkipDemo is written only when the scene named level1 is also build index 2.
                if (Application.loadedLevel == 2)
                {
                    PlayerPrefs.SetString("SkipDemo", "Skip");
                }
                once = false;
            }
           
            // Unlocks input, then Skip starts the scene and skips the stand-up animation.
            InputControl.instance.lockControls = false;
            Skip();
        }

        if (Application.loadedLevelName != "menu")
        {
            // Outside the menu, a player below 1000 hit points gets 1000 more, so 400 becomes
            // 1400. The profile is read from the player, raised, written back to the player and
            // then saved to prefs.
            if (PlayerProfile.instance.healthHitpoints < 1000)
            {
                PlayerProfile.instance.UpdateFromPlayer();
                PlayerProfile.instance.healthHitpoints += 1000;
                PlayerProfile.instance.UpdateIntoPlayer();

                PlayerProfile.instance.UpdateIntoPrefs();
            }
        }
	}
    void OnApplicationQuit()
    {
    }

    public void OpenBattleShipGame()
    {
        Application.OpenURL("https://store.example/apps/details?id=com.example.commando");
    }
    public void OpenHeliGame()
    {
        Application.OpenURL("https://store.example/apps/details?id=com.example.helicopter");
    }

    public void Pause() 
    {
        PlaySound.Click.PlayButtonSound();        
        LevelControl.instance.GameStatusChange(GameStatus.Pause);
    }

    /// <summary>
    /// A null cams array is skipped. The value comes from the farClipPlane field, which defaults to
    /// 750.
    /// </summary>
    public void EnableCameras()
    {
        if (cams != null)
        {
            foreach (Camera cam in cams)
            {
				cam.farClipPlane = farClipPlane;
            }
        }
    }
	public float farClipPlane = 750;
   
	public void Skip() {
		StartScenceManager.instance.StartNow ();
		LevelRestartManager.instance.SkipStandupAnim ();
	}

    public void Resume()
    {
        PlaySound.Click.PlayButtonSound();
        LevelControl.instance.GameStatusChange(GameStatus.Resume);
    }
    
	public void Restart() 
	{
        PlaySound.Click.PlayButtonSound();

        // SkipDemo and the "Restarting" status are saved to prefs before the restart is requested.
        if (Application.loadedLevel == 2)
        {
            PlayerPrefs.SetString("SkipDemo", "Skip");
        }
        PlayerPrefs.SetString ("GameStatus", "Restarting");

		// locked is cleared only for the Restart status change and set again right after it.
		LevelControl.instance.locked = false;

		// In the scene named "My", the dead flag on the player's FPSPlayer is not reset.
		if (!Application.loadedLevelName.Equals("My"))
		{
            InputControl.instance.gameObject.GetComponent<FPSPlayer>().dead = false;
        }
            LevelControl.instance.GameStatusChange(GameStatus.Restart);
        LevelControl.instance.locked = true;
    }
    
    public void GotoMenu(bool menu)
    {
        PlaySound.Click.PlayButtonSound();

        // The interstitial is delayed 0.3 s so the click sound and menu transition start first;
        // AdsCaller skips it when RemoveAds is saved.
        Invoke("AdsCaller", 0.3f);
        
        // HeliCobra is hidden only in scenes whose name contains "My".
        if (Application.loadedLevelName.Contains("My") && HeliCobra)
        {
            HeliCobra.SetActive(false);
        }

        LevelControl.instance.MenuButton_Click(menu);
    }
    
    public void OpenFacebookPageUrl()
    {
        Application.OpenURL("https://store.example/apps/details?id=com.example.commando");

        PlaySound.Click.PlayButtonSound();
    }
    
    /// <summary>
    /// Every branch starts the demo and plays the click. gamePadDemoShouldPlay ends up true only
    /// when both SwitchGamePadOn and the gamepad status are set.
    /// </summary>
    public void StartDemoGamePlay() {
        if (SwitchGamePadOn)
        {
            if (PlayerControlsSwitch.isGamePadStatus)
            {
                MenuTutorial.instance.StartDemoPlay();
                PlaySound.Click.PlayButtonSound();
                MenuTutorial.gamePadDemoShouldPlay = true;

            }
            else
            {
                MenuTutorial.instance.StartDemoPlay();
                PlaySound.Click.PlayButtonSound();
                MenuTutorial.gamePadDemoShouldPlay = false;

            }
        }
        else
        {
            MenuTutorial.instance.StartDemoPlay();
            PlaySound.Click.PlayButtonSound();
            MenuTutorial.gamePadDemoShouldPlay = false;

        }
    }


    public void ShowMap(bool show)
    {
        PlaySound.Click.PlayButtonSound();
        // The map flag is set before LevelControl handles the toggle.
        IndicatorDistance.isShowingMap = show;
        LevelControl.instance.MapButton_Click(show);
    }
    
    
    public void ClimbNow()
    {
        CameraClimber.climbNow = true;
    }

    public void BuyCash () {
	
	}

	public void PurchaseBundle()
    {
	}

	public void SilencerStatusToggle()
    {
		// GUIUpdatePlayMode forces this back to false whenever barrelBullets drops to zero or
		// below.
		PlayerProfile.instance.BarrelBulletsStatusProp = !PlayerProfile.instance.BarrelBulletsStatusProp;
	}

    public void WatchVideoDialog () {

        LevelControl.instance.VideoDialog(true);
    }

    public void WatchVideo()
    {
        // In the Windows editor the video counts as watched at once. Elsewhere the ad is requested
        // and its status is polled.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            WatchVideoCompleted();
        }else
		{
			VideoAd.instance.PlayUnityVideoAd(string.Empty);
			StartCoroutine(CheckVideoStatus1());
		}
    }
	public void WatchTemp()
	{
		AdsManager.SharedObject().ShowUnityApplovinReward();
	}
	public void WatchSimple()
	{
		AdsManager.SharedObject().ShowUnityAdd();
	}



    /// <summary>
    /// count starts at 100 and rises by one per pass, and each pass waits about one frame. From the
    /// 170th pass (count 270) it shows "not available" if the ad is not showing or any of cached,
    /// loaded or watched is false. On the 200th pass (count 300) it makes a final check and stops,
    /// so at 60 fps the wait is roughly 3.3 seconds.
    /// </summary>
    IEnumerator CheckVideoStatus1() {
        int count = 100;
        while (true) {
            count++;
            LevelControl.instance.videoDialogStatusText.text = "Please wait checking video availability...";

            if (count >= 270) {
                if (VideoAd.instance.show) {
                    if (!VideoAd.instance.cached || !VideoAd.instance.loaded || !VideoAd.instance.watched) {
                        LevelControl.instance.videoDialogStatusText.text = "Sorry, video is not available!";
                    }
                } else {
                    LevelControl.instance.videoDialogStatusText.text = "Sorry, video is not available!";
                }
            }

            if (count >= 300) {
                if (VideoAd.instance.show) {
                    // At the final check, an ad that is showing fails only if it is not cached, or
                    // neither loaded nor watched. It is cancelled only if also not watched, and an
                    // ad that is not showing is always cancelled.
                    if (!VideoAd.instance.cached || (!VideoAd.instance.loaded && !VideoAd.instance.watched)) {
                        LevelControl.instance.videoDialogStatusText.text = "Sorry, video is not available!";
                        if (!VideoAd.instance.watched) {
                            WatchVideoCanceled();
                        }
                    }
                } else {
                    LevelControl.instance.videoDialogStatusText.text = "Sorry, video is not available!";
                    WatchVideoCanceled();
                }
                break;
            }

            yield return new WaitForSeconds(0f);
        }

    }

    /// <summary>
    /// Shows the waiting text and yields once.
    /// </summary>
    IEnumerator CheckVideoStatus() 
	{
        LevelControl.instance.videoDialogStatusText.text = "Please wait checking video availability...";
        yield return new WaitForSeconds(0f);
    }

    public void WatchVideoCompleted() {
        LevelControl.instance.VideoDialog(false);
        FPSPlayer p = InputControl.instance.gameObject.GetComponent<FPSPlayer>();
        // Restores full health before gameplay resumes.
        p.hitPoints = p.maximumHitPoints;
        if (gameplayUIObj)
        {
            gameplayUIObj.SetActive(true);
        }
        StartCoroutine("AddDelay");
    }

    /// <summary>
    /// Resumes only if the mission is not complete and the player is not dead. The delay text is
    /// hidden either way, and the 0.5 s wait comes after all the work.
    /// </summary>
    IEnumerator AddDelay() {
        if (!MissionCompletionHandler.instance.complete && !InputControl.instance.gameObject.GetComponent<FPSPlayer>().dead) {
            LevelControl.instance.locked = false;
            LevelControl.instance.GameStatusChange(GameStatus.Resume);
        }
        LevelControl.instance.delayStatusText.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
    }

    public void WatchVideoCanceled() {
        LevelControl.instance.VideoDialog(false);
        VideoAd.instance.videoRequested = true;
        VideoAd.instance.show = false;
        FPSPlayer p = InputControl.instance.gameObject.GetComponent<FPSPlayer>();
        // Damage is one more than the current hit points, so the player dies: 35 hit points take
        // 36.
        p.ApplyDamage(p.hitPoints + 1);
    }
    /// <summary>
    /// Same steps as WatchVideoCanceled.
    /// </summary>
    public void CrossVideoDialog() {
        LevelControl.instance.VideoDialog(false);
        VideoAd.instance.videoRequested = true;
        VideoAd.instance.show = false;
        FPSPlayer p = InputControl.instance.gameObject.GetComponent<FPSPlayer>();
        p.ApplyDamage(p.hitPoints + 1);
    }

    public void CASVR_Link_Click()
    {
        PlaySound.Click.PlayButtonSound();
        Application.OpenURL("https://store.example/apps/details?id=com.example.sniper");
    }
    public void More_Click()
    {
        PlaySound.Click.PlayButtonSound();
        Application.OpenURL("https://store.example/apps/developer?id=ExampleStudio");
    }

    public void RemovesAds_Click()
    {
    }


    public void Share_Click()
    {
        PlaySound.Click.PlayButtonSound();
        SocialNetworks.ShareURL("FPS Commando Adventure", "https://store.example/apps/details?id=com.example.commando");
    }

    void AdsCaller()
    {
        // Checks only whether the RemoveAds key exists, not its value.
        if (!PlayerPrefs.HasKey("RemoveAds"))
        {
            AdsManager.SharedObject().ShowInterstitial();
        }
    }

    public void MenuStartButton_Click()
    {
        // The loading screen is hidden after a fixed 3 seconds, whatever the load progress is.
        Invoke("AdsCaller", 0.3f);
        if (LoadingScreenTemp)
        {
            LoadingScreenTemp.SetActive(true);
        }
        Invoke("DeactiveLoadingScreen", 3f);
        MenuGUIManager.instance.MenuStartButton_Click();
    }

    void DeactiveLoadingScreen()
    {
        if (LoadingScreenTemp)
        {
            LoadingScreenTemp.SetActive(false);
        }
    }

    public void MenuBackButton_Click()
    {
        PlaySound.Click.PlayButtonSound();
        MenuGUIManager.instance.MenuBackButton_Click();
    }

    public void MapPlay_click()
    {
        PlaySound.Click.PlayButtonSound();
        MenuGUIManager.instance.MapLoadLevel();
    }

    public void MenuQuitYes_click()
    {
        PlaySound.Click.PlayButtonSound();
        // Puts the system sleep timeout back before quitting.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Application.Quit();
    }

    public void placeBomb()
    {
        place = true;
    }

    public void MenuQuitNo_click()
    {
        PlaySound.Click.PlayButtonSound();
        MenuGUIManager.instance.MenuBackButton_Click();
    }

    public void MenuSettings_click()
    {
        PlaySound.Click.PlayButtonSound();
        MenuGUIManager.instance.MenuSettingsButton_Click();
    }

    public void MenuSound_click(bool status)
    {
        PlaySound.Click.PlayButtonSound();
        MenuGUIManager.instance.MenuSound_click(status);
    }

    public void MenuMusic_click(bool status)
    {
        PlaySound.Click.PlayButtonSound();
        MenuGUIManager.instance.MenuMusic_click(status);
    }

    /// <summary>
    /// Shows the knife one second after the coroutine starts.
    /// </summary>
    IEnumerator ActiveKnife()
    {
        yield return new WaitForSeconds(1f);
        Knife.SetActive(true);
    }

    void Update()
    {
        // Whenever the status name contains Delay, Resume or Playing, the gameplay UI is switched
        // on. This method only ever enables it.
        if (LevelControl.instance)
        {
            string status = LevelControl.instance.gameStatus.ToString();
            if (status.Contains("Delay") || status.Contains("Resume") || status.Contains("Playing"))
            {
                gameplayUIObj.SetActive(true);
            }
        }

        if (Application.loadedLevelName.Contains("menu"))
        {
            // In the menu, the knife and the demo flag follow PlayerControlsSwitch on every frame.
            if (PlayerControlsSwitch.isGamePadStatus)
            {
                MenuTutorial.gamePadDemoShouldPlay = true;
                Knife.SetActive(true);
            }
            else
            {
                MenuTutorial.gamePadDemoShouldPlay = false;
                Knife.SetActive(false);
            }

            // Only the first reported joystick is checked, and an empty name counts as no
            // controller connected.
            if (Input.GetJoystickNames().Length > 0)
            {
                string[] joystickNames = Input.GetJoystickNames();
                if (!joystickNames[0].Equals(string.Empty))
                {
                    if (!OneTimeOn)
                    {
                        SwitchGamePadOn = true;
                        OneTimeOn = true;
                        OneTimeOff = false;
                    }
                }
                else if (!OneTimeOff)
                {
                    SwitchGamePadOn = false;
                    OneTimeOn = false;
                    OneTimeOff = true;
                }
            }

            // The active mode's button is ticked and made non-interactable, so only the other mode
            // can be picked.
            if (!SwitchGamePadOn)
            {
                GamePadDialogue.SetActive(false);
                JoyStickTik.SetActive(false);
                MobileTik.SetActive(true);
                JoyStick.interactable = true;
                Mobile.interactable = false;
            }
            else
            {
                GamePadDialogue.SetActive(true);
                JoyStickTik.SetActive(true);
                MobileTik.SetActive(false);
                JoyStick.interactable = false;
                Mobile.interactable = true;
            }
        }
    }

    /// <summary>
    /// Recomputes StatusFlagOnce each time the object is enabled, the same way Start does.
    /// </summary>
    void OnEnable()
    {
        if (PlayerControlsSwitch.isGamePadStatus)
        {
            StatusFlagOnce = true;
        }
        else
        {
            StatusFlagOnce = false;
        }
    }

    /// <summary>
    /// In the menu, Update shows this choice until the joystick connection changes.
    /// </summary>
    public void GamePadOn()
    {
        SwitchGamePadOn = true;
        StatusFlag = true;
    }

    public void GamePadOff()
    {
        SwitchGamePadOn = false;
        StatusFlag = false;
    }
}
