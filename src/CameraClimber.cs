/*
 * Each frame, finds the first active Climb-tagged object within reach of the InputControl player
 * and publishes the result in canClimb. A pending climbNow request is consumed and lifts the
 * player climbHeight above that object.
 */
using UnityEngine;

public class CameraClimber : MonoBehaviour
{
    public float reach = 2f;
    public float climbHeight = 1f;

    public static bool canClimb;
    public static bool climbNow;

    void Update()
    {
        Transform player = InputControl.instance.transform;
        Transform target = null;
        foreach (GameObject climb in GameObject.FindGameObjectsWithTag("Climb"))
        {
            if (climb.activeInHierarchy && Vector3.Distance(climb.transform.position, player.position) <= reach)
            {
                target = climb.transform;
                break;
            }
        }
        canClimb = target != null;

        // climbNow is cleared even when nothing is in reach, so a request never carries over to a
        // later frame.
        if (climbNow)
        {
            climbNow = false;
            if (canClimb)
            {
                player.position = target.position + Vector3.up * climbHeight;
            }
        }
    }
}
