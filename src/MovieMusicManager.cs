/*
 * Singleton, kept across scene loads, that plays the music of movie events. Each event fades out
 * any playing track over 1 second and then starts its own track. If the event does not continue
 * after the movie, it waits on MovieManager's static clock until fadeOutTime before the end, then
 * fades out and stops. SkipMusic fades out and stops the music unless the last event was marked to
 * continue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovieMusicManager : MonoBehaviour
{
    //singleton instance
    private static MovieMusicManager instance;

    /// <summary>
    /// Holds only the most recent event, and that is the one SkipMusic checks.
    /// </summary>
    private MovieMusicEvent curEvent = null;

    private void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            //If there is more than one, destroy this one
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static void ProcessEvent(MovieMusicEvent mEvent)
    {
        instance.StartCoroutine(instance.ProcessMovieMusicEvent_Coroutine(mEvent));
    }

    private IEnumerator ProcessMovieMusicEvent_Coroutine(MovieMusicEvent mEvent)
    {
        curEvent = mEvent;

        if (RALNONOMusicManager.IsPlaying())
        {
            RALNONOMusicManager.FadeMusic(1.0f, RALNONOMusicManager.GetVolume(), 0.0f);
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.0f);
        }

        RALNONOMusicManager.PlayMusic(mEvent.musicName, mEvent.loop, 1.0f, mEvent.fadeInTime, false);

        if (!mEvent.continueAfterMovie)
        {
            // For example, a 7 second movie with a 2 second fade-out starts fading at 5. A
            // fade-out longer than the movie gives a negative start, so the fade begins at once.
            float startFadeTime = MovieManager.curMovieDuration - mEvent.fadeOutTime;
            while (MovieManager.curMovieTime < startFadeTime)
            {
                yield return null;
            }

            RALNONOMusicManager.FadeMusic(mEvent.fadeOutTime, 1.0f, 0.0f);
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(mEvent.fadeOutTime);
            RALNONOMusicManager.StopMusic();
        }

        yield return null;
    }

    public static void SkipMusic()
    {
        instance.StartCoroutine(instance.SkipMusic_Coroutine());
    }

    private IEnumerator SkipMusic_Coroutine()
    {
        //fade down fastish
        if (curEvent != null)
        {
            if (!curEvent.continueAfterMovie)
            {
                // Fades out from the current volume over 1 second and then stops the music.
                RALNONOMusicManager.FadeMusic(1.0f, RALNONOMusicManager.GetVolume(), 0.0f);
                yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.0f);
                RALNONOMusicManager.StopMusic();
            }
        }

        yield return null;
    }

}
