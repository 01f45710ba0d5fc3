/*
 * Keeps one persistent save manager that holds the loaded SaveData and the slot it came from.
 * Saving and loading go through FileManager under names built from a prefix plus the slot number.
 * On startup it resets every slot when the initial settings flag is False, then loads the most
 * recent slot and raises onSaveFileLoaded. At the end of a level it records beaten and unlocked
 * levels, rewards for new objectives and call stats, then writes the save. Static accessors change
 * puzzle, movie and choice state only in memory until a save call writes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SaveDataManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves, so every static call
    /// goes through this one.
    /// </summary>
    private static SaveDataManager instance;

    public static string saveNamePrefix = "ColdCallingSave";
    /// <summary>
    /// Becomes true only after OnStartup has loaded a slot.
    /// </summary>
    private static bool initialized = false;
    private SaveData curSaveData;
    private int curSlot;

    public static UnityEvent onSaveFileLoaded = new UnityEvent();



    [SerializeField]
    private int maxSlots = 4;



    private void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            instance.OnStartup();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnStartup()
    {
        //check if the save data has been set at all
        if (GlobalGameSettings.initialSettingsSet == (int)TF.False)
        {
            // Writing fresh SaveData to every slot also moves mostRecentSaveSlot to each nonzero
            // slot in turn. With maxSlots 4, slots 0 to 3 are written and the Load below opens
            // slot 3.
            ResetAllSaves();
        }

        FileLoadResult loadResult;
        Load(GlobalGameSettings.mostRecentSaveSlot, out loadResult);

        initialized = true;
    }



    public static void ResetAllSaves()
    {
        for (int i = 0; i < instance.maxSlots; i++)
        {
            SaveDataManager.ResetSave(i);
        }
    }

    public static bool IsInitialized()
    {
        return initialized;
    }

    public static void Load(int slot, out FileLoadResult loadResult)
    {
        // Replaces the in-memory save without writing the previous one, and notifies listeners
        // only after curSlot is updated.
        instance.curSaveData = FileManager.LoadSaveData(GetSaveName(slot), out loadResult);
        instance.curSlot = slot;

        onSaveFileLoaded.Invoke();
    }

    public static SaveData GetCurrentSaveData()
    {
        return instance.curSaveData;
    }
    public static SaveData GetSaveDataAt(int slot, out FileLoadResult loadResult)
    {
        return FileManager.LoadSaveData(GetSaveName(slot), out loadResult);
    }
    public static int GetCurrentSlot()
    {
        return instance.curSlot;
    }

    static string GetSaveName(int slot)
    {
        // Slot 2 yields saveNamePrefix followed by "2".
        return SaveDataManager.saveNamePrefix + slot.ToString();
    }

    public static void ResetSave(int slot)
    {
        SaveGame(new SaveData(), slot);
    }

    public static void SaveCurrentGame()
    {
        instance.curSaveData.isEmpty = false;
        SaveGame(instance.curSaveData, instance.curSlot);
    }

    public static void SaveCurrentGameToSlot(int slot)
    {
        // Writes the current data to another slot but leaves curSlot unchanged, so later
        // SaveCurrentGame calls still go to the old slot.
        instance.curSaveData.isEmpty = false;
        SaveGame(instance.curSaveData, slot);
    }

    static void SaveGame(SaveData data, int slot)
    {
        data.timeSaved = System.DateTime.Now;
        FileManager.SerializeSaveData(data, GetSaveName(slot));

        // Slot 0 never becomes mostRecentSaveSlot, while saving to slot 3 makes the next startup
        // load slot 3.
        if (slot != 0) //quicksaves don't count
        {
            //If we're overwriting an existing save, update the config so that loading on boot starts with THIS SAVE FILE and not the one before.
            GlobalGameSettings.mostRecentSaveSlot = slot;
        }
    }

    //called at the end of the level, after LevelResultsDisplay is completely finished
    public static void OnLevelEnd(LevelResultsData results, LevelData levelData)
    {
        //if the level was completed...
        if (results.levelCompleted)
        {
            // Completion runs first, so the level is marked beaten and saved before objectives and
            // stats are added and the game is saved again.
            instance.OnLevelComplete_Priv(results, levelData);
        }

        instance.OnLevelEnd_Priv(results, levelData);

    }

    void OnLevelEnd_Priv(LevelResultsData results, LevelData levelData)
    {
        ProcessCompletedObjectives(results, levelData);
        UpdateLevelStats(results);
        SaveCurrentGame();
    }

    void ProcessCompletedObjectives(LevelResultsData results, LevelData levelData)
    {
        LevelProgressData lpd = GetLevelProgress(levelData.levelID);

        // Objective names act as keys: a name already in objectivesProgress gives no reward, so
        // replaying a level rewards each objective once.
        foreach (LevelObjective obj in results.completedObjectives)
        {
            //check to see if the objective is new.....
            if (!lpd.objectivesProgress.Contains(obj.objectiveName))
            {
                lpd.objectivesProgress.Add(obj.objectiveName);

                //Give any rewards that result from completing said objective.....
                foreach (ItemRewardData ird in obj.itemRewards)
                {
                    RALNONOItemData id = RALNONOItemData.FindItemDataByPath(ird.itemDataPath);
                    // Reward paths that find no item data are skipped without error.
                    if (id)
                    {
                        //add to the inventory!!!
                        RALNONOPersistentInventory.AddItem(ird.slotName, id);

                        //Notify the GameManager that new content was unlocked.
                        GameManager.OnItemUnlocked(id);
                    }
                }
            }
        }
    }

    void OnLevelComplete_Priv(LevelResultsData results, LevelData levelData)
    {
        if (levelData.levelID == LevelID.NONE)
        {
            // A NONE ID is rejected before any progress is changed.
            throw new System.Exception("LevelData's LevelID is NONE!");
        }

        //only increment quantum call choice count if this is the first time beating the level
        if (!curSaveData.levelProgress[levelData.levelID].isBeaten)
        {
            // Counted only on the first win and only when a character was chosen;
            // IncrementQuantumCallChoiceCount also ignores characters missing from its dictionary.
            if (results.quantumCallChoice != CharacterEnum.NONE)
            { 
                IncrementQuantumCallChoiceCount(results.quantumCallChoice);
            }
        }

        // Captured before isBeaten is set below, because the puzzle unlock further down depends on
        // the old value.
        bool firstTimeBeaten = !curSaveData.levelProgress[levelData.levelID].isBeaten;

        //mark this level progress level as beaten!
        curSaveData.levelProgress[levelData.levelID].isBeaten = true;

        //unlock any levels (if we have any!)
        if (levelData.levelsUnlocked_Normal != null)
        {
            foreach (LevelID id in levelData.levelsUnlocked_Normal)
            {
                UnlockLevel(id);
            }
        }

        //unlock any levels (if we have any!) but only if the wiretap was completed!
        if (results.completedWiretap)
        {
            if (levelData.levelsUnlocked_Special != null)
            {
                foreach (LevelID id in levelData.levelsUnlocked_Special)
                {
                    UnlockLevel(id);
                }
            }
        }

        //OFFICE!
        if (levelData.officeUnlocked != OfficeID.NONE)
        {
            // OfficeID.NONE leaves the current office unchanged; any other value replaces it.
            curSaveData.curOffice = levelData.officeUnlocked;
        }

        //PUZZLES!
        // Only on the first win, so replaying the level does not reopen a solved puzzle.
        if (firstTimeBeaten && levelData.puzzleUnlocked != PuzzleID.PNULL)
        {
            curSaveData.puzzleStates[levelData.puzzleUnlocked] = PuzzleState.ACTIVE;
        }

        SaveCurrentGame();
    }

    void UnlockLevel(LevelID idToUnlock)
    {
        curSaveData.levelProgress[idToUnlock].isUnlocked = true;
    }

    void UpdateLevelStats(LevelResultsData results)
    {
        curSaveData.totalCallsConnected += results.numCallsCompleted;
        curSaveData.totalCallsFailed += results.numCallsFailed;

        // The streak is kept as a maximum, while connected and failed call counts add up across
        // levels.
        if (results.bestStreak > curSaveData.bestCallStreak)
        {
            curSaveData.bestCallStreak = results.bestStreak;
        }
    }

    public static void MarkMoviePlayed(string movieDataName)
    {
        //add it to the dictionary if it doesn't exist...
        if (!instance.curSaveData.moviesPlayed.ContainsKey(movieDataName))
        {
            // Adds the name on first play and sets it to true afterwards; the change stays in
            // memory until the next save.
            instance.curSaveData.moviesPlayed.Add(movieDataName, true);
        }
        else
        {
            instance.curSaveData.moviesPlayed[movieDataName] = true;
        }
    }

    public static bool IsMoviePlayed(string movieDataName)
    {
        // Expects movieDataName to have been added already, since the dictionary indexer throws
        // KeyNotFoundException for an unknown key.
        return instance.curSaveData.moviesPlayed[movieDataName];
    }

    //==============================================================================================
    //Accessors!!!----------------------------------------------------------------------------------

    public static LevelProgressData GetLevelProgress(LevelID level)
    {
        return instance.curSaveData.levelProgress[level];
    }

    public static PuzzleID GetActivePuzzleID()
    {
        // Returns the first ACTIVE entry in dictionary enumeration order, or PNULL when none is
        // active.
        foreach (KeyValuePair<PuzzleID, PuzzleState> kvp in instance.curSaveData.puzzleStates)
        {
            if (kvp.Value == PuzzleState.ACTIVE)
            {
                return kvp.Key;
            }
        }

        return PuzzleID.PNULL;
    }

    public static PuzzleState GetPuzzleState(PuzzleID puzzleID)
    {
        return instance.curSaveData.puzzleStates[puzzleID];
    }

    //==============================================================================

    public static void IncrementQuantumCallChoiceCount(CharacterEnum ce)
    {
        if (instance.curSaveData.quantumCallChoices.ContainsKey(ce))
        {
            instance.curSaveData.quantumCallChoices[ce]++;
        }
    }

    
    public static  int GetQuantumCallChoiceCount(CharacterEnum ce)
    {
        if (instance.curSaveData.quantumCallChoices.ContainsKey(ce))
        {
            return instance.curSaveData.quantumCallChoices[ce];
        }

        return 0;
    }

    //==================================================================================

    public static void SetActivePuzzleID(PuzzleID pid)
    {
        // Every other ACTIVE puzzle drops to NOT_YET and pid becomes ACTIVE, so at most one puzzle
        // stays active, and all other states keep their value. A pid that is not already a key is
        // never added.
        Dictionary<PuzzleID, PuzzleState> newStates = new Dictionary<PuzzleID, PuzzleState>();

        foreach (KeyValuePair<PuzzleID, PuzzleState> kvp in instance.curSaveData.puzzleStates)
        {
            if (kvp.Value == PuzzleState.ACTIVE && kvp.Key != pid)
            {
                newStates.Add(kvp.Key, PuzzleState.NOT_YET);
            }
            else if(kvp.Key == pid)
            {
                newStates.Add(kvp.Key, PuzzleState.ACTIVE);
            }
            else
            {
                newStates.Add(kvp.Key, kvp.Value);
            }
        }

        instance.curSaveData.puzzleStates = newStates;
    }

    public static void MarkPuzzleComplete(PuzzleID id)
    {
        // Unknown IDs are ignored rather than added.
        if (instance.curSaveData.puzzleStates.ContainsKey(id))
        {
            instance.curSaveData.puzzleStates[id] = PuzzleState.SOLVED;
        }
    }
}
