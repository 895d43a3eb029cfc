// Stand-in for the FPS controller kit's WeaponBehavior (outside code): only the members the game calls.
using UnityEngine;

public class WeaponBehavior : MonoBehaviour
{
    public static bool actionOn;

    public int bulletsLeft;
    public int ammo;
    public int bulletsToReload;
    public bool haveWeapon;
}
