using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// What happens when one item is placed on another, in either order: the actions run, and with a
/// combine result the placed item becomes it.
/// </summary>
[System.Serializable]
public class RALNONOItemInteractData
{
    public RALNONOItemData firstItem;
    public RALNONOItemData secondItem;
    public RALNONOItemData combineResultItem;
    public List<UnityEvent> customActions;
}
