// Stand-in for the FPS controller kit's PlayerWeapons (outside code): only the members the game calls.
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
    public int currentWeapon;
}
