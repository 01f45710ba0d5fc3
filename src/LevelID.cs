/*
 * Level and layout identifiers that Json.NET reads and writes by member name, not number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[JsonConverter(typeof(StringEnumConverter))]
public enum LevelID
{
    NONE = 0,
    W1_1 = 11,

    /// <summary>
    /// Tens digit is the world number; ones run 1–4 for numbered members, then B1 5, B2 6, S 7, E
    /// 8.
    /// </summary>
    W2_1 = 21,
    W2_2 = 22,
    W2_3 = 23,
    W2_4 = 24,
    W2_B1 = 25,
    W2_B2 = 26,
    W2_S = 27,
    W2_E = 28,

    W3_1 = 31,
    W3_2 = 32,
    W3_3 = 33,
    W3_4 = 34,
    W3_B1 = 35,
    W3_B2 = 36,
    W3_S = 37,
    W3_E = 38,

    W4_1 = 41,
    W4_2 = 42,
    W4_3 = 43,
    W4_4 = 44,
    W4_B1 = 45,
    W4_B2 = 46,
    W4_S = 47,
    W4_E = 48,

    W5_1 = 51,
    W5_2 = 52,
}

[JsonConverter(typeof(StringEnumConverter))]
public enum LevelLayout
{
    LAYOUT_1,
    LAYOUT_2,
    LAYOUT_3,
    LAYOUT_4,
    LAYOUT_B1,
    LAYOUT_B2,
    LAYOUT_S,

}
