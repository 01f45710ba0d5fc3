/*
 * Tutorial identifiers serialized by name; NONE, value 0, is the default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[JsonConverter(typeof(StringEnumConverter))]
public enum TutorialID
{
    NONE,
    FIRST_CALL,
    DISTORTION,
    DOUBLE_DISTORTION,
    QUANTUM_CALL,
    GADGET_PLACEMENT
}
