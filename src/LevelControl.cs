/*
 * Drives the in-level state machine: GameStatusChange stores a GameStatus, starts or pauses
 * background music and refreshes the on-screen panels, while Update turns Escape presses and map
 * clicks into status changes, and OnApplicationPause does the same for app pauses.
 * ChangeDialogStatus shows the panel set for the current status and freezes or restores
 * Time.timeScale through PauseTimeScaleToggle, which remembers the last running scale. After a
 * panel refresh (unless the RemoveAds key exists) and after each load started through LevelLoader,
 * the UpdateAdsStatus coroutine reads the status and shows or hides ads. Clearing a level records
 * the highest cleared level index in PlayerPrefs, and scene changes go through LevelController.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// defines all the game controls
/// </summary>
public class LevelControl : MonoBehaviour
{
    /// <summary>
    /// Current status; its inspector value is the status Start applies when the scene starts.
    /// </summary>
    public GameStatus gameStatus;

	public GameObject playDialog;
	public GameObject joystick;
	public GameObject pauseDialog;
	public GameObject clearDialog;
	public GameObject failedDialog;
    public GameObject videoDialog;
    public Text videoDialogStatusText;
    public Text delayStatusText;

    public GameObject levelLoadingObj;
	
	public GameObject Radar;
	public GameObject Map;
    public GameObject CoinsDialog;
    public GameObject HealthRecoveryDialog;
	
	/// <summary>
	/// Last non-zero Time.timeScale seen when pausing; Start seeds it, so unpausing before any
	/// pause restores the starting scale.
	/// </summary>
	private float pausedTimeScale;
	private AsyncOperation level;
	/// <summary>
	/// Set in Awake so other scripts, such as LevelRestartManager, can call GameStatusChange; a
	/// later LevelControl replaces it.
	/// </summary>
	public static LevelControl instance = null;
	
	

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Seeds the restore value before any status change can freeze time.
		pausedTimeScale = Time.timeScale;
		
		// The inspector status is pushed through GameStatusChange so panels, music and time scale
		// match it from the first frame. For any status the switch handles, its assignment
		// replaces the incremented value; for one it does not, gameStatus stays one step past the
		// inspector value.
		GameStatus cachedGameStatus = gameStatus;
	    gameStatus++;
		GameStatusChange(cachedGameStatus);

	}

	public bool locked;
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{

	    // While Playing, Resume or Pause, Escape acts as a back button; in any other state it only
	    // closes the coins or health-recovery panel.
	    if (gameStatus == GameStatus.Playing || gameStatus == GameStatus.Resume || gameStatus == GameStatus.Pause)
	    {
	        // Pausing is refused while the pause or health-recovery panel is open or while
	        // WeaponBehavior.actionOn is set.
	        if ((!pauseDialog.activeInHierarchy) && (!HealthRecoveryDialog.activeInHierarchy) && (Input.GetKeyDown(KeyCode.Escape)) && WeaponBehavior.actionOn == false)
	        {
                GameStatusChange(GameStatus.Pause);
            }
            else if (pauseDialog.activeInHierarchy && (Input.GetKeyDown(KeyCode.Escape)))
	        {
                    // Inside the pause menu Escape closes the topmost layer first: the coins
                    // panel, then the shop bundle, and only with neither open does it resume play.
                    if (CoinsDialog.activeInHierarchy)
                    {
                        CoinsDialog.SetActive(false);
                    }
                    else if (ShopLockManager.instance.BundleObj.activeInHierarchy)
                    {
                        ShopLockManager.instance.BundleSwitch(false);
                    }
                    else
                    {
                        GameStatusChange(GameStatus.Resume);
                    }
   
                
	        }
	    }
        else if (Input.GetKeyDown(KeyCode.Escape))
	    {
	         if (CoinsDialog.activeInHierarchy)
	            {
	                CoinsDialog.SetActive(false);
	            }
	            else if (HealthRecoveryDialog.activeInHierarchy)
	            {
                    // This branch runs only outside Playing, Resume and Pause, so closing health
                    // recovery moves to Resume, which also restores the time scale.
                    HealthRecoveryDialog.SetActive(false);
                    GameStatusChange(GameStatus.Resume);
	            }
	    }

	    // While the map is open, a click or Escape closes it; MapButton_Click(false) then unlocks
	    // input and resumes.
	    if (IndicatorDistance.isShowingMap)
	    {
	        if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Escape))
	        {

	            IndicatorDistance.isShowingMap = false;
                MapButton_Click(false);
	        }
	    }

		if (level != null)
		{
			levelLoadingObj.GetComponentInChildren<Slider>().value = level.progress;
		}

	}

	/// <summary>
	/// converts the timer to time format
	/// </summary>
	/// <returns>The time string.</returns>
	/// <param name="levelTimer">Level timer.</param>
	public string GetTimeString(float levelTimer)
	{
		// Zero or negative time reads as 00:00. Example: 125.7 s gives minutes 2 and seconds 5, so
		// "02:05"; 6000 s gives minutes 100, so "100:00", as minutes are not capped.
		if (levelTimer <= 0)
			return "00:00";
		
		float minuteCount = Mathf.Floor(levelTimer / 60);
		float secondCount = Mathf.Floor(levelTimer % 60);
		
		return string.Format("{0}{1}{2}:{3}{4}", string.Empty, minuteCount < 10 ? "0" : string.Empty, minuteCount, secondCount < 10 ? "0" : string.Empty, secondCount);
	}


    public void VideoDialog(bool show)
    {
        // Showing hides the panels through defaultStatus, which leaves time running, so time is
        // frozen separately afterwards and input is locked. Hiding restores time and input but
        // does not change gameStatus, which stays defaultStatus.
        if (show)
        {
            videoDialog.SetActive(true);
            InputControl.instance.lockControls = true;
            GameStatusChange(GameStatus.defaultStatus);
            PauseTimeScaleToggle(true);
        }
        else
        {
            videoDialog.SetActive(false);
            InputControl.instance.lockControls = false;
            PauseTimeScaleToggle(false);
        }
    }
    public void MapButton_Click(bool show)
	{
		// Unlike VideoDialog, opening the map does not freeze time; closing it goes to Resume,
		// which restores the saved time scale and the play panels.
		if (show)
		{
			Map.SetActive(true);
		    InputControl.instance.lockControls = true;
			GameStatusChange(GameStatus.defaultStatus);
		}
		else
		{
			Map.SetActive(false);
		    InputControl.instance.lockControls = false;
		    GameStatusChange(GameStatus.Resume);
		}
	}
	
	/// <summary>
	/// Menus the button_ click.
	/// </summary>
    /// <param name="level">If set to <c>true</c> Starts Level Window</param>
	public void MenuButton_Click(bool level)
	{
	    // MenuWindow is read and deleted by MenuGUIManager.Start: "Level" opens the map view
	    // there, anything else leaves the live view. Scene index 1 is then loaded through
	    // LevelLoader.
	    if (level)
	    {
            PlayerPrefs.SetString("MenuWindow", "Level");
	    }
	    else
	    {
            PlayerPrefs.SetString("MenuWindow", "Home");
	    }
        LevelLoader(1);
	}

    public bool GameStatusChange(GameStatus gs)
    {


        // Each case stores the status before its music and panel steps; play-type statuses call
        // BgMusicCheck and stopping ones pause music. Unlisted values only print, but the score
        // and prefs steps below still run.
        switch (gs)
        {
            case GameStatus.defaultStatus:
                {

                    gameStatus = GameStatus.defaultStatus;
                    PlaySound.BgMusicCheck();
                    ChangeDialogStatus();

                    break;
                }
            case GameStatus.Resume:
                {

                    gameStatus = GameStatus.Resume;
                    PlaySound.BgMusicCheck();
                    ChangeDialogStatus();

                    break;
                }
                
                case GameStatus.Delay:
                {

                    gameStatus = GameStatus.Delay;
                    ChangeDialogStatus();
                    PlaySound.BgMusicCheck();
                    break;
                }

            case GameStatus.Playing:
                {

                    gameStatus = GameStatus.Playing;
                    PlaySound.BgMusicCheck();
                    ChangeDialogStatus();
                    break;
                }
                 
            case GameStatus.Pause:
				{
                    gameStatus = GameStatus.Pause;
                    PlaySound.PauseBgMusic();
                    ChangeDialogStatus();
					break;
				}
				
			case GameStatus.Restart:
				{
					gameStatus = GameStatus.Restart;
					PlaySound.PauseBgMusic();
					// The current scene is reloaded through LevelLoader before the panels are
					// hidden; LevelLoader also lifts the time scale to at least 1.
					LevelLoader(Application.loadedLevel);
					ChangeDialogStatus();
					break;
				}
				
			case GameStatus.Failed:
				{
					gameStatus = GameStatus.Failed;
					PlaySound.PauseBgMusic();
					// Scores update at once, while ChangeDialogStatus, which shows the panel and
					// freezes time, runs 3.1 seconds later through Invoke.
					GameScores.instance.UpdateFailed();
					Invoke("ChangeDialogStatus", 3.1f);
					break;
				}
				
			case GameStatus.Clear:
				{
					gameStatus = GameStatus.Clear;
					PlaySound.PauseBgMusic();
					GameScores.instance.UpdateComplete();
					Invoke("ChangeDialogStatus", 3.1f);
					break;
				}
			default:
				{
					print("Nothing Changed in GameStatus");

					break;
				}
		}
		
		// These run after the switch on every call, so they see the new status; the method returns
		// true in every case.
		UpdateScoreOnGUI();
		
		UpdatePrefs();
		return true;
	}
	
	/// <summary>
	/// Updates the score screen.
	/// </summary>
	private void UpdateScoreOnGUI()
	{
		switch (gameStatus)
		{
			case GameStatus.Clear:
			case GameStatus.Failed:
			{
				// Only the finished outcomes, Clear and Failed, save the player profile.
				PlayerProfile.instance.UpdatePrefs();
				break;
			}
				
			default:
				break;
		}
	}
	/// <summary>
	/// Updates the prefs.
	/// </summary>
	private void UpdatePrefs()
	{
		// Stores the highest cleared index, one less than the scene index. Example: clearing scene
		// 5 gives 4, written only if the key is missing or holds less than 4; Failed writes
		// nothing.
		int currentLevelIndex = Application.loadedLevel - 1;
		switch (gameStatus)
		{
			case GameStatus.Clear:
			{
			    if (!PlayerPrefs.HasKey("currentLevel"))
			    {
                    PlayerPrefs.SetInt("currentLevel", currentLevelIndex);
			    }
                else if (currentLevelIndex > PlayerPrefs.GetInt("currentLevel"))
				{
                    PlayerPrefs.SetInt("currentLevel", currentLevelIndex);
				}
				break;
			}
            case GameStatus.Failed:
			{
				break;
			}
			default:
				break;
		}
	}
	/// <summary>
	/// Levels the loader.
	/// </summary>
	/// <param name="levelIndex">Level index.</param>
	private void LevelLoader(int levelIndex)
	{
        // Pauses the GHQ link, hands the index to LevelController, which may load an environment
        // scene first, and raises a frozen or slowed time scale to 1 before the ad coroutine
        // starts.
        GHQCommunication.instance.PauseGHQ(true);
        LevelController.instance.LoadEnvPlusLevel(levelIndex);
		if (Time.timeScale < 1f)
			Time.timeScale = 1f;

        StartCoroutine("UpdateAdsStatus");
        AdsManager.SharedObject().HideBanner();
	}

    IEnumerator UpdateAdsStatus()
    {
        // Outside Playing, Resume and defaultStatus the coroutine yields eleven times (i from 0
        // through 10) before reading gameStatus, so a status set during that wait decides which
        // ads appear; those three states skip the wait.
        int delayCounter = 10;
        if (gameStatus == GameStatus.defaultStatus || gameStatus == GameStatus.Playing || gameStatus == GameStatus.Resume)
        {
            delayCounter = -1;
        }
        else
        {
            for (int i = 0; i <= delayCounter; i++)
            {

                yield return new WaitForSeconds(0);
            }
        }

        MyLogger.log += "|Calling Ads : Status " + gameStatus + "|\n";
        print("|Calling Ads : Status " + gameStatus + "|");
        // Play and default states hide the banner. Clear and Pause make the same two calls and
        // Failed uses another AdsManager call; each adds a top banner and is skipped when
        // RemoveAds exists. Exceptions in the Clear branch are swallowed.
        switch (gameStatus)
        {
            case GameStatus.Playing:
            case GameStatus.defaultStatus:
            case GameStatus.Resume:
            {
                AdsManager.SharedObject().HideBanner();
                break;
            }
            case GameStatus.Clear:
            {
                try
                {                  
                    print("complete");
                    if (!PlayerPrefs.HasKey("RemoveAds"))
                    {
                            AdsManager.SharedObject().ShowUnityOrAndHeyzapp();
                            
                            AdsManager.SharedObject().ShowBannerAtTop();
                                           
                    }

                }
                catch
                {
                }
                break;
            }
            case GameStatus.Failed:
            {
                print("failed");
                if (!PlayerPrefs.HasKey("RemoveAds"))
                {
                    AdsManager.SharedObject().showHezap_elseAplovin_elseAdmob();
                    AdsManager.SharedObject().ShowBannerAtTop();
                }
                break;
            }
            case GameStatus.Pause:
            {

                print("unity");
                if (!PlayerPrefs.HasKey("RemoveAds"))
                {
                    AdsManager.SharedObject().ShowUnityOrAndHeyzapp();
                    
                    AdsManager.SharedObject().ShowBannerAtTop();
                    
                }
                break;
            }
            default:
            {
                AdsManager.SharedObject().HideBanner();
                break;
            }
        }
    }

    private void ChangeDialogStatus()
	{
		switch (gameStatus)
		{
        // Each listed status sets all five panels itself, so the result does not depend on the
        // previous status. Playing, Delay and Resume share the play layout and unfreeze time;
        // Pause, Clear and Failed freeze it; defaultStatus and Restart hide everything and leave
        // time as it is.
        case GameStatus.defaultStatus:
				{
					clearDialog.SetActive(false);
					playDialog.SetActive(false);
					joystick.SetActive(false);
					pauseDialog.SetActive(false);
					failedDialog.SetActive(false);
				    
					break;
				}
        case GameStatus.Playing:
        {
                playDialog.SetActive(true);
                joystick.SetActive(true);
                pauseDialog.SetActive(false);
                clearDialog.SetActive(false);
                failedDialog.SetActive(false);
                PauseTimeScaleToggle(false);

                      
                break;
        }
        case GameStatus.Delay:
        {
                playDialog.SetActive(true);
                joystick.SetActive(true);
                pauseDialog.SetActive(false);
                clearDialog.SetActive(false);
                failedDialog.SetActive(false);
                PauseTimeScaleToggle(false);
               
               
                break;
            }
				case GameStatus.Pause:
				{
                    pauseDialog.SetActive(true);
                    joystick.SetActive(false);
					clearDialog.SetActive(false);
					failedDialog.SetActive(false);
					playDialog.SetActive(false);
					PauseTimeScaleToggle(true);

					break;
				}
        case GameStatus.Resume:
        {
                playDialog.SetActive(true);
                joystick.SetActive(true);
                pauseDialog.SetActive(false);
                clearDialog.SetActive(false);
                failedDialog.SetActive(false);
                PauseTimeScaleToggle(false);
                break;
        }
        case GameStatus.Restart:
				{
					pauseDialog.SetActive(false);
					joystick.SetActive(false);
					clearDialog.SetActive(false);
					failedDialog.SetActive(false);
					playDialog.SetActive(false);
					break;
				}
				
			case GameStatus.Clear:
				{
					clearDialog.SetActive(true);
					joystick.SetActive(false);
					pauseDialog.SetActive(false);
					failedDialog.SetActive(false);
					playDialog.SetActive(false);
					PauseTimeScaleToggle(true);
					break;
				}
				
			case GameStatus.Failed:
				{
					failedDialog.SetActive(true);
					joystick.SetActive(false);
					pauseDialog.SetActive(false);
					clearDialog.SetActive(false);
					playDialog.SetActive(false);
					PauseTimeScaleToggle(true);


					break;
				}
			default:
				{
					print("Nothing Changed in Dialog");
					break;
				}
		}
        // Ad updates follow a panel refresh unless the RemoveAds key is present.
        if (!PlayerPrefs.HasKey("RemoveAds"))
	    {
	        StartCoroutine("UpdateAdsStatus");
        }
	    
	}

	/// <summary>
	/// Pauses the time scale toggle.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	public void PauseTimeScaleToggle(bool pause)
	{
	    // A pause freezes time and a second pause keeps it frozen. pausedTimeScale keeps the last
	    // non-zero scale so unpausing restores it, falling back to 1.
	    if (GHQCommunication.instance)
	    {
            // The GHQ link is paused and resumed along with time, but only when its instance
            // exists.
            GHQCommunication.instance.PauseGHQ(pause);
        }
	    
		if (pause)
		{
			// Example: at scale 0.5 a pause saves 0.5 and sets 0; a second pause sees 0 and keeps
			// 0.5; unpausing restores 0.5.
			if (Time.timeScale > 0f)
				pausedTimeScale = Time.timeScale;
			Time.timeScale = 0f;
		}
		else
		{
		    if (pausedTimeScale > 0f)
		    {
                Time.timeScale = pausedTimeScale;
            }
		    else
            {
                Time.timeScale = 1f;
            }
			
		}
    }
    void OnApplicationPause(bool pauseStatus)
	{

        // Only live play pauses. The editor on Windows is excluded, so losing focus while testing
        // does not pause the game.
        if (pauseStatus && (gameStatus == GameStatus.Playing || gameStatus == GameStatus.Resume) && (!HealthRecoveryDialog.activeInHierarchy ) && !CoinsDialog.activeInHierarchy && Application.platform != RuntimePlatform.WindowsEditor)
        {
			// Going through Pause shows the pause panel, freezes time and runs the ad coroutine as
			// an Escape pause would.
			GameStatusChange(GameStatus.Pause);
		}
	}
	
}
