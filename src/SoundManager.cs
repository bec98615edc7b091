/*
 * Plays the game's sounds: the named placeholder clips of the SoundManager prefab, music on one
 * AudioSource and effects on another. Music and effects stay silent while the player has switched
 * them off in the options; the choice is kept in the profile.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public List<AudioClip> clips = new List<AudioClip>();
    public AudioSource musicSource;
    public AudioSource sfxSource;

    public static bool sfxMuted;
    public static bool musicMuted;

    private static SoundManager instance;

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SoundManager>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    private void Awake()
    {
        instance = this;
        musicMuted = !Profile.Data.playerSetup.musicOn;
        sfxMuted = !Profile.Data.playerSetup.soundOn;
    }

    public static void PlayButtonTapSound()
    {
        Play("button tap");
    }

    public static void PlayGuiComeInSound(int variant = 1)
    {
        Play("gui come in " + variant);
    }

    public static void PlayGuiGoOutSound(int variant = 1)
    {
        Play("gui go out " + variant);
    }

    public static void PlayPopupSound()
    {
        Play("popup");
    }

    /// <summary>
    /// Clips whose names start with "music" play on the music source, the rest as effects.
    /// </summary>
    public static void Play(string clipName)
    {
        if (Instance == null)
        {
            return;
        }
        AudioClip clip = Instance.clips.Find(c => c.name == clipName);
        if (clip == null)
        {
            Logger.LogWarning("No sound " + clipName);
            return;
        }
        bool music = clipName.StartsWith("music");
        AudioSource source = music ? Instance.musicSource : Instance.sfxSource;
        source.clip = clip;
        source.mute = music ? musicMuted : sfxMuted;
        source.Play();
    }

    public static void SetMusicMuted(bool muted)
    {
        musicMuted = muted;
        Profile.Data.playerSetup.musicOn = !muted;
        Profile.Save();
        if (Instance != null)
        {
            Instance.musicSource.mute = muted;
        }
    }

    public static void SetSfxMuted(bool muted)
    {
        sfxMuted = muted;
        Profile.Data.playerSetup.soundOn = !muted;
        Profile.Save();
        if (Instance != null)
        {
            Instance.sfxSource.mute = muted;
        }
    }
}
