/*
 * Runs one level: at start it loads the level data, restores either the initial state or the last
 * checkpoint snapshot, and fills an ordered queue of level events. On each frame where the game is
 * not loading and neither pause flag is set, it advances a scaled wave timer. When ReadyToProcess
 * allows, it removes the head event and hands it to the cutscene, movie, order, quantum call,
 * prefab, bookmark or tutorial handling; in arcade mode the queue is instead refilled with random
 * call events wave by wave. Call success and failure update the results, the streak and HP, ending
 * in Death at zero HP or Victory once nothing is queued or active. Checkpoint events store
 * results, circuit slots, quick-select items and restorable prefab events in GameManager, which
 * Start reads back on a restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager: MonoBehaviour
{
    public string levelToLoad;
    public Image blackScreenImg;
    public Image pauseDimBG;
    public DotSpawner dotSpawner;
    public GameObject minuteHand;
    public SpeedButton speedButton;

    // Sound clips
    private AudioClip successClip;
    private AudioClip failClip;
    private AudioClip clockTick;
    private AudioClip airRaidSound;

    // HP control
    public int maxHP = 3;  // public for debug
    /// <summary>
    /// Set to maxHP in Start and lowered only in OnCallFail; Victory and CheckForVictory both
    /// require it to be above zero.
    /// </summary>
    private int curHP;

    public float spawnTime;

    public GameObject clockEffect;
    public GameObject clockEffectHand;

    private LevelData levelData;
    private OrderManager orderManager;
    private CutsceneManager cutsceneManager;

    [SerializeField]
    private QuantumCallManager quantumCallManager;
    [SerializeField]
    private InventoryRotaryView quickSelect;

    /// <summary>
    /// Collected once in Start after events and the checkpoint jump, so SetPaused only reaches
    /// bodies that existed then; destroyed ones show up as null and are skipped.
    /// </summary>
    private Rigidbody2D[] levelRBs;  // physics stuff

    /// <summary>
    /// Degrees per lost HP; the hand is rotated by the negative of this on the z axis.
    /// </summary>
    private float minuteHandTurnAngle = 45;


    // Level events
    private float waveTime;
    [SerializeField]
    private List<Wire> allWires = new List<Wire>();
    private List<CallDot> activeCallDots = new List<CallDot>();
    private List<WireEnd> wireEnds = new List<WireEnd>();
    private List<RALNONOAnimPauser> animsToPause = new List<RALNONOAnimPauser>();
    public List<ConnectorHole> connectorHoles = new List<ConnectorHole>();
    /// <summary>
    /// Processed strictly from index 0; JumpToStartCheckpoint and JumpToBookmark discard entries
    /// from the front, and arcade mode clears and refills it.
    /// </summary>
    private List<LevelEvent> levelEvents;
    /// <summary>
    /// Seeded from the restore data in Start and extended by ProcessPrefabEvent; CreateRestoreData
    /// copies it so these prefabs are spawned again after a checkpoint restart.
    /// </summary>
    private List<PrefabEvent> prefabEventsToRestore = new List<PrefabEvent>();
    /// <summary>
    /// Set by Death; ReadyToProcess then holds back cutscene, checkpoint and quantum call events.
    /// </summary>
    private bool hasLost;
    public GameObject damageClock;
    /// <summary>
    /// Non-null while WaitThenTickClockDramatically runs; ReadyToProcess holds cutscene,
    /// checkpoint, quantum call and wave separator events until it clears.
    /// </summary>
    private Coroutine newestDamageClockCR;


    private bool levelPaused; // for pausing player input, getting mouse clicks and button presses (external: speed increase)
    private bool softPaused;  // for pausing levelEvent progression independently from pausing player input (internal)
                               //unpauses whenever pause is broken, use with pauseEvents

    // Objects that self-set things
    public Canvas gameplayCanvas;
    public Canvas cutsceneCanvas;

    [Space(5)]
    [Header("Tutorials")]
    [SerializeField]
    private List<TutorialData> tutorialData;
    public Switchboard switchboard;
    /// <summary>
    /// Changed through ModifyBlockingPrefabCount; ReadyToProcess requires it to be exactly zero and
    /// CheckForVictory requires it below 1.
    /// </summary>
    private int blockingPrefabEventCount;

    // CALL ARCADE MODE
    [SerializeField]
    private ArcadeModeDisplay arcadeModeDisplay;
    [Space(5)]
    [Header("Arcade Mode")]
    [SerializeField]
    private int arcadeModeQueueSize = 8;
    private bool isArcadeMode;
    private ArcadeModeData arcadeModeData;
    private ArcadeModeWave currentArcadeWave;
    /// <summary>
    /// Successful calls in the current arcade wave, compared with the wave's numCallsRequired to
    /// decide when to advance.
    /// </summary>
    private int arcadeWaveCallsRouted;
    /// <summary>
    /// Tutorials already shown this arcade run, so each one only triggers once.
    /// </summary>
    private List<TutorialID> arcadeTutorialsCompleted = new List<TutorialID>();

        // Results data
    private LevelResultsData curLevelResults;
    /// <summary>
    /// Reset to zero on a counted failure; bestStreak in the results keeps the highest value
    /// reached.
    /// </summary>
    private int curCallStreak;

    [Space(5)]
    [Header("Events")]
    public UnityEngine.Events.UnityEvent onLevelPaused = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent onLevelUnpaused = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent onLevelSoftPaused = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent onLevelSoftUnpaused = new UnityEngine.Events.UnityEvent();


    // ---------------------
    // ---------------------
    // ---------------------
    // Initialization

    void Start()
    {
        // Setup runs as a coroutine so it can wait for LoadManager before unpausing.
        StartCoroutine(Start_Coroutine());
    }

    private IEnumerator Start_Coroutine()
    {
        RALNONODebugPanel.LogText("LevelManager Start()");

        // Registration happens first so the managers can reach this instance while the rest of
        // setup runs.
        MovieManager.RegisterLevelManager(this);
        CutsceneManager.RegisterLevelManager(this);
        pauseDimBG = CutsceneManager.GetPauseDimBG();
        CutsceneManager.ClearPortraitSlots();

        GameManager.RegisterLevelManager(this);

        curHP = maxHP;
        orderManager = GameObject.FindGameObjectWithTag("OrderManager").GetComponent<OrderManager>();
        cutsceneManager = GameObject.FindGameObjectWithTag("CutsceneManager").GetComponent<CutsceneManager>();

        // Get sound clips
        successClip = SoundClipManager.GetSoundClip("CallSuccess");
        failClip = SoundClipManager.GetSoundClip("CallFail");
        clockTick = SoundClipManager.GetSoundClip("ClockTickEcho");
        airRaidSound = SoundClipManager.GetSoundClip("AirRaidSiren");

        if (damageClock != null && GlobalGameSettings.noDamageMode == (int)TF.True)
        {
            damageClock.SetActive(false);
        }

        // Load levelData
        Debug.Log("Loading level " + levelToLoad);
        // The file name comes from GameManager; levelToLoad is used only in the log line above.
        levelData = FileManager.LoadLevelDataFromJSON(GameManager.GetCurrentLevelScriptFilename());

        // Handle arcade mode init
        if (levelData.endlessModeName != string.Empty)
        {
            // Loaded from Resources; if nothing is found the level keeps running as a scripted
            // level with isArcadeMode false.
            arcadeModeData = Resources.Load<ArcadeModeData>("LevelData/ArcadeModeData/" + levelData.endlessModeName);
            if (arcadeModeData != null)
            {
                isArcadeMode = true;
                arcadeModeDisplay.gameObject.SetActive(true);
                arcadeModeData.Initialize();
                currentArcadeWave = new ArcadeModeWave();
                // With -1 required calls, the first UpdateArcadeMode sees 0 >= -1 and immediately
                // moves to the first real wave.
                currentArcadeWave.numCallsRequired = -1;
                RALNONOMusicManager.PlayMusic("WhiteHouseTheme", true, 0.45f);
            }
        }

        LevelRestoreData restoreData = null;
        // Pick correct level restore data on start.  -1 used for checkpoint means this is the first level restore
        if (GameManager.GetCurrentStartCheckpointIndex() == -1)
        {
            // A checkpoint index of -1 means a fresh start, so the level's own initial data is
            // used.
            restoreData = levelData.initialLevelData;

            if (!isArcadeMode)
            {

                // Arcade mode skips the persistent inventory because UpdateArcadeInventory fills
                // empty slots from the wave's gadget pool.
                InitQuickSelectDataFromInventory(ref restoreData);
            }

            curLevelResults = new LevelResultsData();
            curLevelResults.numCallsCompleted = 0;
            curLevelResults.numCallsFailed = 0;
            curLevelResults.numDeaths = 0;
            curLevelResults.bestStreak = 0;
            curLevelResults.completedWiretap = false;
            curLevelResults.levelCompleted = false;
        }
        else if (GameManager.GetCurrentRestoreData() != null)
        {
            // Restarting from a checkpoint uses the snapshot that CreateRestoreData stored in
            // GameManager.
            restoreData = GameManager.GetCurrentRestoreData();
        }

        switchboard.Initialize(restoreData);
        InitializeQuickSelect(restoreData);
        // Results are always taken from the chosen restore data, so a checkpoint restart keeps the
        // counts from when the checkpoint was reached.
        curLevelResults = restoreData.levelResults;
        curLevelResults.isArcadeLevel = isArcadeMode;
        if(isArcadeMode)
        {
            RefreshArcadeScoreDisplay();
        }

        // Restored prefab events go into the restore list here because ProcessPrefabEvent does not
        // add them when isOnRestore is true.
        foreach (PrefabEvent pEvent in restoreData.prefabEvents)
        {
            prefabEventsToRestore.Add(pEvent);
            ProcessPrefabEvent(pEvent, true);
        }

        // Gathered after the prefab events have spawned, so holes and wire ends created by those
        // prefabs are included.
        connectorHoles = new List<ConnectorHole>(FindObjectsOfType<ConnectorHole>());
        wireEnds = new List<WireEnd>(FindObjectsOfType<WireEnd>());

        foreach(WireEnd wireEnd in wireEnds)
        {
            wireEnd.Setup();
            Debug.Log("Num connector holes: " + connectorHoles.Count);
            // Each wire end starts snapped to its nearest connector hole.
            wireEnd.SnapToConnectorHole(wireEnd.FindNearestConnectorHole(false), true);
        }

        levelEvents = new List<LevelEvent>();
        // Must fill the queue before the jump, because JumpToStartCheckpoint works by removing
        // events from this list.
        PopulateLevelEventsList();
        JumpToStartCheckpoint(GameManager.GetCurrentStartCheckpointIndex());
        levelRBs = FindObjectsOfType<Rigidbody2D>();


        // Update also returns early while loading, so no events run before this point.
        while(LoadManager.LoadInProgress())
        {
            yield return null;
        }
        
        waveTime = 0;
        

        RALNONODebugPanel.LogText("LevelManager unpausing, end of Start()");
        // Fades the dim overlay out and releases any rigidbodies held by a RigidBodyPauser as the
        // level begins.
        SetPaused(false, true, false);

        yield return null;
    }


    // ---------------------
    // ---------------------
    // ---------------------
    // Main loop

    void Update()
    {
        // Nothing advances while a scene load is in progress.
        if (LoadManager.LoadInProgress())  return;

        // Process level events
        if (!levelPaused && !softPaused)
        {
            // Scaled by both multipliers; ReadyToProcess divides the global one out again.
            // Example: speed mult 2 and global 1.5 add 3 per real second, which ReadyToProcess
            // compares as 3 / 1.5 = 2 seconds of event time.
            waveTime += Time.deltaTime * speedButton.GetCurrentSpeedMult() * GlobalGameSettings.gameSpeedMultiplier;

            if (isArcadeMode)
            {
                UpdateArcadeMode();
            }

            if (levelEvents != null && levelEvents.Count > 0)
            {
                // Only the head event is checked, so at most one event is dispatched per frame and
                // a blocked head holds back everything behind it.
                if (ReadyToProcess(levelEvents[0]))
                {
                    ProcessNextLevelEvent();
                }
            }
            else
            {
                // An empty queue leads to the victory check; in arcade mode the queue is refilled
                // each frame and CheckForVictory rejects arcade levels anyway.
                CheckForVictory();
            }
        }
    }

    void OnDestroy()
    {
        MovieManager.DeregisterLevelManager();
    }

    public void SubscribeToGadgetBreak(SwitchboardGadget gadget)
    {
        // Lets OnGadgetBreak show the gadget placement tutorial in arcade mode.
        gadget.onGadgetBreak.AddListener(OnGadgetBreak);
    }

    private void InitQuickSelectDataFromInventory(ref LevelRestoreData lrd)
    {
        // Persistent inventory keyed by slot ID; only slots with a matching entry get an item
        // path.
        Dictionary<string, RALNONOItemData> inventoryItems = RALNONOPersistentInventory.GetItemMap(string.Empty);
        foreach(RALNONOSlot slot in quickSelect.GetSlots())
        {
            if(inventoryItems.ContainsKey(slot.GetSlotID()))
            {
                lrd.quickSelectItems.Add(slot.GetSlotID(), inventoryItems[slot.GetSlotID()].resourcePath);
            }
        }
    }

    private void GenerateCurrentQuickSelectData(ref LevelRestoreData lrd)
    {
        foreach (RALNONOSlot slot in quickSelect.GetSlots())
        {
            if (slot.GetItem() != null)
            {
                // Only occupied slots are written, so empty slots are left out of the snapshot.
                lrd.quickSelectItems.Add(slot.GetSlotID(), slot.GetItem().GetItemData().resourcePath);
            }
        }
    }

    private void InitializeQuickSelect(LevelRestoreData lrd)
    {
        foreach (KeyValuePair<string, string> kvp in lrd.quickSelectItems)
        {
            // An empty path means the slot stays empty; IDs with no matching slot are skipped
            // below.
            if (kvp.Value != string.Empty)
            {
                RALNONOSlot slot = quickSelect.FindSlotByID(kvp.Key);
                if (slot)
                {
                    slot.Initialize();
                    slot.SetItemFromItemData(kvp.Value);
                }
            }
        }
    }

    private void UpdateArcadeMode()
    {
        // Update wave
        if (arcadeWaveCallsRouted >= currentArcadeWave.numCallsRequired)
        {
            // When no waves remain, the last wave repeats.
            if (arcadeModeData.waves.Count > 0)
            {
                currentArcadeWave = arcadeModeData.waves.Dequeue();
            }
            arcadeWaveCallsRouted = 0;


            // Clear calls to build up
            levelEvents.Clear();
            // Queued calls from the old wave are dropped both here and in OrderManager; the wave
            // separator added next makes ReadyToProcess wait until active orders and the damage
            // clock are done.
            orderManager.ClearQueuedOrders();

            // Add wave separator.  Should automatically build up calls to fill out the rest of the queue
            levelEvents.Add(new WaveSeparatorEvent());

            // Publicize new tutorial if one is assigned
            if (currentArcadeWave.tutorial != TutorialID.NONE)
            {
                // One call is queued before the tutorial event, and the tutorial fires 2.5 seconds
                // into the wave.
                AddArcadeCallEvent();
                TutorialEvent te = new TutorialEvent();
                te.tutorialID = currentArcadeWave.tutorial;
                te.eventTime = 2.5f;
                levelEvents.Add(te);
                arcadeTutorialsCompleted.Add(currentArcadeWave.tutorial);
            }
        }

        // Ensure arcade queue size
        while (levelEvents.Count < arcadeModeQueueSize)
        {
            // Tops the queue back up after events are consumed or cleared.
            AddArcadeModeEvent();
        }

        // Update gadget availability
        UpdateArcadeInventory();
    }

    /// <summary>
    /// The only kind of event added to keep the arcade queue full.
    /// </summary>
    private void AddArcadeModeEvent()
    {
        AddArcadeCallEvent();
    }

    private void AddArcadeCallEvent()
    { 
        // Find characters to use as senders
        CharacterEnum sender = arcadeModeData.callerPool[Random.Range(0, arcadeModeData.callerPool.Count)];
        // Random.Range with integers excludes the upper bound, so Count picks any index in the
        // pool.
        CharacterEnum recip = arcadeModeData.recipPool[Random.Range(0, arcadeModeData.recipPool.Count)];
        // The +1 makes the maximum inclusive. Example: min 1, max 3 gives Random.Range(1, 4), so
        // 1, 2 or 3 distortions.
        int distLevel = Random.Range(currentArcadeWave.minDistortions, currentArcadeWave.maxDistortions + 1);

        Order arcadeOrder = new Order(sender, recip, distLevel);

        CallEvent callEvent = new CallEvent();
        callEvent.callOrder = arcadeOrder;

        // The event is appended to the tail, so it runs after whatever is already queued.
        levelEvents.Add(callEvent);
    }

    private void UpdateArcadeInventory()
    {
        foreach (RALNONOSlot slot in quickSelect.GetSlots())
        {
            // Runs every frame, so any slot that empties is refilled at random from the current
            // wave's gadget pool.
            if(slot.IsEmpty() && currentArcadeWave.gadgetPool.Count > 0)
            {
                slot.SetItemFromItemData(currentArcadeWave.gadgetPool[Random.Range(0, currentArcadeWave.gadgetPool.Count)]);
            }
        }
    }

    private void RefreshArcadeScoreDisplay()
    {
        // The arcade score shown is the number of completed calls.
        arcadeModeDisplay.Refresh(curLevelResults.numCallsCompleted);
    }

    public ArcadeModeData GetArcadeModeData()
    {
        return arcadeModeData;
    }

    public ArcadeModeWave GetArcadeWaveData()
    {
        return currentArcadeWave;
    }

    public bool IsArcadeMode()
    {
        return isArcadeMode;
    }

    private void OnGadgetBreak()
    {
        // Shown at most once per arcade run, on the first gadget break.
        if (isArcadeMode && !arcadeTutorialsCompleted.Contains(TutorialID.GADGET_PLACEMENT))
        {
            RunTutorial(TutorialID.GADGET_PLACEMENT);
            arcadeTutorialsCompleted.Add(TutorialID.GADGET_PLACEMENT);
        }
    }

    private void JumpToStartCheckpoint(int checkpointID)
    {
        if (checkpointID == -1)  // Start of level
        {
            Debug.Log("Starting at beginning of level");
        }
        else
        {
            bool foundCheckpoint = false;
            int curCheckpointIndex = -1;
            // Checkpoints are counted from 0 as they are removed, and the matching one is removed
            // too, so play resumes right after it. Example: ID 1 discards everything up to and
            // including the second CheckpointEvent.
            while (!foundCheckpoint)
            {
                if (levelEvents.Count == 0)
                {
                    // A checkpoint index beyond the number of checkpoints in the queue ends here.
                    throw new System.Exception("Didn't find requested checkpoint in level events!");
                }

                LevelEvent curEvent = levelEvents[0];

                if (curEvent is CheckpointEvent)
                {
                    curCheckpointIndex++;
                    if (curCheckpointIndex == checkpointID)
                    {
                        Debug.Log("Found checkpoint " + curCheckpointIndex);
                        foundCheckpoint = true;
                    }
                }

                levelEvents.RemoveAt(0);
            }
        }
    }

    public void ModifyBlockingPrefabCount(int modifier)
    {
        // Callers pass signed amounts; events stay blocked until the total returns to zero.
        blockingPrefabEventCount += modifier;
    }


    // ---------------------
    // ---------------------
    // ---------------------
    // Pause Control

    public void RegisterAnimToPause(RALNONOAnimPauser ap)
    {
        animsToPause.Add(ap);
    }
    public void DeregisterAnimToPause(RALNONOAnimPauser ap)
    {
        // Removing an unregistered pauser does nothing.
        if (animsToPause.Contains(ap))
        {
            animsToPause.Remove(ap);
        }
    }

    //toggle pause for pressing space
    public void TogglePause()
    {
        RALNONODebugPanel.LogText("TogglePause()");
        // Toggling dims the screen and also pauses registered animations, unlike the call made at
        // the end of Start.
        SetPaused(!levelPaused, false, true);
    }

    public void SetSoftPaused(bool b)
    {
        RALNONODebugPanel.LogText("Soft Paused: " + b);
        // Changes only event progression; input, physics and animations are left alone.
        softPaused = b;
        if(b)
        {
            onLevelSoftPaused.Invoke();
        }
        else
        {
            onLevelSoftUnpaused.Invoke();
        }
    }

    public bool IsPaused()
    {
        return levelPaused;
    }

    public bool IsSoftPaused()
    {
        return softPaused;
    }

    /// <summary>
    /// levelPaused stops event processing here and is checked by other code through IsPaused.
    /// </summary>
    public void SetPaused(bool b, bool affectScreenDarkened = true, bool pauseAnims = false)
    {
        RALNONODebugPanel.LogText("SetPaused(" + b + ")");
        levelPaused = b;
        if (b)
        {
            // Dim screen 
            if(affectScreenDarkened)
            {
                // The fade starts from the overlay's current alpha, so a quick toggle continues
                // from where the last fade left off.
                StartCoroutine(RALNONOImageUtils.FadeImageAlpha(pauseDimBG, 0.4f, pauseDimBG.color.a, 0.5f));
            }

            // Set rigidbodies to sleep
            foreach (Rigidbody2D rb2d in levelRBs)
            {
                // Only bodies that have a RigidBodyPauser component are paused.
                if (rb2d != null)
                {
                    RigidBodyPauser rbp = rb2d.GetComponent<RigidBodyPauser>();
                    if(rbp != null)
                    {
                        rbp.PauseRB();
                    }
                }
            }

            // Set animations to paused
            if (pauseAnims)
            {
                // Animations are paused only when asked for, yet unpausing below resumes every
                // registered animator.
                foreach(RALNONOAnimPauser ap in animsToPause)
                {
                    if(ap != null)
                    {
                        ap.SetPaused(true);
                    }
                }
            }

            // Invoke unity events
            onLevelPaused.Invoke();
        }
        else
        {
            // Unlighten screen
            if (affectScreenDarkened)
            {
                // Unpausing also lifts any pressed speed button through ForceConsoleButtonsUp so
                // its speed-up does not stay held.
                StartCoroutine(RALNONOImageUtils.FadeImageAlpha(pauseDimBG, 0.4f, pauseDimBG.color.a, 0.0f));
            }

            // Unpause rbs
            foreach (Rigidbody2D rb2d in levelRBs)
            {
                if (rb2d != null)
                {
                    RigidBodyPauser rbp = rb2d.GetComponent<RigidBodyPauser>();
                    if (rbp != null)
                    {
                        rbp.UnpauseRB();
                    }
                }
            }

            // Unpause anims
            foreach (RALNONOAnimPauser ap in animsToPause)
            {
                if (ap != null)
                {
                    ap.SetPaused(false);
                }
            }

            // Unpress buttons
            ForceConsoleButtonsUp();

            // Invoke unity events
            onLevelUnpaused.Invoke();
        }
    }

    // ---------------------
    // ---------------------
    // ---------------------
    // Level Events

    private bool AllCallsDone()
    {
        // First, check if there's calls remaining in levelEvents
        LevelEvent[] levelEventArray = levelEvents.ToArray();
        // Any queued CallEvent means the level still has calls to deliver.
        foreach (var levelEvent in levelEventArray)
        {
            if (levelEvent is CallEvent)
            {
                return false;
            }
        }

        // Next, check to see if there are any active calls
        if (orderManager.GetActiveOrderCount() > 0)
        {
            // Calls already placed in OrderManager also count as unfinished.
            return false;
        }

        return true;
    }

    private void CheckForVictory()
    {
        // Called from Update when the queue is empty and after every call success or failure, so
        // the level can end as soon as the last call resolves.
        if (curHP > 0 && AllCallsDone()         // hp, all calls done
             && !MovieManager.MovieInProgress() && !cutsceneManager.CutsceneOngoing()    // no movie or cutscene is going on
             && blockingPrefabEventCount < 1 
             && !isArcadeMode
             && levelEvents.Count == 0)
        {
            Victory();   // Transitions to a Results screen/movie
        }
    }

    private void ProcessNextLevelEvent()
    {
        RALNONODebugPanel.LogText("Processing next level event");
        LevelEvent nextEvent = levelEvents[0];
        // The event is removed before dispatch, so JumpToBookmark and the handlers see only the
        // events after it.
        levelEvents.RemoveAt(0);

        // When cutscenes are disabled, cutscene and movie events are removed without being run.
        if (!GameManager.CutscenesDisabled())
        {
            if ((nextEvent as CutsceneEvent) != null)
            {
                // Wire ends are dropped so the player is not holding one while the cutscene plays.
                ForceDropWireEnds();
                CutsceneEvent cEvent = (nextEvent as CutsceneEvent);
                cutsceneManager.ProcessCutsceneEvent(cEvent);
            }

           else if ((nextEvent as MovieEvent) != null)
            {
                MovieEvent mEvent = (nextEvent as MovieEvent);
                MovieManager.ProcessMovieEvent(mEvent);
            }
        }

        // A separate chain; cutscene and movie events match none of its branches.
        if ((nextEvent as CallEvent) != null)
        {
            CallEvent cEvent = (nextEvent as CallEvent);
            orderManager.AddOrderToQueue(cEvent.callOrder);
        }
        
        else if ((nextEvent as WaveSeparatorEvent) != null)
        {
            WaveSeparatorEvent wsEvent = (nextEvent as WaveSeparatorEvent);
            // Pushes waveTime below zero, delaying every event after the separator.
            ProcessWaveSeparatorEvent(wsEvent.timeToNextWave);
        }

        else if ((nextEvent as CheckpointEvent) != null)
        {
            CheckpointEvent ceEvent = (nextEvent as CheckpointEvent);
            ProcessCheckpointEvent(ceEvent);
        }

        else if ((nextEvent as QuantumCallEvent) != null)
        {
            quantumCallManager.ProcessQuantumCall((nextEvent as QuantumCallEvent), levelData.levelID, cutsceneManager);
        }

        else if ((nextEvent as PrefabEvent) != null)
        {
            ProcessPrefabEvent((nextEvent as PrefabEvent));
        }

        else if ((nextEvent as GoToBookmarkEvent) != null)
        {
            // Discards events up to the named bookmark; the BookmarkEvent left at the head is
            // later passed by ReadyToProcess and removed, matching no branch.
            JumpToBookmark((nextEvent as GoToBookmarkEvent));
        }

        else if ((nextEvent as TutorialEvent) != null)
        {
            TutorialEvent tutEvent = (nextEvent as TutorialEvent);
            RunTutorial(tutEvent.tutorialID);
        }
    }

    private void ProcessPrefabEvent(PrefabEvent pe, bool isOnRestore = false)
    {
        LevelEventPrefab levelEvent = SpawnLevelEventPrefab(pe.prefabName);
        // The coroutine runs on the spawned prefab, so it ends if that object is destroyed.
        levelEvent.StartCoroutine(levelEvent.RunLevelEvent(pe.blockLevelManager, isOnRestore, this, pe));
        // Events replayed during restore are already in the list from Start, so they are not added
        // twice.
        if (pe.shouldRestore && !isOnRestore)
        {
            prefabEventsToRestore.Add(pe);
        }
    }

    private void ProcessCheckpointEvent(CheckpointEvent ce)
    {
        // Advances the stored checkpoint index before the snapshot. Example: a fresh start at -1
        // sets 0 at the first checkpoint, and a later restart skips past that checkpoint.
        GameManager.SetCurrentStartCheckpointIndex(GameManager.GetCurrentStartCheckpointIndex() + 1);
        CreateRestoreData();
        Debug.Log("Reached checkpoint event.  Current index: " + GameManager.GetCurrentStartCheckpointIndex());
    }

    private void RunTutorial(TutorialID inTutorialID)
    {
        if (!GameManager.ShouldSkipTutorials())
        {
            // The first entry with a matching ID runs; IDs with no entry do nothing.
            foreach (TutorialData sd in tutorialData)
            {
                if (sd.tutorialID == inTutorialID)
                {
                    // Tutorials are skipped entirely when GameManager says so.
                    sd.tutorialScript.RunTutorial(isArcadeMode);
                    break;
                }
            }
        }
    }

    public void JumpToBookmark(GoToBookmarkEvent gtb)
    {
        bool foundBookmark = false;
        // If no bookmark of that name is queued, every remaining event is discarded and the empty
        // queue then leads to the victory check.
        while(!foundBookmark && levelEvents.Count > 0)
        {
            LevelEvent nextEvent = levelEvents[0];
            if (nextEvent is BookmarkEvent && (nextEvent as BookmarkEvent).name == gtb.bookmarkName)
            {
                foundBookmark = true;
            }
            else
            {
                levelEvents.RemoveAt(0);
            }
        }
    }

    private void CreateRestoreData()
    {
        LevelRestoreData lrd = new LevelRestoreData();
        lrd.levelResults = curLevelResults;
        // Captures which circuit slots are connected right now.
        lrd.switchboardCircuitData = switchboard.GetCircuitSlotData().ToArray();
        GenerateCurrentQuickSelectData(ref lrd);
        // A copy, so prefab events added after this checkpoint are not in its snapshot.
        lrd.prefabEvents = new List<PrefabEvent>(prefabEventsToRestore);
        GameManager.SetCurrentRestoreData(lrd);
    }

    public LevelEventPrefab SpawnLevelEventPrefab(string name)
    {
        // The prefab name from the event is appended to the Prefabs/LevelEvents resource folder.
        GameObject loadedLevelEvent = Instantiate(Resources.Load("Prefabs/LevelEvents/" + name)) as GameObject;                            
        return loadedLevelEvent.GetComponent<LevelEventPrefab>();
    }

    private bool ReadyToProcess(LevelEvent levelEvent)
    {
        // Check both times to make sure the speedMult has had time to apply before processing the event
        if (waveTime / GlobalGameSettings.gameSpeedMultiplier > levelEvent.eventTime               //sufficient time has passed
            && !MovieManager.MovieInProgress()                                                    //a movie isn't currently happening
            && blockingPrefabEventCount == 0                                                     //a level event prefab is not currently awaiting an object being filed
            )
        {
            // Allow anything during a tutorial
            if (levelEvent is TutorialEvent)
            {
                // A tutorial only needs the time, movie and blocking checks; it may run even while
                // a quantum call is open.
                return true;
            }

            // While a quantum call is in progress every other event waits.
            if (!quantumCallManager.IsQuantumCallInProgress())  // Ignore all events while quantum call window is open
            {
                if (levelEvent is CallEvent
                    || levelEvent is MovieEvent
                    || levelEvent is PrefabEvent || levelEvent is GoToBookmarkEvent || levelEvent is BookmarkEvent)
                {
                    // These kinds only need the shared time, movie and blocking checks.
                    return true;
                }
                else if (levelEvent is CutsceneEvent || levelEvent is CheckpointEvent
                    || levelEvent is QuantumCallEvent)
                {
                    // Must have finished all calls, be ungameoverd, and be finished with the last damage event before a cutscene can play
                    if (orderManager.GetActiveOrderCount() == 0 && !hasLost && newestDamageClockCR == null)
                    {
                        return true;
                    }
                }

                else if (levelEvent is WaveSeparatorEvent)
                {
                    //Keep separate so we can block until damage is done.
                    if (orderManager.GetActiveOrderCount() == 0 && newestDamageClockCR == null)        //Don't spawn wave events while orders still remain
                    {
                        return true;
                    }
                }
            }

        }
        // Any other event, or one whose conditions are not met, waits for a later frame.
        return false;
    }

    private void ProcessWaveSeparatorEvent(float duration)
    { 
        // Example: a 5 second separator sets waveTime to -5, so with both multipliers at 1 an
        // event with eventTime 2 fires 7 seconds later.
        waveTime = -duration;      //New wave time to stop events from spawning while calls are still occurring
    }

    private void PopulateLevelEventsList()
    {
        // Arcade levels start with an empty queue that UpdateArcadeMode fills.
        if (!IsArcadeMode())
        {
            for (int x = 0; x < levelData.levelEvents.Length; x++)
            {
                levelEvents.Add(levelData.levelEvents[x]);
            }
        }
    }

    public void GetLevelData(out LevelData lData)
    {
        lData = levelData;
    }

    public int GetNumActiveCallDots()
    {
        return activeCallDots.Count;
    }

    public void RegisterActiveCallDot(CallDot cd)
    {
        activeCallDots.Add(cd);
    }

    public void DeregisterActiveCallDot(CallDot cd)
    {
        // Removing a dot that was never registered does nothing.
        if(activeCallDots.Contains(cd))
        {
            activeCallDots.Remove(cd);
        }
    }

    public void ForceDropWireEnds()
    {
        foreach(WireEnd wen in wireEnds)
        {
            // Used before cutscenes so no wire stays held while input is taken away.
            wen.ForceDrop();
        }
    }

    public void RegisterWireEnd(WireEnd wen)
    {
        // Wire ends created after Start must register here to be included in ForceDropWireEnds.
        wireEnds.Add(wen);
    }

    // ---------------------
    // ---------------------
    // ---------------------
    // End of level events

    private List<LevelObjective> GetCompletedLevelObjectives()
    {
        List<LevelObjective> completedObjectives = new List<LevelObjective>();
        foreach(LevelObjective objective in levelData.levelObjectives)
        {
            // Each objective judges the results itself; the list goes into the results at the end
            // of the level.
            if(objective.WasObjectiveCompleted(curLevelResults))
            {
                completedObjectives.Add(objective);
            }
        }
        return completedObjectives;
    }

    public void Victory()
    {
        // A level already lost cannot also be won.
        if (curHP <= 0)
            return;

        // Soft pause stops further events while the fade and scene change run.
        SetSoftPaused(true);
        curLevelResults.levelCompleted = true;
        curLevelResults.completedObjectives = GetCompletedLevelObjectives();
        // A pending quantum call choice is carried into the results.
        if(quantumCallManager.GetPendingChoice() != null)
        {
            curLevelResults.quantumCallChoice = quantumCallManager.GetPendingChoice().character;
        }

        // Results reach GameManager before the scene changes.
        GameManager.OnLevelEnd(curLevelResults, levelData);
        StartCoroutine(RALNONOImageUtils.FadeImageAlpha(blackScreenImg, 1, 0, 1));
        StartCoroutine(OnVictory_Coroutine());
    }

    private IEnumerator OnVictory_Coroutine()
    {
        // Deregistered at once, so GameManager does not route calls to this instance during the 3
        // second wait.
        GameManager.DeregisterLevelManager(this);
        CutsceneManager.DimBackground(0);
        yield return new WaitForSeconds(3);
        LoadManager.LoadScene("LevelResults", new LoadParameters());
        yield return null;
    }

    // Sound and curHP increase/decrease
    public void OnCallSuccess()
    {
        SoundEffectPlayer.PlaySound(successClip, 0.35f);
        // Arcade mode also counts the call toward the current wave and refreshes the score
        // display.
        curLevelResults.numCallsCompleted++;
        curCallStreak++;
        if (curCallStreak > curLevelResults.bestStreak)
        {
            curLevelResults.bestStreak = curCallStreak;
        }
        if (isArcadeMode)
        {
            arcadeWaveCallsRouted++;
            RefreshArcadeScoreDisplay();
        }
        CheckForVictory();
    }

    public void OnCallFail()
    {
        SoundEffectPlayer.PlaySound(failClip, 0.2f);
        // In no-damage modes a failure only plays the sound; HP, failure count and streak are left
        // alone.
        if (GlobalGameSettings.noDamageMode == (int)TF.True || GameManager.IsDebugNoDamage())
        {
            return;
        }

        curHP--;
        curLevelResults.numCallsFailed++;
        curCallStreak = 0;
        // Only exactly zero triggers Death, so it runs once even if later failures push HP below
        // zero.
        if (curHP == 0)
        {
            // Clock hand jump instantly
            minuteHand.transform.Rotate(new Vector3(0, 0, -minuteHandTurnAngle));
            // The hand jumps at once here instead of waiting for the delayed tick.
            Death();
        }
        else
        {
           // The handle lets ReadyToProcess hold cutscene, checkpoint, quantum call and wave
           // separator events until the tick finishes.
           newestDamageClockCR = StartCoroutine(WaitThenTickClockDramatically());
        }
        CheckForVictory();
    }

    private IEnumerator WaitThenTickClockDramatically()
    { 
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.0f);
        // The tick is held back while the level is paused, so it never plays behind the pause
        // overlay.
        while (levelPaused)
        {
            yield return null;
        }

        SoundEffectPlayer.PlaySound(clockTick, 1f);
        minuteHand.transform.Rotate(new Vector3(0, 0, -minuteHandTurnAngle));

        // deathclock ripple effect
        Instantiate(clockEffect, new Vector3(7.89f, -4.28f, 0), new Quaternion());
        // Spawned at the same fixed position as the clock ripple effect.
        Instantiate(clockEffectHand, new Vector3(7.89f, -4.28f, 0), new Quaternion());

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.3f);
        // Cleared only after the extra 1.3 seconds, so held-back events start once the effect has
        // finished.
        newestDamageClockCR = null;
    }

    private void Death()
    {
        curLevelResults.numDeaths++;
        curLevelResults.levelCompleted = false;
        curLevelResults.completedObjectives = GetCompletedLevelObjectives();
        GameManager.OnLevelEnd(curLevelResults, levelData);

        Debug.Log("Nuclear armageddon!");

        // Blocks cutscene, checkpoint and quantum call events for the rest of the level.
        hasLost = true;

        // Darken screen, wait, then load GameOver scene
        StartCoroutine(RALNONOImageUtils.FadeImageAlpha(blackScreenImg, 1, 0, 1));
        StartCoroutine(OnDeath_Coroutine());
        // Music fades over 2 seconds while the screen darkens.
        RALNONOMusicManager.FadeMusicOut(2f);
    }

    private IEnumerator OnDeath_Coroutine()
    {
        SoundEffectPlayer.PlaySound(airRaidSound, 0.8f);
        GameManager.DeregisterLevelManager(this);
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(3.0f);

        // Arcade runs end on the results screen, since losing is how an arcade run ends.
        if (isArcadeMode)
        {
            LoadManager.LoadScene("LevelResults", new LoadParameters(false, 1.5f));
        }
        else
        {
            LoadManager.LoadScene("GameOver", new LoadParameters(false, 1.5f));   // need to set playstate to gameover before loading for game manager
        }

        yield return null;
    }
    
    public void ExitLevel()
    {
        // Leaving counts as not completed, but objectives that do not need a win can still be
        // recorded.
        curLevelResults.levelCompleted = false;
        curLevelResults.completedObjectives = GetCompletedLevelObjectives();
        GameManager.OnLevelEnd(curLevelResults, levelData);
        StartCoroutine(ExitLevel_Coroutine());
    }

    private IEnumerator ExitLevel_Coroutine()
    {
        StartCoroutine(RALNONOImageUtils.FadeImageAlpha(blackScreenImg, 1, 0, 1));
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.5f);
        // Waits 1.5 seconds so the fade to black can finish before the main menu loads.
        GameManager.EnterLevel("MainMenu2D", new LoadParameters(), "");
    }

    public void ForceConsoleButtonsUp()
    {
        // Releasing the speed button through its own mouse-up handler lets it restore its usual
        // state.
        if (speedButton.IsPressed())
        {
            speedButton.OnMouseUp();
        }
    }


    // ---------------------
    // ---------------------
    // ---------------------
    // Wire functions

    public List<Wire> GetActiveWires()
    {
        List<Wire> activeWires = new List<Wire>();

        foreach(Wire wire in allWires)
        {
            // Inactive wires, or those under an inactive parent, are left out.
            if (wire.gameObject.activeInHierarchy)
            {
                activeWires.Add(wire);
            }
        }

        return activeWires;
    }

    // ---------------------
    // ---------------------
    // ---------------------
    // Getters

    public QuantumCallManager GetQuantumCallManager()
    {
        return quantumCallManager;
    }

    public OrderManager GetOrderManager()
    {
        return orderManager;
    }
}
