/*
 * Refreshes the gameplay HUD every 0.3 seconds from the UpdateGUI coroutine. It covers the climb
 * button, tap-to-pick prompts, ammo text, reload slider, weapon icon, stance buttons, bomb button
 * and timer, and the silencer button. Start finds the weapon and walker components if they are not
 * assigned, clears the climb flags and starts the loop. isRunning records whether the loop is
 * running: OnDisable clears it, and OnEnable starts the loop again when it is clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUIUpdatePlayMode : MonoBehaviour {
    
    public Button btn_zoom;
    public Button btn_reload;
    public GameObject btn_stand;
	public GameObject  btn_crouch;
	public Button  btn_climb;

	public Button btn_Silencer;
	public Color btn_Silencer_Normal;
	public Color btn_Silencer_Disabled;
	public AudioClip btn_Silencer_Sound;
    
	public Slider sldr_reload;
	public GameObject btn_taptopick;
	public GameObject text_taptopickPad;
    public GameObject GunsPanel;
    public Sprite[] Guns;
    public Image currentWeapon;
    
    public Text txt_ammo;
    public Text txt_Timer;
    
    public PlayerWeapons playerWeapons;
	public FPSRigidBodyWalker fpsRigidBodyWalker;

	private bool isRunning;
    public GameObject btnBomb;
    [HideInInspector]
    public bool enableBombTimer;
    [HideInInspector]
    public CountDown countDown;
    
    public static GUIUpdatePlayMode instance;

	void Awake () {
		instance = this;
	}

    void Start () {
        if (!playerWeapons) {
            // Tries the object tagged "gun" first, then the weapon object held by the main
            // camera's CameraKick.
            playerWeapons = GameObject.FindGameObjectWithTag("gun").GetComponent<PlayerWeapons>();
            if (!playerWeapons) {
                playerWeapons = Camera.main.transform.GetComponent<CameraKick>().weaponObj.GetComponent<PlayerWeapons>();
            }
        }

		if (!fpsRigidBodyWalker) {
			fpsRigidBodyWalker = InputControl.instance.gameObject.GetComponent<FPSRigidBodyWalker> ();
		}

		CameraClimber.canClimb = false;
		CameraClimber.climbNow = false;

        StartCoroutine ("UpdateGUI");
	}
    
    IEnumerator UpdateGUI () {
		isRunning = true;
		while (true) {
			btn_climb.gameObject.SetActive (CameraClimber.canClimb);
			// The touch pick button is shown unless both gamepad mode and gamepad status are on,
			// in which case the pad text is used. In the menu scene the shown prompt is left alone
			// and only the other one is hidden.
			if (GUIEvents.SwitchGamePadOn) {
				if (!PlayerControlsSwitch.isGamePadStatus) {
					if (!Application.loadedLevelName.Equals ("menu")) {
						btn_taptopick.SetActive (InputControl.isPickable);
					}
					text_taptopickPad.SetActive (false);
				} else {
					btn_taptopick.SetActive (false);
					if (!Application.loadedLevelName.Equals ("menu")) {
						text_taptopickPad.SetActive (InputControl.isPickable);
					}
				}
			} else {
				if (!Application.loadedLevelName.Equals ("menu")) {
					btn_taptopick.SetActive (InputControl.isPickable);
				}
				text_taptopickPad.SetActive (false);
			}

			WeaponBehavior wb = playerWeapons.weaponOrder [playerWeapons.currentWeapon].GetComponent<WeaponBehavior> ();
            
			// Weapon 0 uses the last sprite and a full slider. Weapon 1 shows no ammo text and
			// disables zoom and reload. Other weapons show bulletsLeft/ammo and a slider of
			// bulletsLeft/bulletsToReload, e.g. 15 of 30 gives 0.5, with sprite Guns[index - 1].
			if (playerWeapons.currentWeapon > 0) {
				if (playerWeapons.currentWeapon != 1) {
					txt_ammo.text = wb.bulletsLeft + "/" + wb.ammo;
				} else {
					txt_ammo.text = "";
				}
				sldr_reload.value = (float)wb.bulletsLeft / wb.bulletsToReload;
				currentWeapon.sprite = Guns [playerWeapons.currentWeapon - 1];
			} else {
				currentWeapon.sprite = Guns [Guns.Length - 1];
				sldr_reload.value = 1;
				txt_ammo.text = "";
			}

			btn_stand.SetActive (fpsRigidBodyWalker.crouched);
			btn_crouch.SetActive (!fpsRigidBodyWalker.crouched);

			btn_zoom.interactable = !(playerWeapons.currentWeapon == 1);
			btn_reload.interactable = !(playerWeapons.currentWeapon == 1);

            if (btnBomb) {
                btnBomb.SetActive(DrinkPickup.canPlaceBomb);
            }

            if (enableBombTimer && countDown) {
                txt_Timer.gameObject.SetActive(true);
                // The timer in seconds is minutes × 60 + seconds, so 2 and 15 give 135.
                txt_Timer.text = LevelControl.instance.GetTimeString((countDown.minutClock.value * 60) + countDown.secondClock.value);
            }
            if(btn_Silencer){
                btn_Silencer.gameObject.SetActive(PlayerProfile.instance.barrelBullets>0);
                if(PlayerProfile.instance.barrelBullets <= 0){
                    PlayerProfile.instance.BarrelBulletsStatusProp = false;
                }
                btn_Silencer.gameObject.GetComponent<Image>().color = (PlayerProfile.instance.BarrelBulletsStatusProp)?btn_Silencer_Normal:btn_Silencer_Disabled;
                btn_Silencer.transform.GetChild(0).GetComponent<Text>().text = ""+PlayerProfile.instance.barrelBullets;
            }
			yield return new WaitForSeconds (0.3f);
		}
    }

	void OnEnable() {
		if (!isRunning) {
			StartCoroutine ("UpdateGUI");
		}
	}

	void OnDisable() {
		isRunning = false;
	}

	void OnPointerEnter(PointerEventData ev) {
		print ("hovering...");
	}
}
