/*
 * Holds a movie's skip rule and sub-events; JSON stores the skip rule as its enum name.
 */
using UnityEngine;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class MovieData
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SkipType
    {
        SKIPPABLE,
        NOT_SKIPPABLE,
        SKIPPABLE_AFTER_FIRST_TIME
    }

    public SkipType skipType;
    public MovieSubEvent[] subEvents;
}
