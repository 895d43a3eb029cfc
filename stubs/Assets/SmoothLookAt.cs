// Stand-in for the SmoothLookAt camera script (outside code): only enabled is used.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
}
