// Stand-in for the FPS controller kit's CameraKick (outside code): only the members the game calls.
using UnityEngine;

public class CameraKick : MonoBehaviour
{
    public GameObject weaponObj;
}
