using UnityEngine;

/// <summary>
/// Runs its sub-events in order. Portraits are cleared and the level unpaused afterward unless
/// the JSON sets those flags to false.
/// </summary>
public class CutsceneEvent : LevelEvent
{
    public CutsceneSubEvent[] cutsceneSubEvents;
    public bool clearPortraitsAfterward = true;
    public bool unpauseAfterward = true;
    public bool keepScreenDarkened;
}
