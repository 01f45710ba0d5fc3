/*
 * Tracks the active puzzle, mirrored in SaveDataManager, and refreshes scene objects whenever it
 * changes. Initialize has to be called from outside; it waits for the save file if needed, then
 * reads the active puzzle and collects every PuzzleSpecificObject. The save button shows only when
 * no puzzle is active or saving is forced. FinishPuzzle acts only on the current puzzle: it marks
 * it complete, clears it, refreshes the objects and plays the first movie paired with it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PuzzleManager : MonoBehaviour
{
    [SerializeField]
    private RALNONOButton saveButton;
    private PuzzleID curPuzzleID = PuzzleID.PNULL;

    [SerializeField]
    private List<PuzzleMoviePair> puzzleMoviePairs = new List<PuzzleMoviePair>();

    // Add any puzzle specific objects that start inactive here.
    [SerializeField]
    [Tooltip("Add any puzzle specific objects that start inactive here.")]
    private List<PuzzleSpecificObject> puzzleSpecificObjects = new List<PuzzleSpecificObject>();

    public UnityEvent onAdvancePuzzleProgress = new UnityEvent();

    public void Initialize()
    {
        if (SaveDataManager.IsInitialized())
        {
            Initialize_Private();
        }
        else
        {
            SaveDataManager.onSaveFileLoaded.AddListener(Initialize_Private);
        }
    }

    private void Initialize_Private()
    {
        curPuzzleID = SaveDataManager.GetActivePuzzleID();
        // This will find all PuzzleSpecificObjects in the scene (turned ON or OFF)
        puzzleSpecificObjects.AddRange(GameObject.FindObjectsOfType<PuzzleSpecificObject>());
        RefreshPuzzleObjects();
    }

    private void RefreshPuzzleObjects()
    {
        // The save button is visible when no puzzle is active (PNULL) or when GameManager forces
        // saving.
        saveButton.gameObject.SetActive(curPuzzleID == PuzzleID.PNULL || GameManager.ShouldForceAllowSave());

        foreach (PuzzleSpecificObject pso in puzzleSpecificObjects)
        {
            pso.RefreshSetActive();
        }
    }

    public void SetActivePuzzle(PuzzleID pid)
    {
        // Writes the save data first, then the local copy; any puzzle already active is replaced
        // without being finished.
        SaveDataManager.SetActivePuzzleID(pid);
        curPuzzleID = pid;
        RefreshPuzzleObjects();
    }

    public void AdvancePuzzleProgress()
    {
        // Only raises the event; no save data is changed here.
        onAdvancePuzzleProgress.Invoke();
    }

    public void FinishPuzzle(string pidName)
    {
        PuzzleID pid = PuzzleID.PNULL;
        try
        {
            // Enum.Parse is case-sensitive here, so "P3_1" matches but "p3_1" is logged and
            // ignored.
            pid = (PuzzleID)System.Enum.Parse(typeof(PuzzleID), pidName);
        }
        catch (System.ArgumentException)
        {
            Debug.Log("Puzzle ID name " + pidName + "does not correspond to any PuzzleID enum value!");
            return; // skip the rest of this function if we couldn't find the puzzle.
        }
        FinishPuzzle(pid);
    }

    public void FinishPuzzle(PuzzleID pid)
    {
        //Check to make sure that the target puzzle is still active
        if (pid == curPuzzleID)
        {
            //Mark the puzzle as complete and update associated data.
            SaveDataManager.MarkPuzzleComplete(pid);
            // Cleared before the refresh, so the save button comes back and objects read the
            // completed state.
            curPuzzleID = PuzzleID.PNULL;
            RefreshPuzzleObjects();

            // Play movie!
            foreach(PuzzleMoviePair pair in puzzleMoviePairs)
            {
                // Only the first pair with this ID plays; any later pairs for the same puzzle are
                // ignored.
                if (pair.puzzleID == pid)
                {
                    MovieManager.PlayMovie(pair.movieName);
                    break;
                }
            }
        }
    }

    public PuzzleID GetCurrentPuzzleID()
    {
        return curPuzzleID;
    }

    [System.Serializable]
    private struct PuzzleMoviePair
    {
        public PuzzleID puzzleID;
        public string movieName;
    }
}
