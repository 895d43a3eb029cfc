/*
 * Starts a level straight in play: Start calls SkipStandupAnim, which hides the intro camera and
 * GUI, sets the throw-weapon targets, resumes through LevelControl and unlocks input, while Update
 * hides the knife object once the knife weapon is owned.
 */
using UnityEngine;

public class LevelRestartManager : MonoBehaviour
{

    public GameObject soldier;
    public GameObject AnimationCamera;
    public GameObject AnimationGUI;
    public GameObject knife;
    public WeaponBehavior knifeWeapon;

    public PlayerWeapons pw;
    public SmoothMouseLook sml;
    public GameObject player;
    public Camera playerCamera;
    public GameObject SpawnPoint;
    public GameObject Wireless;

    private float startTimeScale;

    public int weaponIndex = 7;

    public static LevelRestartManager instance;
    public ThrowWeapon throwWeapon;
    

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SkipStandupAnim();
    }

    void Update()
    {
        if (knifeWeapon.haveWeapon)
        {
            knife.SetActive(false);    
        }
    }

    public void SkipStandupAnim()
    {
        // An unset throw target falls back to Wireless; later the ThrowWeapon on the soldier's
        // first child has its target cleared.
        if (throwWeapon.otherObject == null)
        {
            throwWeapon.otherObject = Wireless;
        }
        StartScenceManager.instance.StartNow();
        playerCamera.farClipPlane = 750f;
		// Captured here and written back last, so any change GameStatusChange(Resume) makes to
		// Time.timeScale through PauseTimeScaleToggle is undone.
		startTimeScale = Time.timeScale;

        AnimationCamera.SetActive(false);
        AnimationGUI.SetActive(false);
        GHQCommunication.instance.transform.parent.SendMessage("StopInstructions", SendMessageOptions.DontRequireReceiver);
        soldier.transform.GetChild(0).GetComponent<ThrowWeapon>().otherObject = null;
        LevelControl.instance.GameStatusChange(GameStatus.Resume);
        InputControl.instance.lockControls = false;

        Time.timeScale = startTimeScale;
    }


}
