/*
 * Hides its GameObject when Unity first awakens it, usually at scene load.
 */
using UnityEngine;

public class DisableOnLoad : MonoBehaviour
{
    void Awake(){
        // Deactivating the GameObject also stops all of its components updating.
        gameObject.SetActive(false);
    }
}
