/*
 * Relays instruction IDs up the parent hierarchy and runs the sniper-camera intro.
 * UpdateGroundInstructionQueue sends every ground instruction, shows the skip object and enables
 * the sniper camera at once. Twenty-seven seconds later it starts the sniperShow animation, unless
 * GameStartManger.sniperShowEnd is already set.
 */
using UnityEngine;
using System.Collections;

public class GHQCommunication : MonoBehaviour {

    public static GHQCommunication instance { get; private set; }

	public Instruction[] ground_instructions;
	public Instruction[] heli_instructions;

	public GameObject skip;

	// Use this for initialization
	void Awake () {
            instance = this;
	}

    public void UpdateGroundInstructionQueue()
    {
		foreach(Instruction instruction in ground_instructions) {
			// All sends happen in the same frame, in array order.
			transform.parent.SendMessageUpwards("ShowInstruction", instruction.instructionID, SendMessageOptions.DontRequireReceiver);
        }
        Invoke("SniperCamera", 27.0f);
        BeforeSniperCamera();
    }

    public void UpdateHeliInstructionQueue()
    {
        foreach (Instruction instruction in heli_instructions)
        {
            transform.parent.SendMessageUpwards("ShowInstruction", instruction.instructionID, SendMessageOptions.DontRequireReceiver);
        }
    }

    IEnumerator Delay(float d)
    {
        yield return new WaitForSeconds(d);
    }

    void SniperCamera()
    {

        // Once the show has ended, the delayed call does nothing.
        if (GameStartManger.sniperShowEnd == false)
        {
            GameObject SniperCamera = GameObject.FindGameObjectWithTag("SniperCamera");
            SniperCamera.GetComponent<Animator>().SetBool("sniperShow", true);
        }
        
    }
    void BeforeSniperCamera() {

        skip.SetActive(true);

        GameObject SniperCamera = GameObject.FindGameObjectWithTag("SniperCamera");

        SniperCamera.GetComponent<Camera>().enabled = true;
    }

    public void UnLockControls()
    {
        InputControl.instance.lockControls = false;
    }

    public void PauseGHQ(bool pause)
    {
        if (transform.parent)
        {
            // SendMessage reaches only the parent's components, not objects further up.
            transform.parent.SendMessage("GamePaused", pause, SendMessageOptions.DontRequireReceiver);
        }
    }
}
