/*
 * Holds one level's outcome: completed objectives, completion, wiretap and arcade flags, a
 * character choice, and call, death and streak counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelResultsData
{
    public List<LevelObjective> completedObjectives = new List<LevelObjective>();

    public bool levelCompleted;
    public bool completedWiretap;
    public bool isArcadeLevel;
    public CharacterEnum quantumCallChoice;
    public int numCallsCompleted;
    public int numCallsFailed;
    public int numDeaths;
    public int bestStreak;
}
