using UnityEngine;

/// <summary>The movie prefabs MovieManager's list holds (news, teaser, puzzle scene).</summary>
public static class MoviePrefabs
{
    public static MovieManager.PrefabStringPair[] All()
    {
        return new MovieManager.PrefabStringPair[0];
    }
}
