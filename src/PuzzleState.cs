/*
 * Puzzle progress states, serialized by name; NOT_YET is the default 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[JsonConverter(typeof(StringEnumConverter))]
public enum PuzzleState
{
    NOT_YET,
    ACTIVE,
    SOLVED
}
