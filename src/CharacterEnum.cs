using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// NULL and NONE both stand for no character and share the default value 0; saved and read by
/// name, so renaming a member breaks data files.
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum CharacterEnum
{
    NULL = 0,
    NONE = 0,
    JFK,
    LBJ,
    BOBBY,
    NIXON,
    LINCOLN,
    REAGAN,
    NEWSCASTER,
    KHRUSHCHEV
}
