using System.Collections.Generic;

/// <summary>
/// An instance detailing a single level's progress.
/// </summary>
[System.Serializable]
public class LevelProgressData
{
    public bool isUnlocked;
    public bool isBeaten;
    public List<string> objectivesProgress = new List<string>();

    /// <summary>
    /// Both flags default to false, so new LevelProgressData() is a locked, unbeaten level.
    /// </summary>
    public LevelProgressData(bool inIsUnlocked = false, bool inIsBeaten = false)
    {
        this.isBeaten = inIsBeaten;
        this.isUnlocked = inIsUnlocked;
    }
}
