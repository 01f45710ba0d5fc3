using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sent with the item and whether it was set up from a file load.
/// </summary>
[System.Serializable]
public class RALNONOItemInitializedEvent : UnityEvent<RALNONOItem, bool>
{
}
