/*
 * Runs the level-select screen. Start unlocks level buttons 1 to N, where N is the saved
 * currentLevel plus one, clamped to 1 to 9. selectLevel moves the highlight, and loadSelectedLevel
 * passes the chosen level to LevelController.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIlevelManager : MonoBehaviour {
    public GameObject[] levelButtons;
	public Sprite[] unlocked;
	public Sprite[] current;
	public static GUIlevelManager instance;
	public Button play;
	private AsyncOperation level;
	public Slider levelSlider;
	/// <summary>
	/// Maps 1-based level numbers to array slots, so level 3 uses element 2.
	/// </summary>
	private int levelOffset = -1;
	[HideInInspector]
	public int selectedLevelIndex = -1;
	private int unlockedLevels = -1;
	private float maxLevels = 9;
	
	void Start () {

		instance = this;
	
		if (PlayerPrefs.HasKey("currentLevel")) {
			// A saved currentLevel of 4 unlocks 5 levels.
			unlockedLevels = PlayerPrefs.GetInt("currentLevel") + 1;
		} else {
			unlockedLevels = 1;
		}
		unlockedLevels = (int)Mathf.Clamp (unlockedLevels, 1, maxLevels);
		for (var i = 1; i <= unlockedLevels; i++) {
			unLockLevel (i);
		}
		if (!PlayerPrefs.HasKey ("RemoveAds")) {
			AdsManager.Instance.HideBanner ();
		}

    }
	void Update () {
		if (level != null) {
			levelSlider.value = level.progress;
		}
		play.interactable = !(selectedLevelIndex == -1);
	}

	void unLockLevel (int index) {
		levelButtons [index + levelOffset].GetComponent<Image> ().sprite = unlocked [index + levelOffset];
	}

	public void selectLevel (int index) {
		// Levels above the unlocked count are ignored. The previous choice gets its unlocked
		// sprite back before the new one is highlighted.
		if (index > unlockedLevels)
			return;
		if (selectedLevelIndex == -1) {
			selectedLevelIndex = index;
			levelButtons [index + levelOffset].GetComponent<Image> ().sprite = current [index  + levelOffset];

		} else {
			levelButtons [selectedLevelIndex + levelOffset].GetComponent<Image> ().sprite = unlocked [selectedLevelIndex + levelOffset];
			selectedLevelIndex = index;
			levelButtons [index + levelOffset].GetComponent<Image> ().sprite = current [index + levelOffset];
		}

	}

	/// <summary>
	/// Returns null in both cases. The level passed on is selectedLevelIndex + 1, so selection 2
	/// loads 3.
	/// </summary>
	public AsyncOperation loadSelectedLevel () {
		if (selectedLevelIndex == -1)
			return null;
		LevelController.instance.LoadEnvPlusLevel (selectedLevelIndex + 1);
        return null;
	}
}
