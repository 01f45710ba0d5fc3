/*
 * Level editor for a board of circuit slots. Start caches the child slots that accept the
 * "Circuit" tag, and the spawn, save and clear methods all work on that list. Saving walks the
 * cached slots, builds one CircuitSlotData per filled circuit slot and hands the list to
 * FileManager under the fixed name "LevelEditorLayout". Gadget spawning queries the "Gadget" slots
 * again on each call instead of caching them.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelEditor : MonoBehaviour
{
    private List<RALNONOSlot> circuitSlots = new List<RALNONOSlot>();

    void Start()
    {
        circuitSlots = GetAllSlotsWithTag("Circuit");
    }

    private List<RALNONOSlot> GetAllSlotsWithTag(string tag)
    {
        List<RALNONOSlot> slotlist = new List<RALNONOSlot>();
        // Looks through the whole child hierarchy, so nested slots, such as a gadget slot inside a
        // circuit, are checked too and kept if they accept the tag.
        RALNONOSlot[] childSlots = GetComponentsInChildren<RALNONOSlot>();
        foreach (RALNONOSlot slot in childSlots)
        {
            if (slot.AcceptsTag(tag))
            {
                slotlist.Add(slot);
            }
        }
        return slotlist;
    }

    // Takes all circuits (and their gadgets) on level board and saves them as a level
    // layout.
    private List<CircuitSlotData> GenerateCircuitSlotData()
    {
        List<CircuitSlotData> csdList = new List<CircuitSlotData>();

        foreach (RALNONOSlot circuitSlot in circuitSlots)
        {
            RALNONOItem item = circuitSlot.GetItem();
            // Empty slots are skipped, and so is any item that lacks a SwitchboardCircuit or item
            // data. For example, 3 slots with the middle one empty produce 2 records.
            if (item)
            {
                SwitchboardCircuit sc = item.GetComponentInChildren<SwitchboardCircuit>();
                RALNONOItemData itemData = item.GetItemData();
                if (sc && itemData)
                {
                    CircuitSlotData csd = new CircuitSlotData();
                    csd.slotName = circuitSlot.GetSlotID();
                    csd.circuitItemName = itemData.name;

                    // Only the first slot found under the circuit is read as its gadget slot.
                    RALNONOSlot potentialGadgetSlot = sc.GetComponentInChildren<RALNONOSlot>();
                    if (potentialGadgetSlot)
                    {
                        RALNONOItem potentialGadgetItem = potentialGadgetSlot.GetItem();
                        if (potentialGadgetItem)
                        {
                            RALNONOItemData potentialGadgetItemData = potentialGadgetItem.GetItemData();
                            if (potentialGadgetItemData)
                            {
                                csd.gadgetItemName = potentialGadgetItemData.name;
                            }
                        }
                    }
                    csdList.Add(csd);
                }
            }
        }
        return csdList;
    }

    public void SpawnCircuit(RALNONOItemData itemData)
    {
        RALNONOSlot freeSlot = null;
        // The loop does not break, so the last empty slot in list order receives the item. If no
        // slot is empty, nothing is spawned.
        foreach (RALNONOSlot cs in circuitSlots)
        {
            if (cs.IsEmpty())
            {
                freeSlot = cs;
            }
        }

        if (freeSlot)
        {
            freeSlot.SetItemFromItemData(itemData);
        }
    }

    // Gets the "Backpack" slot objects and spawns the Gadget in a free one
    public void SpawnGadget(RALNONOItemData itemData)
    {
        List<RALNONOSlot> backpackSlots = GetAllSlotsWithTag("Gadget");
        RALNONOSlot freeSlot = null;
        foreach (RALNONOSlot cs in backpackSlots)
        {
            if (cs.IsEmpty())
            {
                freeSlot = cs;
            }
        }
        if (freeSlot)
        {
            freeSlot.SetItemFromItemData(itemData);
        }
    }

    // Calls FileManager function to save the Level layout
    public void SaveLevelLayoutToFile()
    {
        FileManager.SaveLevelLayout(GenerateCircuitSlotData(), "LevelEditorLayout");
    }

    // Clear the level board for a fresh start
    public void ClearLayout()
    {
        // Clears only the cached circuit slots. Gadget slots in the backpack are not touched here.
        for (int i = 0; i < circuitSlots.Count; i++)
        {
            circuitSlots[i].DestroyItem();
        }
    }
}
