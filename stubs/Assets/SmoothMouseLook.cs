// Stand-in for the FPS controller kit's SmoothMouseLook (outside code): the game only references it.
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
}
