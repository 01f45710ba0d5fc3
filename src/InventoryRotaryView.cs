using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The quick select dial. Its slots are the RALNONOSlots below it; they are moved out of sight while
/// the dial is closed and back while it is open. onOpen and onClose fire as it opens and closes.
/// </summary>
public class InventoryRotaryView : RALNONOMenu
{
    public UnityEvent onOpen = new UnityEvent();
    public UnityEvent onClose = new UnityEvent();

    private RALNONOSlot[] slots;
    private Vector3[] openPositions;

    /// <summary>
    /// Closed slots stay active, off the screen by this much: the level fills them while the dial is
    /// closed, and an item set up under an inactive slot finds no sprite.
    /// </summary>
    private static readonly Vector3 closedOffset = new Vector3(0f, 20f, 0f);

    void Awake()
    {
        slots = GetComponentsInChildren<RALNONOSlot>(true);
        openPositions = new Vector3[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            openPositions[i] = slots[i].transform.localPosition;
        }
        SetSlotsShown(isOpen);
    }

    public RALNONOSlot[] GetSlots()
    {
        return slots;
    }

    /// <summary>
    /// Returns null if no slot has the id.
    /// </summary>
    public RALNONOSlot FindSlotByID(string id)
    {
        foreach (RALNONOSlot slot in slots)
        {
            if (slot.GetSlotID() == id)
                return slot;
        }
        return null;
    }

    public bool IsOpen()
    {
        return isOpen;
    }

    /// <summary>
    /// The button at the dial's centre: opens the dial when it is closed, closes it when it is open.
    /// </summary>
    public void ToggleOpen()
    {
        if (isOpen) Close();
        else Open();
    }

    protected override IEnumerator OnOpen_Coroutine()
    {
        SetSlotsShown(true);
        onOpen.Invoke();
        yield return null;
    }

    protected override IEnumerator OnClose_Coroutine()
    {
        SetSlotsShown(false);
        onClose.Invoke();
        yield return null;
    }

    private void SetSlotsShown(bool b)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].transform.localPosition = b ? openPositions[i] : openPositions[i] + closedOffset;
        }
    }
}
