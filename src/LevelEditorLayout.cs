/*
 * Serializable level layout: a name plus its saved slot records.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelEditorLayout 
{
    public string levelName;
    public List<CircuitSlotData> slotDataList;

}
