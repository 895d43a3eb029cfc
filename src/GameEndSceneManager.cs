/*
 * Plays the end-of-mission cutscene in this order: StartEndScene, SoldierReached,
 * ChangeToFollowMode, MissionEnd. StartEndScene removes enemies, moves audio to the scene camera,
 * locks controls, shows the helicopter and sends the running soldier to reachPoint. SoldierReached
 * fades to black and calls ChangeToFollowMode three seconds later. That method shows the sitting
 * soldier, aims the camera at the helicopter and starts takeoff, and five seconds later MissionEnd
 * marks the mission clear.
 */
using UnityEngine;

public class GameEndSceneManager : MonoBehaviour
{
	public Camera playerCamera;
	public GameObject sceneCamera;
	public GameObject levelEnd;
	public GameObject radar;
	public GameObject Heli;
	public Animator Heli_Animator;
	public GameObject runningSoldier;
	public GameObject sittingSoldier;
	public Transform reachPoint;
	public Transform seeFromPoint;
	public GameObject fadeObj;
	public GameObject enemies;
	public AudioClip bgMusic;
	public AudioListener audioListener;

	public static GameEndSceneManager instance;

	void Start () {
		instance = this;
    }

	public void StartEndScene ()
    {
		// Enemies are destroyed after a 0.1 s delay.
		Destroy (enemies,0.1f);
		PlaySound.audioEffect.clip = bgMusic;
		PlaySound.audioEffect.pitch = 1.5f;
		PlaySound.audioEffect.volume = 0.1f;

		// Turns off the player's listener before enabling the scene camera's, so one listener
		// stays active.
		audioListener.enabled = false;
        sceneCamera.GetComponent<AudioListener>().enabled = true;
        GHQCommunication.instance.transform.parent.SendMessageUpwards("ShowInstruction", "well_done", SendMessageOptions.DontRequireReceiver);
		LevelControl.instance.GameStatusChange (GameStatus.defaultStatus);
		playerCamera.farClipPlane = 750;
		InputControl.instance.lockControls = true;
		Heli.SetActive (true);
		PlaySound.PlayEffect (Heli.GetComponent<AudioSource> (), Heli.GetComponent<AudioSource> ().clip, 2, true);
		radar.SetActive (false);

        levelEnd.SetActive(false);
		sittingSoldier.SetActive (false);
		runningSoldier.SetActive (true);
        sceneCamera.SetActive(true);

        runningSoldier.GetComponent<NavMeshAgent>().SetDestination(reachPoint.position);
        radar.SetActive (false);
    }


	public void SoldierReached ()
    {
		// The scene camera's GUILayer is on only from here until ChangeToFollowMode.
		sceneCamera.GetComponent<GUILayer> ().enabled = true;
		GameObject go = (GameObject)Instantiate (fadeObj, new Vector3 (0.5f, 0.5f, 0), Quaternion.identity);
		go.GetComponent<LevelLoadFade> ().FadeAndLoadLevel (Color.black, 2, false);
		Invoke ("ChangeToFollowMode", 3);
	}

	void ChangeToFollowMode ()
    {
		sittingSoldier.SetActive (true);
		runningSoldier.SetActive (false);
		sceneCamera.GetComponent<GUILayer> ().enabled = false;
		sceneCamera.transform.position = seeFromPoint.position;
		sceneCamera.transform.LookAt(Heli.transform.position);
		// Replaces following with look-at, so the camera stays at seeFromPoint and keeps turning
		// toward the target.
		sceneCamera.GetComponent<SmoothFollow> ().enabled = false;
		sceneCamera.GetComponent<SmoothLookAt>().enabled = true;
		Heli_Animator.SetBool ("land", false);
		Heli_Animator.SetBool ("takoff", true);

		GHQCommunication.instance.transform.parent.SendMessageUpwards("ShowInstruction", "coming_soon", SendMessageOptions.DontRequireReceiver);

		Invoke ("MissionEnd", 5);

	}
	public void HeliDown ()
	{
		print ("HeliDown");
	}
	
	public void MissionEnd ()
    {
		LevelControl.instance.GameStatusChange (GameStatus.Clear);
		// Locks LevelControl after the Clear status is applied, then silences the helicopter.
		LevelControl.instance.locked = true;
        Heli.GetComponent<AudioSource> ().Stop ();
	}
}
