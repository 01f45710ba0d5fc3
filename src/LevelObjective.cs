using System.Collections.Generic;
using UnityEngine;


public class ItemRewardData
{ 
    public string itemDataPath;
    public string slotName;
}

/// <summary>
/// Goal checked against a level's final results when the level ends; rewards are listed per
/// objective.
/// </summary>
public abstract class LevelObjective
{
    public string objectiveName;
    public string objectiveDescription;
    public abstract bool WasObjectiveCompleted(LevelResultsData results);
    /// <summary>
    /// This flag is not read by the objective checks shown here.
    /// </summary>
    public bool requiresBeatingLevel = true;   // If true, player must beat level to count for objective

    public List<ItemRewardData> itemRewards = new List<ItemRewardData>();
}
