using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// One arcade wave; it ends once numCallsRequired calls are routed.
/// </summary>
[System.Serializable]
public class ArcadeModeWave
{
    public int numCallsRequired;
    public int minDistortions;
    public int maxDistortions;
    public int maxConcurrentCalls;
    public bool canGadgetsBreak;
    /// <summary>
    /// Item data paths that empty quick select slots are refilled from.
    /// </summary>
    public List<string> gadgetPool = new List<string>();
    /// <summary>
    /// Tutorial run at the start of the wave; NONE runs none.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public TutorialID tutorial = TutorialID.NONE;
}
