/*
 * Shows or hides its GameObject by matching saved level progress against a list of requirements,
 * either in Awake or once the save file loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class LevelProgressRequirementData
{
    public LevelID levelID;
    public LevelProgressData requiredProgress;
}

public class ProgressSpecificObject : MonoBehaviour
{
    [SerializeField]
    private List<LevelProgressRequirementData> requirements = new List<LevelProgressRequirementData>();

    private void Awake()
    {
        if(SaveDataManager.IsInitialized())
        {
            SetEnabled();
        }
        else
        {
            SaveDataManager.onSaveFileLoaded.AddListener(SetEnabled);
        }
    }

    private void SetEnabled()
    {
        foreach (LevelProgressRequirementData requirement in requirements)
        {
            // Every requirement must match both flags exactly, and an empty list leaves the object
            // active. For example, requiring unlocked and not beaten hides the object once that
            // level is beaten. A LevelID missing from the dictionary makes the indexer throw.
            LevelProgressData data = SaveDataManager.GetCurrentSaveData().levelProgress[requirement.levelID];
            if (data.isBeaten != requirement.requiredProgress.isBeaten ||
                data.isUnlocked != requirement.requiredProgress.isUnlocked)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        gameObject.SetActive(true);
    }
}
