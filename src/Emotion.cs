using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// Portrait moods, read by name from dialogue data; NEUTRAL is the default.
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum Emotion
{
    NEUTRAL,
    HAPPY,
    NERVOUS,
    ANNOYED,
    ANGRY,
    FURIOUS
}
