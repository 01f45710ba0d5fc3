using UnityEngine;

/// <summary>
/// Starts the named track, looping, after preDelay; the cutscene goes on after postDelay.
/// </summary>
public class SetMusicEvent : CutsceneSubEvent
{
    public string musicName;
    public float volume;
    public float preDelay;
    public float postDelay;
}
