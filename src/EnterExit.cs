using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// Whether a portrait or photograph event brings its subject on screen or takes it off.
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum EnterExit
{
    ENTER,
    EXIT
}
