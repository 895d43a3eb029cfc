// Stand-in for the SmoothFollow camera script (outside code): only enabled is used.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
}
