/*
 * Holds the click, music and effect sources. Awake publishes the instance as the static Click so
 * the static helpers can reach its music source. Effects and the click play only when soundEffects
 * is 1, and music only when background is 1.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    public AudioSource click;
    public AudioSource music;
    public AudioSource effect;

    public static PlaySound Click;
    public static AudioSource audioEffect;

    void Awake()
    {
        Click = this;
        audioEffect = effect;
    }

    public void PlayButtonSound()
    {
        if (MyAudioSettings.soundEffects == 1)
        {
            click.Play();
        }
    }

    public static void BgMusicCheck()
    {
        if (MyAudioSettings.background == 1)
        {
            // The isPlaying check keeps repeated calls from restarting music that is already
            // playing.
            if (!Click.music.isPlaying)
            {
                Click.music.Play();
            }
        }
        else
        {
            // With background music off, the music is paused rather than stopped.
            Click.music.Pause();
        }
    }

    public static void PauseBgMusic()
    {
        Click.music.Pause();
    }

    public static void PlayEffect(AudioSource source, AudioClip clip, float volume, bool loop)
    {
        if (MyAudioSettings.soundEffects == 1)
        {
            source.clip = clip;
            source.volume = volume;
            source.loop = loop;
            source.Play();
        }
    }
}
