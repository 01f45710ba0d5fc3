using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state a level starts from, either the level file's initial data or a checkpoint's snapshot.
/// Every collection starts non-null so it can be added to and read directly.
/// </summary>
public class LevelRestoreData
{
    public LevelResultsData levelResults = new LevelResultsData();
    public CircuitSlotData[] switchboardCircuitData = new CircuitSlotData[0];
    /// <summary>
    /// Quick select slot ID to the item data path placed in it.
    /// </summary>
    public Dictionary<string, string> quickSelectItems = new Dictionary<string, string>();
    public List<PrefabEvent> prefabEvents = new List<PrefabEvent>();
}
