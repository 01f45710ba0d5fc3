using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// A text box over the scene at (xPos, yPos); a negative waitAfterTextTime keeps it until it is
/// sent away.
/// </summary>
public class OverlayTextEvent : CutsceneSubEvent
{
    public string dLine;
    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum speakerChar;
    [JsonConverter(typeof(StringEnumConverter))]
    public OverlayTextBoxSize size;
    public float waitAfterTextTime;
    public float xPos;
    public float yPos;
}
