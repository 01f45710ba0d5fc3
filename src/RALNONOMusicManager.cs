using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Persistent singleton that plays one music track at a time, picked by name from the inspector
/// list. The volume callers set is the track's own; what the source plays is that times the music
/// volume setting.
/// </summary>
public class RALNONOMusicManager : MonoBehaviour
{
    private static RALNONOMusicManager instance;

    /// <summary>
    /// Invoked once the surviving instance has built its track list and can play music.
    /// </summary>
    public static UnityEvent onInitialized = new UnityEvent();

    [System.Serializable]
    public struct MusicTrackPair
    {
        public string name;
        public AudioClip clip;
    }
    public List<MusicTrackPair> musicTracks = new List<MusicTrackPair>();
    private Dictionary<string, AudioClip> musicTrackDict;

    private AudioSource audioSrc;
    private float curVolume = 1f;
    private Coroutine fadeCoroutine;
    private bool initialized = false;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            instance.Startup();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Startup()
    {
        audioSrc = GetComponent<AudioSource>();
        if (!audioSrc)
        {
            audioSrc = gameObject.AddComponent<AudioSource>();
        }

        // A duplicate name in the inspector list makes Add throw during Awake.
        musicTrackDict = new Dictionary<string, AudioClip>();
        foreach (MusicTrackPair pair in musicTracks)
        {
            musicTrackDict.Add(pair.name, pair.clip);
        }

        initialized = true;
        onInitialized.Invoke();
    }

    public static bool IsInitialized()
    {
        return instance && instance.initialized;
    }

    /// <summary>
    /// Plays the named track, fading in from silence over fadeInTime (0 starts at full volume).
    /// If that track is already playing it carries on from where it is, moving to the new volume,
    /// unless restartIfPlaying is set, which starts it again from the beginning.
    /// </summary>
    public static void PlayMusic(string name, bool loop = true, float volume = 1f, float fadeInTime = 0f, bool restartIfPlaying = false)
    {
        instance.PlayMusic_Private(name, loop, volume, fadeInTime, restartIfPlaying);
    }

    private void PlayMusic_Private(string name, bool loop, float volume, float fadeInTime, bool restartIfPlaying)
    {
        AudioClip clip = musicTrackDict[name];
        StopFade();

        audioSrc.loop = loop;
        float fadeFrom = curVolume;
        if (restartIfPlaying || audioSrc.clip != clip || !audioSrc.isPlaying)
        {
            audioSrc.Stop();
            audioSrc.clip = clip;
            fadeFrom = 0f;
            SetVolume(fadeInTime > 0f ? 0f : volume);
            audioSrc.Play();
        }

        if (fadeInTime > 0f)
        {
            fadeCoroutine = StartCoroutine(Fade_Coroutine(fadeInTime, fadeFrom, volume, false));
        }
        else
        {
            SetVolume(volume);
        }
    }

    public static void StopMusic()
    {
        instance.StopFade();
        instance.audioSrc.Stop();
    }

    /// <summary>
    /// Fades from the current volume to silence over time, then stops the track.
    /// </summary>
    public static void FadeMusicOut(float time)
    {
        instance.StopFade();
        instance.fadeCoroutine = instance.StartCoroutine(instance.Fade_Coroutine(time, instance.curVolume, 0f, true));
    }

    /// <summary>
    /// Moves the track's volume from "from" to "to" over time; the track keeps playing.
    /// </summary>
    public static void FadeMusic(float time, float from, float to)
    {
        instance.StopFade();
        instance.fadeCoroutine = instance.StartCoroutine(instance.Fade_Coroutine(time, from, to, false));
    }

    /// <summary>
    /// The track's own volume, before the music volume setting is applied.
    /// </summary>
    public static float GetVolume()
    {
        return instance.curVolume;
    }

    public static bool IsPlaying()
    {
        return instance.audioSrc.isPlaying;
    }

    /// <summary>
    /// Re-applies the music volume setting after it changes.
    /// </summary>
    public static void RefreshVolumeMultiplier()
    {
        instance.SetVolume(instance.curVolume);
    }

    private void SetVolume(float volume)
    {
        curVolume = volume;
        audioSrc.volume = Mathf.Clamp01(curVolume * GlobalGameSettings.musicVolumeMultiplier);
    }

    private void StopFade()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }
    }

    private IEnumerator Fade_Coroutine(float time, float from, float to, bool stopAtEnd)
    {
        for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
        {
            SetVolume(Mathf.Lerp(from, to, elapsed / time));
            yield return null;
        }
        SetVolume(to);

        if (stopAtEnd)
        {
            audioSrc.Stop();
        }
    }
}
