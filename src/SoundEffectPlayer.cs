using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent player for one-off sound effects. It is made the first time a sound plays, keeps a
/// small set of audio sources so effects can overlap, and scales every volume by the sound effect
/// setting.
/// </summary>
public class SoundEffectPlayer : MonoBehaviour
{
    private static SoundEffectPlayer instance;

    /// <summary>
    /// At most this many effects sound at once; past it the source used longest ago is reused.
    /// </summary>
    private const int maxSources = 8;
    private List<AudioSource> sources = new List<AudioSource>();
    private int nextReusedSource = 0;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Plays the clip once at volume times the sound effect setting, at a random pitch between
    /// minPitch and maxPitch. With interrupt, earlier plays of the same clip that are still sounding
    /// are cut off first. A null clip plays nothing.
    /// </summary>
    public static void PlaySound(AudioClip clip, float volume = 1f, bool interrupt = false, float minPitch = 1f, float maxPitch = 1f)
    {
        if (clip == null)
        {
            return;
        }

        if (!instance)
        {
            new GameObject("SoundEffectPlayer").AddComponent<SoundEffectPlayer>();
        }

        instance.Play(clip, volume, interrupt, minPitch, maxPitch);
    }

    private void Play(AudioClip clip, float volume, bool interrupt, float minPitch, float maxPitch)
    {
        if (interrupt)
        {
            foreach (AudioSource src in sources)
            {
                if (src.clip == clip && src.isPlaying)
                {
                    src.Stop();
                }
            }
        }

        AudioSource source = GetFreeSource();
        source.Stop();
        source.clip = clip;
        source.loop = false;
        source.volume = Mathf.Clamp01(volume * GlobalGameSettings.soundEffectVolumeMultiplier);
        source.pitch = Random.Range(minPitch, maxPitch);
        source.Play();
    }

    /// <summary>
    /// A source that is not sounding, a new one while there are fewer than maxSources, or else the
    /// sources in turn.
    /// </summary>
    private AudioSource GetFreeSource()
    {
        foreach (AudioSource src in sources)
        {
            if (!src.isPlaying)
            {
                return src;
            }
        }

        if (sources.Count < maxSources)
        {
            AudioSource newSource = gameObject.AddComponent<AudioSource>();
            sources.Add(newSource);
            return newSource;
        }

        AudioSource reused = sources[nextReusedSource];
        nextReusedSource = (nextReusedSource + 1) % sources.Count;
        return reused;
    }
}
