/*
 * Plays cutscene events from one persistent instance: ProcessCutscene runs an event's sub-events
 * in order, waiting for each, and routes them by type to the dialogue, photograph, music, sound
 * clip and TV screen managers that Start fetches from this GameObject, while overlay text and
 * level-event prefabs are handled here. Around a non-empty cutscene it turns touch controls off,
 * pauses the level through the registered LevelManager or else dims the screen, and raises
 * cutsceneOngoing. The static members all go through instance, so Awake must have run before any
 * of them is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CutsceneManager : MonoBehaviour {
    /// <summary>
    /// Set by the first copy to wake; any later copy destroys its own GameObject, so this one
    /// survives scene loads alone.
    /// </summary>
    public static CutsceneManager instance;

    private DialogueManager dialogueManager;
    private PhotographManager photoManager;
    private CutsceneSoundClipManager soundClipManager;
    private CutsceneMusicManager musicManager;
    private TVScreenManager tvScreenManager;
    [SerializeField]
    private Button pauseButtonObj;
    [SerializeField]
    private GameObject pauseMenu;
    private LevelManager levelManager;

    public Canvas cutsceneCanvas;

    [SerializeField]
    private Image pauseDimBG, blackScreen;

    /// <summary>
    /// Only DisableInputFor changes this; as a bool it starts false, so AcceptingInput reports
    /// false until one DisableInputFor wait has finished.
    /// </summary>
    private bool acceptInput;
    private bool cutsceneOngoing;
    // Use this for initialization
    void Awake () {
        // Singleton!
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
        // Starts with no level manager, so cutscenes dim the screen themselves until a
        // LevelManager registers.
        RegisterLevelManager(null);
    }

    void Start()
    {
        dialogueManager = GetComponent<DialogueManager>();
        photoManager = GetComponent<PhotographManager>();
        soundClipManager = GetComponent<CutsceneSoundClipManager>();
        musicManager = GetComponent<CutsceneMusicManager>();
        tvScreenManager = GetComponent<TVScreenManager>();
    }

    /// <summary>
    /// Overwrites the stored manager; passing null sends cutscenes back to the dimming path instead
    /// of pausing.
    /// </summary>
    public static void RegisterLevelManager(LevelManager lm)
    {
        instance.levelManager = lm;
    }
	
	// Update is called once per frame
	void Update () {
	}

    public static Image GetPauseDimBG() { return instance.pauseDimBG;  }   

    public static Button GetPauseButton() { return instance.pauseButtonObj; } 

    public static GameObject GetPauseMenu() { return instance.pauseMenu; }

    public static DialogueManager GetDialogueManager() { return instance.dialogueManager; }

    public static Image GetBlackScreen() { return instance.blackScreen; }

    public static void ClearPortraitSlots() { instance.dialogueManager.ClearPortraitSlotsOccupied(); }

    public IEnumerator MoveDialoguePanelOffscreen()
    {
        yield return dialogueManager.MoveDialoguePanelOffscreen();
    }

    /// <summary>
    /// For example, DisableInputFor(1.5f) leaves AcceptingInput false for 1.5 seconds of scaled
    /// time; overlapping calls each set it true when their own wait ends.
    /// </summary>
    public IEnumerator DisableInputFor(float seconds)
    {
        acceptInput = false;
        yield return new WaitForSeconds(seconds);
        acceptInput = true;
        yield return null;
    }

    public bool AcceptingInput() { return acceptInput; }
    public bool CutsceneOngoing() { return cutsceneOngoing; }

    public static bool CutsceneInProgress() { return instance.cutsceneOngoing; }

    public static void ProcessCutsceneEvent_Static(CutsceneEvent csEvent)
    {
        instance.ProcessCutsceneEvent(csEvent);
    }

    /// <summary>
    /// Returns at once; each call starts its own coroutine, so a call made while a cutscene is
    /// running is not queued behind it.
    /// </summary>
    public void ProcessCutsceneEvent(CutsceneEvent csEvent)
    {
        StartCoroutine(ProcessCutscene(csEvent));
    }
    
    public static void DimBackground(float alpha)
    {
        // Fades from the current alpha to the target over 0.4 seconds. The dim image blocks clicks
        // only while it is dimming, not once cleared at alpha 0.
        instance.StartCoroutine(RALNONOImageUtils.FadeImageAlpha(instance.pauseDimBG, 0.4f, instance.pauseDimBG.color.a, alpha));
        instance.pauseDimBG.raycastTarget = alpha > 0;
    }

    public IEnumerator ProcessCutscene(CutsceneEvent csEvent)
    {
        // A null event, null sub-event array or empty array changes no state and only yields one
        // frame.
        if(csEvent != null && csEvent.cutsceneSubEvents != null)
        {
            if(csEvent.cutsceneSubEvents.Length > 0)
            {
                cutsceneOngoing = true;

                // RALNONOTouchProxy has taken over all touch handling, so tell it to disable touch input
                // while processing a cutscene!
                RALNONOTouchProxy.SetTouchControlsEnabled(false);

                if(levelManager)
                {
                    // With a level present, this pause call takes the place of the 0.6 dim used
                    // below.
                    levelManager.SetPaused(true, true, false);
                }
                else
                {
                    DimBackground(0.6f);
                }

                // Each sub-event finishes before the next begins, and the following one is passed
                // along for portrait lookahead: with three sub-events, index 0 gets [1], index 1
                // gets [2], index 2 gets null.
                for (int i = 0; i < csEvent.cutsceneSubEvents.Length; ++i)
                {
                    CutsceneSubEvent nextEvent = null;
                    if (i < csEvent.cutsceneSubEvents.Length - 1) nextEvent = csEvent.cutsceneSubEvents[i + 1];
                    yield return ProcessSubEvent(csEvent.cutsceneSubEvents[i], nextEvent);
                }

                if(csEvent.clearPortraitsAfterward) dialogueManager.ClearPortraitSlotsOccupied();

                // Unpause and re-enable console and wires if specified
                if (levelManager && csEvent.unpauseAfterward)
                {
                    // keep the screen darkened if the csEvent says as such
                    levelManager.SetPaused(false, !csEvent.keepScreenDarkened);
                    levelManager.ForceConsoleButtonsUp();
                }
                else if(!csEvent.keepScreenDarkened)
                {
                    // don't unpause because maybe the next cutscene would just pause right back up
                    DimBackground(0f);
                }                

                // Restored on every non-empty run, whichever unpause or dim branch was taken
                // above.
                RALNONOTouchProxy.SetTouchControlsEnabled(true);

                cutsceneOngoing = false;
            }
        }

        yield return null;
    }

    private IEnumerator ProcessSubEvent(CutsceneSubEvent subEvent, CutsceneSubEvent nextEvent)
    {
        // Types are tested in order and only the first match runs; a sub-event of none of these
        // types only yields a frame.
        if(subEvent is DialogueEvent)
        {            
            yield return dialogueManager.ExecuteDialogueEvent(subEvent as DialogueEvent);
        }
        else if(subEvent is PhotographEvent)
        {
            yield return photoManager.ExecutePhotographEvent(subEvent as PhotographEvent);
        }
        else if(subEvent is SetMusicEvent)
        {
            yield return musicManager.ExecuteMusicEvent(subEvent as SetMusicEvent);
        }
        else if(subEvent is SoundClipEvent)
        {
            yield return soundClipManager.ExecuteSoundClipEvent(subEvent as SoundClipEvent);
        }
        else if(subEvent is PortraitEvent)
        {
            if (nextEvent != null && nextEvent is DialogueEvent)
            {
                // A portrait followed by dialogue is handed that dialogue's first line, so that
                // DialogueEvent needs at least one entry in dialogueLines.
                DialogueLine firstLine = (nextEvent as DialogueEvent).dialogueLines[0];
                yield return dialogueManager.ExecutePortraitEvent(subEvent as PortraitEvent, firstLine);
            }
            else
            {
                yield return dialogueManager.ExecutePortraitEvent(subEvent as PortraitEvent, null);
            }                          
        }
        else if(subEvent is CutscenePrefabEvent)
        {
            // Without a registered level manager, prefab events are skipped.
            if(levelManager)
            {
                LevelEventPrefab ePrefab = levelManager.SpawnLevelEventPrefab(((CutscenePrefabEvent)subEvent).prefabName);
                yield return ePrefab.RunLevelEvent(false, false);
            }            
        }
        else if(subEvent is OverlayTextEvent)
        {
            // Not waited on: the text is spawned and the cutscene moves on after one frame while
            // the text plays by itself.
            SpawnOverlayText(subEvent as OverlayTextEvent);
        }
        else if(subEvent is TVScreenEvent)
        {
            yield return tvScreenManager.ExecuteTVScreenEvent(subEvent as TVScreenEvent);
        }

        yield return null;
    }

    public static OverlayTextOneOff SpawnOverlayText(OverlayTextEvent otEvent)
    {
        GameObject oneOffText = null;
        // Picks the prefab by box size, loads and instantiates it from Resources, then starts its
        // OverlayTextOneOff with the event.
        switch (otEvent.size)
        {
            case OverlayTextBoxSize.SMALL:
                oneOffText = Instantiate(Resources.Load("Prefabs/OverlayTextPrefab_Small")) as GameObject;
                break;
            case OverlayTextBoxSize.MEDIUM:
                oneOffText = Instantiate(Resources.Load("Prefabs/OverlayTextPrefab_Medium")) as GameObject;
                break;
            case OverlayTextBoxSize.LARGE:
                oneOffText = Instantiate(Resources.Load("Prefabs/OverlayTextPrefab_Large")) as GameObject;
                break;
        }

        OverlayTextOneOff oneOffOverlayText = oneOffText.GetComponent<OverlayTextOneOff>();

        oneOffOverlayText.StartBehavior(otEvent);

        return oneOffOverlayText;
    }
}
