/*
 * Cutscene step naming a photograph; enterOrExit is read from JSON by name.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class PhotographEvent : CutsceneSubEvent
{
    [JsonConverter(typeof(StringEnumConverter))]
    public EnterExit enterOrExit;
    public string photographName;
    public bool requireClickToContinue;
}
