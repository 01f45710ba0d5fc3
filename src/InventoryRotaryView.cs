using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The quick select dial. Its slots are the RALNONOSlots below it; they are hidden while the dial
/// is closed and shown while it is open. onOpen and onClose fire as it opens and closes.
/// </summary>
public class InventoryRotaryView : RALNONOMenu
{
    public UnityEvent onOpen = new UnityEvent();
    public UnityEvent onClose = new UnityEvent();

    private RALNONOSlot[] slots;

    void Awake()
    {
        // Gathered with inactive ones included, since closed slots are inactive.
        slots = GetComponentsInChildren<RALNONOSlot>(true);
        SetSlotsActive(isOpen);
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

    protected override IEnumerator OnOpen_Coroutine()
    {
        SetSlotsActive(true);
        onOpen.Invoke();
        yield return null;
    }

    protected override IEnumerator OnClose_Coroutine()
    {
        SetSlotsActive(false);
        onClose.Invoke();
        yield return null;
    }

    private void SetSlotsActive(bool b)
    {
        foreach (RALNONOSlot slot in slots)
        {
            slot.gameObject.SetActive(b);
        }
    }
}
