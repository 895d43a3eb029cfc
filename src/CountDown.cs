/*
 * Counts a bomb timer down on two sliders, once per second, after GUIEvents raises its place flag.
 * At that point the bomb moves to the player, registers with the HUD and begins ticking.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
    public Slider minutClock;
    public Slider secondClock;

    void Update()
    {
        if (GUIEvents.instance && GUIEvents.instance.place)
        {
            GUIEvents.instance.place = false;
            DrinkPickup.canPlaceBomb = false;
            transform.position = InputControl.instance.transform.position;
            GUIUpdatePlayMode.instance.countDown = this;
            GUIUpdatePlayMode.instance.enableBombTimer = true;
            // Cancelling first keeps a second placement from running two Tick repeats at once.
            CancelInvoke("Tick");
            InvokeRepeating("Tick", 1f, 1f);
        }
    }

    void Tick()
    {
        if (secondClock.value > 0)
        {
            secondClock.value -= 1;
        }
        else if (minutClock.value > 0)
        {
            minutClock.value -= 1;
            secondClock.value = 59;
        }
        // The repeat stops at 0:00, so the sliders never go below zero.
        if (minutClock.value <= 0 && secondClock.value <= 0)
        {
            CancelInvoke("Tick");
        }
    }
}
