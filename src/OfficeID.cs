/*
 * Office identifiers stored in JSON by name; each tens digit matches its W number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[JsonConverter(typeof(StringEnumConverter))]
public enum OfficeID
{
    NONE = 0,
    W1 = 10,
    W2 = 20,
    W3 = 30,
    W4_1 = 41,
    W4_2 = 42,
    W5 = 50,
}
