using UnityEngine;

/// <summary>
/// Stores restore data so a restart resumes just after this event.
/// </summary>
public class CheckpointEvent : LevelEvent
{
}
