using UnityEngine;

/// <summary>
/// Plays the named clip after preDelay; the cutscene goes on after postDelay.
/// </summary>
public class SoundClipEvent : CutsceneSubEvent
{
    public string clipName;
    public float preDelay;
    public float postDelay;
}
