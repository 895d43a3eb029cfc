/*
 * Puts time back to normal speed, scale 1 with a 0.02 s fixed step, when this object wakes,
 * undoing any freeze or slowdown still in effect.
 */
using UnityEngine;

public class MenuTimeScale : MonoBehaviour
{
    void Awake()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
    }
    void Start()
    {
    }
}
