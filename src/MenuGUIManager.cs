/*
 * Runs the main menu: live view, map, settings and quit panels are switched by button handlers,
 * Escape acts as a back button while no level is loading, and the sound and music toggles write
 * MyAudioSettings. Start applies the MenuWindow request left by LevelControl and sets the audio
 * icons and the remove-ads button from stored settings. MapLoadLevel starts a level load through
 * GUIlevelManager and shows its progress on a slider, and LevelController starts ShowAllMenuAds
 * after a load finishes.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

public class MenuGUIManager : MonoBehaviour
{
    public GameObject LiveView;
    public GameObject MapView;
    public GameObject SettingsPanel;
    public GameObject QuitPanel;
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject removeAds;
    public GameObject soldier;
    public GameObject VR_Ad_PopUp;

    private AsyncOperation Level;
    private static bool AdmobInterstitialIDCalled = false;

    public Slider LevelLoader;

    static bool ShowMenuAdsCheck = true;

    public void Ads()
    {
        AdsManager.SharedObject().ShowAppLovinOrStartApp();
    }

    public static MenuGUIManager instance;

    void Awake()
    {
        soldier.SetActive(true);
    }

    void Start()
    {
        // Set in Start rather than Awake, so code reading instance earlier in the first frame
        // still sees the previous value.
        instance = this;


        // A stored value of 1 means on.
        bool on = MyAudioSettings.soundEffects == 1;
        soundOff.SetActive(!on);
        soundOn.SetActive(on);

        on = MyAudioSettings.background == 1;
        musicOff.SetActive(!on);
        musicOn.SetActive(on);

        PlayerPrefs.DeleteKey("DoneWatching");

        // MenuWindow comes from LevelControl.MenuButton_Click; "Level" opens the map view, and the
        // key is deleted so the request applies once.
        if (PlayerPrefs.HasKey("MenuWindow"))
        {
            if (PlayerPrefs.GetString("MenuWindow") == "Level")
            {
                MenuStartButton_Click();
            }
            PlayerPrefs.DeleteKey("MenuWindow");
        }

        if (removeAds)
        {
            // Remove-ads can be pressed only while the RemoveAds key is absent.
            removeAds.GetComponent<Button>().interactable = !PlayerPrefs.HasKey("RemoveAds");
        }
    }

    private void Update()
    {
        // Escape is ignored once a level load has started. From the live view it opens the quit
        // panel, or closes the VR ad popup with no delay if that is showing; from map, settings or
        // quit it returns to the live view.
        if (Input.GetKeyDown(KeyCode.Escape) && Level == null)
        {
            if (LiveView.activeInHierarchy)
            {
                if (!VR_Ad_PopUp.activeInHierarchy)
                {
                    MenuQuitButton_Click();
                }
                else
                {
                    //set Delay = 0 for instaneous things
                    StartCoroutine(ShowAdPopUp(false,0f));
                }
            }
            else if (MapView.activeInHierarchy || SettingsPanel.activeInHierarchy)
                MenuBackButton_Click();
            else if (QuitPanel.activeInHierarchy)
            {

                MenuBackButton_Click();
            }
        }

        if (Level != null)
        {
            LevelLoader.value = Level.progress;
        }

    }

    public void MenuStartButton_Click()
    {
        LiveView.SetActive(false);
        MapView.SetActive(true);
    }
    public void MenuBackButton_Click()
    {
        PlaySound.BgMusicCheck();
        if (MapView.activeInHierarchy || SettingsPanel.activeInHierarchy || QuitPanel.activeInHierarchy)
            ShowLiveMenu();
    }
    public void MenuQuitButton_Click()
    {
        PlaySound.PauseBgMusic();
        QuitPanel.SetActive(true);
        Ads();
        LiveView.SetActive(false);
        MapView.SetActive(false);
        SettingsPanel.SetActive(false);
    }

    public void MenuSettingsButton_Click()
    {
        SettingsPanel.SetActive(true);
        QuitPanel.SetActive(false);
        LiveView.SetActive(false);
        MapView.SetActive(false);
    }

    void ShowLiveMenu()
    {
        LiveView.SetActive(true);
        MapView.SetActive(false);
        SettingsPanel.SetActive(false);
        QuitPanel.SetActive(false);
        Invoke("ShowMenuAds", 0);
    }
    public void MapLoadLevel()
    {
        // The loading bar appears only when loadSelectedLevel returns an operation; Update then
        // copies its progress.
        Level = GUIlevelManager.instance.loadSelectedLevel();
        if (Level != null)
            LevelLoader.transform.parent.gameObject.SetActive(true);
    }
    public void MenuSound_click(bool status)
    {

        soundOff.SetActive(!status);
        soundOn.SetActive(status);

        // The opposite of the wanted value (0 for on, 1 for off) is written before
        // ToggleSaveSoundEffectsSettings, and its return becomes the setting.
        if (status)
        { 
            MyAudioSettings.soundEffects = 0; 
            MyAudioSettings.soundEffects = MyAudioSettings.ToggleSaveSoundEffectsSettings(); 
        }
        else
        { 
            MyAudioSettings.soundEffects = 1;
            MyAudioSettings.soundEffects = MyAudioSettings.ToggleSaveSoundEffectsSettings();
        }
    }

    public void MenuMusic_click(bool status)
    {
        musicOff.SetActive(!status);
        musicOn.SetActive(status);

        // Same pattern as the sound toggle, then background music is checked against the new
        // setting.
        if (status)
        { 
            MyAudioSettings.background = 0; 
            MyAudioSettings.background = MyAudioSettings.ToggleSaveBackgroundSoundSettings();
        }
        else
        { 
            MyAudioSettings.background = 1;
            MyAudioSettings.background = MyAudioSettings.ToggleSaveBackgroundSoundSettings();
        }
        PlaySound.BgMusicCheck();
    }
    void HideMenuAds()
    {
        AdsManager.SharedObject().HideBanner();
    }
    public void ShowMenuAds()
    {
    }

    public IEnumerator ShowAllMenuAds()
    {

        // The static flag lets this pass once per run of the app, across menu reloads; later calls
        // end at once.
        if (AdmobInterstitialIDCalled)
        {
            yield break;
        }
        else
        {
            AdmobInterstitialIDCalled = true;
        }

        print("wait ShowAllMenuAds");
        // Half a second passes before the RemoveAds check; exceptions from ShowMenuAds are
        // swallowed.
        yield return new WaitForSeconds(0.5f);

        if (!PlayerPrefs.HasKey("RemoveAds"))
        {
			print("ShowAllMenuAds");
            try
            {
                ShowMenuAds();
            }
            catch
            {
            }
        } 
    }


    public IEnumerator ShowAdPopUp(bool show, float delay = 3f)
    {
        // The popup is set after the delay, 3 seconds by default; Update passes 0 to close it
        // without waiting.
        yield return new WaitForSeconds(delay);
        VR_Ad_PopUp.SetActive(show);
    }
}
