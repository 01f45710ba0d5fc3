using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// One level's script as read from its JSON file with type names: the starting board, the events
/// in order, the objectives and what beating it unlocks.
/// </summary>
public class LevelData
{
    [JsonConverter(typeof(StringEnumConverter))]
    public LevelID levelID;

    /// <summary>
    /// Names the arcade data file for an endless level; empty for a scripted one.
    /// </summary>
    public string endlessModeName = string.Empty;

    public LevelRestoreData initialLevelData;
    public LevelEvent[] levelEvents;
    public LevelObjective[] levelObjectives;

    public LevelID[] levelsUnlocked_Normal;
    /// <summary>
    /// Unlocked only when the wiretap was completed.
    /// </summary>
    public LevelID[] levelsUnlocked_Special;

    [JsonConverter(typeof(StringEnumConverter))]
    public OfficeID officeUnlocked;
    [JsonConverter(typeof(StringEnumConverter))]
    public PuzzleID puzzleUnlocked;
}
