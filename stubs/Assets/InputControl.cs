// Stand-in for the FPS controller kit's InputControl (outside code): only the members the game calls.
using UnityEngine;

public class InputControl : MonoBehaviour
{
    public static InputControl instance;

    public bool lockControls;
    public static bool isPickable;

    void Awake()
    {
        instance = this;
    }
}
