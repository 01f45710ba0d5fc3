using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// One portrait moved by a PortraitEvent.
/// </summary>
public class EnterExitData
{
    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum character;
    [JsonConverter(typeof(StringEnumConverter))]
    public LeftRight side;
    [JsonConverter(typeof(StringEnumConverter))]
    public Emotion emo;
    public float outfit;
    /// <summary>
    /// Rebuilds the portrait even when the same character and outfit are already shown.
    /// </summary>
    public bool forceOutfitRefresh;
}
