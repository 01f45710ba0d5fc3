/*
 * Level event holding a TutorialID, which JSON stores by its enum name rather than its number.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class TutorialEvent : LevelEvent
{
    [JsonConverter(typeof(StringEnumConverter))]
    public TutorialID tutorialID;
}
