/*
 * Marks this objective done exactly when the level was completed.
 */
using UnityEngine;


public class LevelObjective_CompleteLevel : LevelObjective
{
    public override bool WasObjectiveCompleted(LevelResultsData results)
    {
        return results.levelCompleted;
    }
}
