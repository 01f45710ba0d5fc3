using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class PuzzleStatePair
{
    public PuzzleID puzzleID;
    public PuzzleState puzzleState;
}

public class PuzzleSpecificObject : MonoBehaviour
{
    [SerializeField]
    private List<PuzzleStatePair> activeInStates = new List<PuzzleStatePair>();

    /// <summary>
    /// Shown if any pair matches the saved state of its puzzle; an empty list always hides the
    /// object.
    /// </summary>
    public void RefreshSetActive()
    {
        bool shouldBeActive = false;
        foreach(PuzzleStatePair pair in activeInStates)
        {
            if(SaveDataManager.GetPuzzleState(pair.puzzleID) == pair.puzzleState)
            {
                shouldBeActive = true; // if we're in a state that should be active, set it active
                break; // skip the rest and handle it immediately
            }
        }
        // set active or not based on the search
        gameObject.SetActive(shouldBeActive); 
    }
}
