// Stand-in for the FPS controller kit's FPSRigidBodyWalker (outside code): only the members the game calls.
using UnityEngine;

public class FPSRigidBodyWalker : MonoBehaviour
{
    public bool crouched;
}
