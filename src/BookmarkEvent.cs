using UnityEngine;

/// <summary>
/// A named place in the event list that a GoToBookmarkEvent jumps to.
/// </summary>
public class BookmarkEvent : LevelEvent
{
    public string name;
}
