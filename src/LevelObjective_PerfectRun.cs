/*
 * Reports this objective as not completed for any given results.
 */
using UnityEngine;


public class LevelObjective_PerfectRun : LevelObjective
{
    public override bool WasObjectiveCompleted(LevelResultsData results)
    {
        return false;
    }

}
