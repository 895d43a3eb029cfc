/*
 * Loads a level in up to two steps: the environment scene it needs (scene 11, 12 or 13, chosen
 * from the level index), then the level scene, with the environment's Env object carried across
 * loads by DontDestroyOnLoad. LoadEnvPlusLevel keeps the current Env when the next level uses the
 * same environment and destroys it otherwise; LevelWasLoaded then starts the environment load or,
 * with an Env present, the level load. OnLevelWasLoaded chains the second step once the
 * environment arrives, and Update maps both operations onto one slider, the first half for the
 * environment and the second for the level.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the loading of levels i.e. shows the loading bar etc
/// </summary>
public class LevelController : MonoBehaviour
{

    [HideInInspector]
    public AsyncOperation loadingObj = null; //Made it a public Async so i can later on access it and check if the level is loaded or not

    /// <summary>
    /// The kept Env object; null means the next load starts with an environment scene.
    /// </summary>
    private GameObject envRefrence;
    private bool isSameEnv;

    public Slider loadingSlider;
    public bool loadOnStart;
    public bool adsShown;
    public static LevelController instance;
    /// <summary>
    /// Scene index of the current environment, -1 before any; only EnvSelection changes it.
    /// </summary>
    int EnvLevelIndex = -1;
    bool isEnvLevel = true;
    /// <summary>
    /// Pending level scene; -1 means none, so OnLevelWasLoaded does nothing.
    /// </summary>
    public int NextLevelIndex = -1;   //From Level Control Script
    private int LevelbtIndex = 11;
    private int LevelmltIndex = 12;
    private int LevelmltNewIndex = 13;
    /// <summary>
    /// Static, so the splash-screen count and flags hold across replaced controllers for the whole
    /// run.
    /// </summary>
    public static int adCallOnly;
    public static bool adCallOnlyOnce = true;
    public static bool adCallOnlyOnceonLoadingScreen = true;

    public GameObject SplashLoadingScreen;
    public GameObject GameLoadingScreen;

    /// <summary>
    /// The loader and the loading UI two levels above the slider survive scene changes, so one
    /// loader serves every load; a reloaded loader scene replaces the kept pair.
    /// </summary>
    private void Awake()
    {
        if (instance)
        {
            Destroy(instance.loadingSlider.transform.parent.parent.gameObject);
            Destroy(instance.gameObject);
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(loadingSlider.transform.parent.parent.gameObject);
    }

    void CallLate()
    {
        // With loadOnStart set, loads the inspector's NextLevelIndex once; otherwise clears it so
        // this scene's own load is not taken as pending.
        if (loadOnStart)
        {
            LoadEnvPlusLevel(NextLevelIndex);
            loadOnStart = false;
        }
        else
        {
            NextLevelIndex = -1;
        }
    }

    void AdShow()
    {
        if (!PlayerPrefs.HasKey("RemoveAds"))
        {
            AdsManager.SharedObject().ShowInterstitial();
        }
    }
    private void Start()
    {
        // Only the first controller of the run waits 4 seconds before CallLate; later ones invoke
        // it with no delay.
        if (adCallOnlyOnceonLoadingScreen)
        {
            Invoke("CallLate", 4f);
            adCallOnlyOnceonLoadingScreen = false;
        }
        else
        {
            Invoke("CallLate", 0f);
        }
        
    }

    void Update()
    {

        if (loadingObj != null)
        {

            // Example: an environment load at progress 0.6 shows 0.3, a level load at 0.6 shows
            // 0.8.
            if (!loadingObj.isDone)
            {
                if (isEnvLevel == true)
                {
                    loadingSlider.value = loadingObj.progress * 0.5f;
                }
                else
                {
                    loadingSlider.value = 0.5f + loadingObj.progress * 0.5f;
                }
                
            }
            else
            {
                // On completion the loading UI is hidden, and the menu ads coroutine starts at
                // most once per controller, since adsShown is not reset in this class.
                loadingSlider.transform.parent.parent.gameObject.SetActive(false);
                loadingObj = null;

                if (MenuGUIManager.instance && !adsShown)
                {
                    adsShown = true;

                    StartCoroutine(MenuGUIManager.instance.ShowAllMenuAds());
                }

            }
        }
    }
    private void OnLevelWasLoaded(int index)
    {
        // After an environment scene arrives NextLevelIndex is still set, so Env is kept, its
        // first child enabled and the level load started; after the level scene itself it is
        // already -1.
        if (NextLevelIndex != -1)
        {
            envRefrence = GameObject.Find("Env");
            DontDestroyOnLoad(envRefrence);
            envRefrence.transform.GetChild(0).gameObject.SetActive(true);
            LevelWasLoaded(NextLevelIndex);
            loadingSlider.transform.parent.parent.gameObject.SetActive(true);
        }
    }
    private void LevelWasLoaded(int index)
    {
        // Example: level 5 with no Env maps to environment 12, loads scene 12, then scene 5 from
        // OnLevelWasLoaded; a following level 6 also needs 12, so Env stays and scene 6 loads
        // directly.
        if (!envRefrence)
        {
            EnvSelection(index);
            loadingObj = Application.LoadLevelAsync(EnvLevelIndex);
            isEnvLevel = true;
        }
        else
        {
            loadingObj = Application.LoadLevelAsync(NextLevelIndex);
            NextLevelIndex = -1;
            isEnvLevel = false;
        }
        // The first two calls of the run show the splash screen and count up adCallOnly; from the
        // third on, the game loading screen is shown. An environment change makes two calls for
        // one load.
        if (adCallOnlyOnce || adCallOnly <= 1)
        {
            SplashLoadingScreen.SetActive(true);
            GameLoadingScreen.SetActive(false);
            adCallOnly ++;
            adCallOnlyOnce = false;

        }
        else if (!adCallOnlyOnce && adCallOnly > 1)
        {
            loadingSlider.transform.parent.parent.gameObject.SetActive(true);
            SplashLoadingScreen.SetActive(false);
            GameLoadingScreen.SetActive(true);

        }
    }

    //From LevelControl Script For Environment Changing
    public void LoadEnvPlusLevel(int index)
    {
        NextLevelIndex = index;
        isSameEnvSelection(index);
        // A different environment destroys the kept Env, so LevelWasLoaded starts with the
        // environment scene.
        if (envRefrence && !isSameEnv)
        {
            Destroy(envRefrence);
            envRefrence = null;
        }
        LevelWasLoaded(NextLevelIndex);
    }
    void EnvSelection(int index)
    {
        // Levels 1-4, 8 and 9 use scene 11, 5 and 6 use 12, and 10 uses 13; other indices leave
        // EnvLevelIndex and isSameEnv unchanged.
        switch (index)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 8:
            case 9:
                isSameEnv = EnvLevelIndex == LevelbtIndex;
                EnvLevelIndex = LevelbtIndex;
                break;
            case 5:
            case 6:
                isSameEnv = EnvLevelIndex == LevelmltIndex;
                EnvLevelIndex = LevelmltIndex;
                break;
            case 10:
                isSameEnv = EnvLevelIndex == LevelmltNewIndex;
                EnvLevelIndex = LevelmltNewIndex;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Same mapping as EnvSelection, but it only compares, so EnvLevelIndex stays unchanged while
    /// the Env is checked.
    /// </summary>
    bool isSameEnvSelection(int index)
    {
        switch (index)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 8:
            case 9:
                isSameEnv = EnvLevelIndex == LevelbtIndex;
                break;
            case 5:
            case 6:
                isSameEnv = EnvLevelIndex == LevelmltIndex;
                break;
            case 10:
                isSameEnv = EnvLevelIndex == LevelmltNewIndex;
                break;
            default:
                break;
        }

       return isSameEnv;
    }

    void OnApplicationPause(bool pause)
    {
        // While the app is paused the screen follows the system sleep setting; while it runs the
        // screen never sleeps.
        if (pause == true)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }
}
