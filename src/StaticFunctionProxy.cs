/*
 * Instance wrapper that forwards a movie name to the static MovieManager.PlayMovie.
 */
using UnityEngine;

public class StaticFunctionProxy : MonoBehaviour
{
    public void MovieManager_PlayMovie(string movieName)
    {
        MovieManager.PlayMovie(movieName);
    }
}
