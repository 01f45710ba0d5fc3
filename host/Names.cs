using System;
using System.Linq;

/// <summary>
/// Every character, music track, sound clip, photograph and movie sprite name that the code and the data
/// files ask for; the first scene gives each a placeholder.
/// </summary>
public static class Names
{
    public static readonly string[] MusicTracks =
    {
        "TitleScreen", "SolvingAMystery", "WhiteHouseTheme", "NewsTheme", "OperationComplete", "BTheme",
        "TenseTheme",
    };

    public static readonly string[] SoundClips =
    {
        "AirRaidSiren", "ArenaLights", "ButtonPress", "CallCure", "CallFail", "CallSuccess", "ClockTickEcho",
        "DramaticBoom", "PhonePickUp", "PhoneRing", "TVStatic", "WirePop", "WireSnap",
        "Typewriter", "DoorSlam",
    };

    public static readonly string[] Photographs =
    {
        "OvalOfficePhoto",
    };

    public static readonly string[] MovieSprites =
    {
        "TitleCard", "CityNight",
    };

    /// <summary>Every character, NULL/NONE once.</summary>
    public static CharacterEnum[] Characters
    {
        get { return ((CharacterEnum[])Enum.GetValues(typeof(CharacterEnum))).Distinct().ToArray(); }
    }
}
