/*
 * Keeps a single ProgressManager across scene loads: the first Awake claims the static instance
 * and runs OnStartup, and later copies destroy their whole GameObject.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <remarks>
/// The ProgressManager persists between all scenes.
/// </remarks>
public class ProgressManager : MonoBehaviour
{
    private static ProgressManager instance;

    private void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            instance.OnStartup();
        }
    }

    private void OnStartup()
    {
    }
}
