/*
 * Reports not completed for any results; timeInSeconds goes unread.
 */
using UnityEngine;


public class LevelObjective_TimeLimit : LevelObjective
{
    public float timeInSeconds = 60;

    public override bool WasObjectiveCompleted(LevelResultsData results)
    {
        return false;
    }
}
