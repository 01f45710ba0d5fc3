/*
 * Enum for whether a pooled movie element is free or in use.
 */
using UnityEngine;

[System.Serializable]
public enum AvailabilityState
{
    FREE,
    OCCUPIED,
    RESERVED
}
