/*
 * Keeps the first MainCameraSingleton alive across scenes and lets canvases use its Camera
 * component as their worldCamera through RegisterAsEventCamera.
 */
using UnityEngine;

#pragma warning disable 0108
public class MainCameraSingleton : MonoBehaviour
{
    public static MainCameraSingleton instance;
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

    public static void RegisterAsEventCamera(Canvas canvas)
    {
        canvas.worldCamera = instance.GetComponent<Camera>();
    }
}
