/*
 * Registers itself as the static instance on Awake. It starts the demo by asking LevelController
 * to load the environment plus scene index 2.
 */
using UnityEngine;

public class MenuTutorial : MonoBehaviour
{
    public static MenuTutorial instance;
    public static bool gamePadDemoShouldPlay;

    void Awake()
    {
        instance = this;
    }

    // The demo is level 1, scene index 2.
    public void StartDemoPlay()
    {
        LevelController.instance.LoadEnvPlusLevel(2);
    }
}
