/*
 * Puzzle identifiers serialized by name, numbered like the matching LevelID values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[JsonConverter(typeof(StringEnumConverter))]
public enum PuzzleID
{
    PNULL = 0,
    P2_1 = 21,
    P3_1 = 31,
    P4_1 = 41
}
