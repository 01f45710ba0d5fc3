/*
 * Singleton, kept across scene loads, that plays movies loaded from JSON by name as timed lists of
 * sub-events. ProcessMovie_Coroutine pauses any registered LevelManager, turns off touch controls
 * and decides whether the movie can be skipped. It then computes the movie's length and starts
 * WaitForEndOfMovie, which advances the static curMovieTime. Each sub-event is dispatched once
 * that clock reaches its start time. The coroutine waits for the timer and for any prefab to
 * report done, then restores the level. Update turns a first input into a tap-to-skip prompt and a
 * second input during the prompt into SkipMovie_Coroutine, which tears everything down behind a
 * black screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MovieManager : MonoBehaviour
{
    #region initialize
    //singleton instance
    private static MovieManager instance;

    public GameObject movieTextObjPrefab;
    public GameObject movieImageObjPrefab;


    public Image blackScreen;
    public Text tapToSkipText;
    public float blackScreenFadeTime;

    public float tapToSkipTextFadeTime;
    public float tapToSkipTextWaitTime;

    private LevelManager levelManager;

    private Canvas canvas;

    private List<MovieImage> movieImages = new List<MovieImage>();
    private List<MovieText> movieTexts = new List<MovieText>();

    private IEnumerator curCoroutine;
    private IEnumerator waitForSkipCoroutine;
    private IEnumerator curTimerCoroutine;

    private bool movieInProgress;
    private bool recentInput;

    private bool skipInProgress;
    private bool lastEventDone;

    /// <summary>
    /// Starts true, so movies without a prefab event never wait on it.
    /// </summary>
    private bool prefabBehaviorDone = true;
    private MoviePrefabBase curMoviePrefab;

    private bool curMovieSkippable;

    /// <summary>
    /// These are static so MovieMusicManager can time its fade-out against the movie clock.
    /// </summary>
    public static float curMovieTime;
    public static float curMovieDuration;

    [System.Serializable]
    public struct SpriteStringPair
    {
        public string name;
        public Sprite spr;
    }

    [System.Serializable]
    public struct PrefabStringPair
    {
        public string name;
        public GameObject prefab;
    }

    public SpriteStringPair[] movieSprites;
    public PrefabStringPair[] moviePrefabs;

    private Dictionary<string, Sprite> movieImageDict = new Dictionary<string, Sprite>();
    private Dictionary<string, GameObject> moviePrefabDict = new Dictionary<string, GameObject>();



    #endregion

    private void Awake()
    {
        // The first instance wins. Later copies, for example from reloading a scene that contains
        // one, destroy themselves.
        if (!instance)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);

            instance.OnStartup();
        }
        else
        {
            //If there is more than one, destroy this one
            Destroy(gameObject);
        }
    }

    private void OnStartup()
    {
        canvas = GetComponent<Canvas>();

        foreach (SpriteStringPair ssp in movieSprites)
        {
            // Dictionary.Add throws on a repeated name, so each sprite and prefab name in the
            // inspector lists must be unique.
            movieImageDict.Add(ssp.name, ssp.spr);
        }

        foreach (PrefabStringPair psp in moviePrefabs)
        {
            moviePrefabDict.Add(psp.name, psp.prefab);
        }
    }

    // Update is called once per frame
    void Update()
    {
        bool touchEnded = false;
        // Counts a touch that lifted this frame as input, alongside any key press.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Ended)
            {
                touchEnded = true;
                break;
            }
        }


        if (movieInProgress && curMovieSkippable)
        {
            if (Input.anyKeyDown || touchEnded)
            {
                if (!skipInProgress)
                {
                    // recentInput is true only while the prompt is showing, so a second press
                    // inside that window skips. Once the prompt has faded, the next press shows
                    // the prompt again.
                    if (recentInput)
                    {
                        recentInput = false;
                        StartCoroutine(SkipMovie_Coroutine());
                    }
                    else
                    {
                        waitForSkipCoroutine = WaitForSkipConfirmation();
                        StartCoroutine(waitForSkipCoroutine);
                    }
                }
            }

        }
    }

    public static Sprite GetMovieSprite(string name)
    {
        // The dictionary indexer throws on an unknown name.
        return instance.movieImageDict[name];
    }

    public static bool MovieInProgress()
    {
        return instance.movieInProgress;
    }

    #region static functions

    public void PlayMovie_Instance(string movieDataName)
    {
        PlayMovie(movieDataName);
    }

    public static void PlayMovie(string movieDataName)
    {
        MovieData md = FileManager.LoadMovieDataFromJSON(movieDataName);
        instance.movieInProgress = true;
        // StartCoroutine runs the coroutine up to its first yield before returning, so the level
        // is paused and touch is off by the time this call ends. curCoroutine holds only the
        // latest movie, and that is the one a skip stops.
        instance.curCoroutine = instance.ProcessMovie_Coroutine(md, movieDataName);
        instance.StartCoroutine(instance.curCoroutine);
    }

    public static void ProcessMovieEvent(MovieEvent mEvent)
    {
        RALNONODebugPanel.LogText("MovieManager ProcessMovieEvent()");
        MovieData md = FileManager.LoadMovieDataFromJSON(mEvent.movieDataName);
        // Unlike PlayMovie, this does not set movieInProgress itself. The coroutine sets it on its
        // first step, which runs inside StartCoroutine.
        instance.curCoroutine = instance.ProcessMovie_Coroutine(md, mEvent.movieDataName);
        instance.StartCoroutine(instance.curCoroutine);
    }

    public static void SkipMovie()
    {
        instance.StartCoroutine(instance.SkipMovie_Coroutine());
    }
    #endregion

    private IEnumerator WaitForSkipConfirmation()
    {
        // The prompt window lasts two fade times plus the wait. For example, 0.5 second fades and
        // a 2 second wait give 3 seconds to confirm.
        recentInput = true;

        tapToSkipText.transform.SetAsLastSibling();

        yield return RALNONOImageUtils.FadeTextAlpha(tapToSkipText, tapToSkipTextFadeTime, 0.0f, 1.0f);

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(tapToSkipTextWaitTime);

        yield return RALNONOImageUtils.FadeTextAlpha(tapToSkipText, tapToSkipTextFadeTime, 1.0f, 0.0f);

        recentInput = false;
        waitForSkipCoroutine = null;
        yield return null;
    }

    private IEnumerator SkipMovie_Coroutine()
    {
        // skipInProgress blocks a second skip from starting while this one is still fading.
        if (movieInProgress && !skipInProgress)
        {
            skipInProgress = true;

            //fade to black
            blackScreen.transform.SetAsLastSibling();
            // The teardown below runs only once the screen is fully black, so its effects are
            // hidden.
            yield return RALNONOImageUtils.FadeImageAlpha(blackScreen, blackScreenFadeTime, 0.0f, 1.0f);

            //stop currently running coroutines
            StopCoroutine(curCoroutine);
            curCoroutine = null;

            if (waitForSkipCoroutine != null)
            {
                StopCoroutine(waitForSkipCoroutine);
                waitForSkipCoroutine = null;
                tapToSkipText.color = RALNONOColors.transparent;
            }

            if (curTimerCoroutine != null)
            {
                StopCoroutine(curTimerCoroutine);
                curTimerCoroutine = null;
            }

            //end all currently running images & text
            foreach (MovieImage mi in movieImages)
            {
                // EndImage and EndText ignore elements that are already FREE, so the whole pool
                // can be swept.
                mi.EndImage();
            }

            foreach (MovieText mt in movieTexts)
            {
                mt.EndText();
            }

            // and a prefab event's object still running
            if (curMoviePrefab)
            {
                curMoviePrefab.EndMovie();
            }

            //end current music
            MovieMusicManager.SkipMusic();

            //fade to game
            yield return RALNONOImageUtils.FadeImageAlpha(blackScreen, blackScreenFadeTime, 1.0f, 0.0f);

            movieInProgress = false;
            // Reset so the next movie does not see the finished flag from this one.
            lastEventDone = false;

            //enable touch controls
            RALNONOTouchProxy.SetTouchControlsEnabled(true);

            //unpause
            if (levelManager != null)
            {
                levelManager.SetPaused(false, true);
            }

            skipInProgress = false;
        }

        yield return null;
    }

    public IEnumerator ProcessMovie_Coroutine(MovieData md, string movieDataName)
    {
        Debug.Log("ProcessMovie_Coroutine began");
        RALNONODebugPanel.LogText("ProcessMovie_Coroutine() begin");

        //Pause the level while the movie plays
        if (levelManager != null)
        {
            RALNONODebugPanel.LogText("Pausing for movie, levelManager != null");
            levelManager.SetPaused(true, true);
        }

        //disable touch controls
        RALNONOTouchProxy.SetTouchControlsEnabled(false);

        movieInProgress = true;
        lastEventDone = false;

        switch(md.skipType)
        {
            case MovieData.SkipType.NOT_SKIPPABLE:
                curMovieSkippable = false;
                break;
            case MovieData.SkipType.SKIPPABLE:
                curMovieSkippable = true;
                break;
            case MovieData.SkipType.SKIPPABLE_AFTER_FIRST_TIME:
                // Save data decides this case, so the movie can be skipped only on viewings after
                // the first completed one.
                curMovieSkippable = SaveDataManager.IsMoviePlayed(movieDataName);
                break;
        }

        
        curMovieDuration = 0.0f;
        foreach (MovieSubEvent mSubEvent in md.subEvents)
        {
            bool doIt = true;
            // Music that carries on after the movie does not count toward its length. For example,
            // text at 0 for 4 seconds, an image at 2 for 5 seconds and continuing music for 20
            // seconds give a duration of 7.
            if (mSubEvent is MovieMusicEvent)
            {
                MovieMusicEvent mme = mSubEvent as MovieMusicEvent;
                if (mme.continueAfterMovie)
                {
                    doIt = false;
                }
            }

            if (doIt)
            {
                float mSubEventEndTime = mSubEvent.startTime + mSubEvent.totalDuration;
                if (mSubEventEndTime > curMovieDuration)
                {
                    curMovieDuration = mSubEventEndTime;
                }
            }
        }

        curMovieTime = 0.0f;

        curTimerCoroutine = WaitForEndOfMovie(curMovieDuration);
        StartCoroutine(curTimerCoroutine);

        foreach (MovieSubEvent mSubEvent in md.subEvents)
        {
            // Events are dispatched in list order, each waiting for its own start time. An event
            // listed after a later-starting one fires as soon as that earlier one does. For
            // example, start times 0, 3 and 1 fire the third event at 3.
            while (mSubEvent.startTime > curMovieTime)
            {
                yield return null;
            }
            ProcessMovieSubEvent(mSubEvent);
        }

        while (!lastEventDone)
        {
            yield return null;
        }

        // Set back to true by SetPrefabBehaviorDone, which the running prefab must call, or the
        // movie never finishes.
        while (!prefabBehaviorDone)
        {
            yield return null;
        }

        movieInProgress = false;

        // If the tap-to-skip prompt is still up, it is stopped and faded out so it does not
        // outlast the movie.
        if (waitForSkipCoroutine != null)
        {
            StopCoroutine(waitForSkipCoroutine);
            waitForSkipCoroutine = null;
            recentInput = false;
            StartCoroutine(RALNONOImageUtils.FadeTextAlpha(tapToSkipText, tapToSkipTextFadeTime, 1.0f, 0.0f));
        }

        //enable touch controls
        RALNONOTouchProxy.SetTouchControlsEnabled(true);

        // Reached only on a natural finish. A skip stops this coroutine before this line, so a
        // skipped movie is not marked played.
        SaveDataManager.MarkMoviePlayed(movieDataName);

        //Unpause if levelManager exists
        if (levelManager != null)
        {
            RALNONODebugPanel.LogText("Unpausing, end of movie. LevelManager != null");
            levelManager.SetPaused(false, true);
        }

        RALNONODebugPanel.LogText("ProcessMovie_Coroutine() end");

        yield return null;
    }


    private IEnumerator WaitForEndOfMovie(float duration)
    {
        lastEventDone = false;
        curMovieTime = 0.0f;
        RALNONODebugPanel.LogText("Beginning to wait for end of movie");
        RALNONODebugPanel.LogText("Movie Duration: " + curMovieDuration);
        // The clock advances by scaled frame time until it reaches curMovieDuration. A duration of
        // 0 sets lastEventDone on the first step.
        while (curMovieTime < curMovieDuration)
        {
            curMovieTime += Time.deltaTime;
            yield return null;
        }

        RALNONODebugPanel.LogText("Reached the end of movie!");
        
        lastEventDone = true;
        curTimerCoroutine = null;

        yield return null;
    }

    private void ProcessMovieSubEvent(MovieSubEvent mSubEvent)
    {
        RALNONODebugPanel.LogText("ProcessMovieSubEvent() begin");

        // Types are tested in this order, and a type with no matching branch is ignored.
        if (mSubEvent is MovieTextEvent)
        {
            ProcessMovieTextEvent(mSubEvent as MovieTextEvent);
        }
        else if (mSubEvent is MovieImageEvent)
        {
            ProcessMovieImageEvent(mSubEvent as MovieImageEvent);
        }
        else if (mSubEvent is MovieSoundClipEvent)
        {
            ProcessMovieSoundClipEvent(mSubEvent as MovieSoundClipEvent);
        }
        else if (mSubEvent is MovieMusicEvent)
        {
            MovieMusicManager.ProcessEvent(mSubEvent as MovieMusicEvent);
        }
        else if (mSubEvent is MovieCutsceneEvent)
        {
            ProcessMovieCutsceneEvent(mSubEvent as MovieCutsceneEvent);
        }
        else if (mSubEvent is MoviePrefabEvent)
        {
            ProcessMoviePrefabEvent(mSubEvent as MoviePrefabEvent);
        }
        else if (mSubEvent is SetLevelPausedEvent)
        {
            ProcessSetLevelPausedEvent(mSubEvent as SetLevelPausedEvent);
        }
        else if (mSubEvent is MovieOverlayTextEvent)
        {
            SpawnOverlayText(mSubEvent as MovieOverlayTextEvent);
        }
    }

    private void SpawnOverlayText(MovieOverlayTextEvent mote)
    {
        // The prefab is loaded from Resources on each event, and the new instance is not parented
        // to the movie canvas.
        GameObject overlayGO = Instantiate(Resources.Load("Prefabs/OverlayTextPrefab_Small")) as GameObject;
        OverlayTextOneOff otoo = overlayGO.GetComponent<OverlayTextOneOff>();
        otoo.StartBehavior(mote);
    }

    private void ProcessSetLevelPausedEvent(SetLevelPausedEvent pEvent)
    {
        if (levelManager != null)
        {
            RALNONODebugPanel.LogText("SetLevelPausedEvent(" + pEvent.pauseState + ")");
            levelManager.SetPaused(pEvent.pauseState, true);
        }
    }

    private void ProcessMoviePrefabEvent(MoviePrefabEvent pEvent)
    {
        prefabBehaviorDone = false;

        // The dictionary indexer throws if the prefab name is not registered in moviePrefabs.
        GameObject prefabGO = GameObject.Instantiate<GameObject>(moviePrefabDict[pEvent.prefabName], new Vector3(pEvent.startPointX, pEvent.startPointY), new Quaternion(), canvas.transform);
        MoviePrefabBase mpb = prefabGO.GetComponent<MoviePrefabBase>();
        // Only the most recent prefab is remembered, so it is the one a skip ends.
        curMoviePrefab = mpb;
        mpb.SetDialogueEvents(pEvent.dialogueEvents);
        mpb.StartMovie();
    }

    public static void SetPrefabBehaviorDone()
    {
        Debug.Log("setting prefab behavior done");
        instance.prefabBehaviorDone = true;
    }

    private void ProcessMovieCutsceneEvent(MovieCutsceneEvent cEvent)
    {
    }

    private void ProcessMovieImageEvent(MovieImageEvent iEvent)
    {
        //Try to use an existing one, otherwise create a new one
        foreach (MovieImage mi in movieImages)
        {
            if (mi.GetAvailabilityState() == AvailabilityState.FREE)
            {
                mi.ProcessEvent(iEvent);
                return;
            }
        }
            
        //Spawn a new game object and do the image stuff w/ that
        GameObject imageObj = GameObject.Instantiate<GameObject>(movieImageObjPrefab, canvas.transform);
        MovieImage mi2 = imageObj.GetComponent<MovieImage>();
        movieImages.Add(mi2);
        mi2.ProcessEvent(iEvent);
    }

    private void ProcessMovieTextEvent(MovieTextEvent tEvent)
    {
        //Try to use an existing one, otherwise create a new one
        foreach (MovieText mt in movieTexts)
        {
            if (mt.GetAvailabilityState() == AvailabilityState.FREE)
            {
                mt.ProcessEvent(tEvent);
                return;
            }
        }

        //Spawn a new game object and do the text stuff w/ that
        GameObject textObj = GameObject.Instantiate<GameObject>(movieTextObjPrefab, canvas.transform);
        MovieText mt2 = textObj.GetComponent<MovieText>();
        movieTexts.Add(mt2);
        mt2.ProcessEvent(tEvent);
    }

    private void ProcessMovieSoundClipEvent(MovieSoundClipEvent mEvent)
    {
        SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip(mEvent.soundName));
    }

    /// <summary>
    /// While no LevelManager is registered, every pause and unpause step in a movie is skipped.
    /// </summary>
    public static void RegisterLevelManager(LevelManager lm)
    {
        RALNONODebugPanel.LogText("Registered levelmanager to movie manager");
        instance.levelManager = lm;
    }

    public static void DeregisterLevelManager()
    {
        RALNONODebugPanel.LogText("Deregistered levelmanager from movie manager");
        instance.levelManager = null;
    }
}
