/*
 * Level event carrying one string, bookmarkName, and no behaviour of its own.
 */
using UnityEngine;

public class GoToBookmarkEvent : LevelEvent
{
    public string bookmarkName;
}
