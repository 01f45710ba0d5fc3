/*
 * Keeps the first LetterboxCameraSingleton alive across scene loads; any later copy destroys its
 * own GameObject in Awake.
 */
using UnityEngine;

#pragma warning disable 0108
public class LetterboxCameraSingleton : MonoBehaviour
{
    public static LetterboxCameraSingleton instance;
    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
