/*
 * Keeps the sound-effect and music switches as 1 or 0, read from PlayerPrefs when the class is
 * first used, with 1 as the default. Each toggle flips its value, saves it at once and returns the
 * new value.
 */
using UnityEngine;

public static class MyAudioSettings
{
    // 1 on, 0 off.
    public static int soundEffects = PlayerPrefs.GetInt("SoundEffects", 1);
    public static int background = PlayerPrefs.GetInt("Background", 1);

    public static int ToggleSaveSoundEffectsSettings()
    {
        // Any value other than 1 toggles to 1.
        soundEffects = soundEffects == 1 ? 0 : 1;
        PlayerPrefs.SetInt("SoundEffects", soundEffects);
        PlayerPrefs.Save();
        return soundEffects;
    }

    public static int ToggleSaveBackgroundSoundSettings()
    {
        background = background == 1 ? 0 : 1;
        PlayerPrefs.SetInt("Background", background);
        PlayerPrefs.Save();
        return background;
    }
}
