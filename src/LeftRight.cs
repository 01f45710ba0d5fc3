using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// Which side's portrait slots a speaker uses.
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum LeftRight
{
    LEFT,
    RIGHT
}
