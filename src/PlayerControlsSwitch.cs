/*
 * Each frame, sets isGamePadStatus when the first reported joystick name is non-empty.
 */
using UnityEngine;

public class PlayerControlsSwitch : MonoBehaviour
{
    public static bool isGamePadStatus;

    void Update()
    {
        string[] names = Input.GetJoystickNames();
        isGamePadStatus = names.Length > 0 && !string.IsNullOrEmpty(names[0]);
    }
}
