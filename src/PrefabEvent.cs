using UnityEngine;

/// <summary>
/// Spawns the level event prefab of this name; dialogueEvents are the dialogues that prefab plays.
/// </summary>
public class PrefabEvent : LevelEvent
{
    public string prefabName;
    /// <summary>
    /// Holds further level events back while the prefab runs.
    /// </summary>
    public bool blockLevelManager;
    /// <summary>
    /// Runs the prefab again when the level restarts from a later checkpoint.
    /// </summary>
    public bool shouldRestore;
    public DialogueEvent[] dialogueEvents;
}
