using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music and sound effects by key, one AudioSource per key, from the clips placed with
/// it in the boot scene. The switches are PlayerPrefs "BGM" and "SFX" (1 on, 0 off), written by
/// SetBGMOnOff and SetSFXOnOff; a missing key counts as on.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    [SerializeField] private AudioClip[] clips;

    private AudioSource bgmSource;
    private Dictionary<string, AudioSource> sfxSources = new Dictionary<string, AudioSource>();

    private bool IsOn(string key)
    {
        return !PlayerPrefs.HasKey(key) || PlayerPrefs.GetInt(key) == 1;
    }

    private AudioClip FindClip(string key)
    {
        if (clips != null)
        {
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i] != null && clips[i].name == key)
                    return clips[i];
            }
        }
        return null;
    }

    public void PlayBGM(string key, bool loop)
    {
        if (bgmSource == null)
            bgmSource = gameObject.AddComponent<AudioSource>();

        bgmSource.Stop();
        bgmSource.clip = FindClip(key);
        bgmSource.loop = loop;
        // Music off still starts the track, muted, so that switching it on lets it be heard.
        bgmSource.mute = !IsOn("BGM");
        if (bgmSource.clip != null)
            bgmSource.Play();
    }

    public bool IsPlayBGM(string key)
    {
        return bgmSource != null && bgmSource.isPlaying && bgmSource.clip != null && bgmSource.clip.name == key;
    }

    /// <summary>
    /// The switch is checked when the sound is asked for, so a sound asked for while it is off
    /// stays silent.
    /// </summary>
    public void PlaySFX(string key, bool loop = false)
    {
        if (!IsOn("SFX"))
            return;

        AudioClip clip = FindClip(key);
        if (clip == null)
            return;

        AudioSource source;
        if (!sfxSources.TryGetValue(key, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            sfxSources.Add(key, source);
        }
        source.loop = loop;
        source.mute = false;
        source.Play();
    }

    /// <summary>
    /// Stops the key's sound, a one-shot as well as a loop.
    /// </summary>
    public void StopSFX(string key)
    {
        AudioSource source;
        if (sfxSources.TryGetValue(key, out source))
            source.Stop();
    }

    public void SetSFXOnOff(bool on)
    {
        PlayerPrefs.SetInt("SFX", on ? 1 : 0);
        if (!on)
        {
            foreach (AudioSource source in sfxSources.Values)
                source.Stop();
        }
    }

    public void SetBGMOnOff(bool on)
    {
        PlayerPrefs.SetInt("BGM", on ? 1 : 0);
        if (bgmSource != null)
            bgmSource.mute = !on;
    }
}
