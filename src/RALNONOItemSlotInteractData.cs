using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// What a slot does with an item placed in it, matched by item data or tag.
/// </summary>
[System.Serializable]
public class RALNONOItemSlotInteractData
{
    public RALNONOItemData itemData;
    public string itemTag;
    public bool lockItem;
    public bool destroyItem;
    public bool destroySlot;
    public UnityEvent customActions;
}
