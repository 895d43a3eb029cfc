/*
 * Carries the player's health and barrel-bullet data between FPSPlayer and PlayerPrefs. Awake
 * loads the saved values, defaulting to 0 health, 10 bullets and status off. UpdateFromPlayer and
 * UpdateIntoPlayer copy health in each direction, and UpdateIntoPrefs writes all three values.
 */
using UnityEngine;

public class PlayerProfile : MonoBehaviour
{
    public static PlayerProfile instance;

    public float healthHitpoints;
    public int barrelBullets;

    private bool barrelBulletsStatus;

    public bool BarrelBulletsStatusProp
    {
        get
        {
            return barrelBulletsStatus;
        }
        set
        {
            // Setting the property saves the status immediately, whereas health and bullets are
            // saved only through UpdateIntoPrefs.
            barrelBulletsStatus = value;
            PlayerPrefs.SetInt("BarrelBulletsStatus", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    void Awake()
    {
        instance = this;
        healthHitpoints = PlayerPrefs.GetFloat("HealthHitpoints", 0f);
        barrelBullets = PlayerPrefs.GetInt("BarrelBullets", 10);
        barrelBulletsStatus = PlayerPrefs.GetInt("BarrelBulletsStatus", 0) == 1;
    }

    public void UpdateFromPlayer()
    {
        // Both health copies find FPSPlayer through the InputControl instance.
        healthHitpoints = InputControl.instance.GetComponent<FPSPlayer>().hitPoints;
    }

    public void UpdateIntoPlayer()
    {
        InputControl.instance.GetComponent<FPSPlayer>().hitPoints = healthHitpoints;
    }

    public void UpdateIntoPrefs()
    {
        PlayerPrefs.SetFloat("HealthHitpoints", healthHitpoints);
        PlayerPrefs.SetInt("BarrelBullets", barrelBullets);
        PlayerPrefs.SetInt("BarrelBulletsStatus", barrelBulletsStatus ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reading health from the player first means the saved value is the current one.
    /// </summary>
    public void UpdatePrefs()
    {
        UpdateFromPlayer();
        UpdateIntoPrefs();
    }
}
