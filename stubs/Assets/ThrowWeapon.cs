// Stand-in for the FPS controller kit's ThrowWeapon (outside code): only the members the game calls.
using UnityEngine;

public class ThrowWeapon : MonoBehaviour
{
    public GameObject otherObject;
}
