using UnityEngine;

/// <summary>
/// Plays the movie data file of this name from the MovieData folder.
/// </summary>
public class MovieEvent : LevelEvent
{
    public string movieDataName;
}
