// Stand-in for the FPS controller kit's DrinkPickup (outside code): only the members the game calls.
using UnityEngine;

public class DrinkPickup : MonoBehaviour
{
    public static bool canPlaceBomb;
}
