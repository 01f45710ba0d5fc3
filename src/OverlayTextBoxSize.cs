/*
 * Three overlay text box sizes, written to JSON by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[JsonConverter(typeof(StringEnumConverter))]
public enum OverlayTextBoxSize
{
    SMALL,
    MEDIUM,
    LARGE
}
