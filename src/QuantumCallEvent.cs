using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// A call from either of two callers to one recipient; the two callers pick the matching entry in
/// the quantum call data.
/// </summary>
public class QuantumCallEvent : LevelEvent
{
    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum choiceOne;
    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum choiceTwo;
    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum recipient;
    public CutsceneEvent preChoiceCutscene;
}
