using UnityEngine;

/// <summary>
/// Waits for the active calls to end, then holds the following events back by timeToNextWave
/// seconds.
/// </summary>
public class WaveSeparatorEvent : LevelEvent
{
    public float timeToNextWave;
}
