using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// Moves the listed portraits on or off screen.
/// </summary>
public class PortraitEvent : CutsceneSubEvent
{
    [JsonConverter(typeof(StringEnumConverter))]
    public EnterExit enterOrExit;
    public EnterExitData[] eeData;
}
