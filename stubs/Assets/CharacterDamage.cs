// Stand-in for the FPS controller kit's CharacterDamage (outside code): only the members the game calls.
using UnityEngine;

public class CharacterDamage : MonoBehaviour
{
    public GameObject respawnObject;
}
