/*
 * Builds and tracks the board's circuits and gadgets. Initialize reads saved circuit data, matches
 * each entry to a child slot by ID, spawns the circuit prefab, links it to this board and fills
 * its gadget slot, and the gadgets then register back through RegisterGadget. AddPower keeps a
 * power level between 0 and 100 and pushes an on or off state to every gadget found under the
 * slots. GetCircuitSlotData walks the same slots to produce data in the shape Initialize reads.
 * Initialize must run before the other methods, since it creates the lists they use.
 */
using System.Collections.Generic;
using UnityEngine;

// responsibility: knows who is slotted in it
public class Switchboard : MonoBehaviour
{
    [SerializeField]
    private RALNONOLightController boardLightController;
    /// <summary>
    /// Found once in Initialize from this object's children; AddPower, GetCircuitInSlot and
    /// GetCircuitSlotData all walk this list rather than the registered gadgets.
    /// </summary>
    List<RALNONOItemPrefabSlot> circuitSlots;
    List<SwitchboardCircuit> circuits;
    /// <summary>
    /// Filled through RegisterGadget as gadgets land in circuits, not by Initialize itself.
    /// </summary>
    List<SwitchboardGadget> registeredGadgets;

    /// <summary>
    /// Percentage, held between 0 and 100 by AddPower; starts full.
    /// </summary>
    float currentPower = 100f;

    public void Initialize(LevelRestoreData levelRestoreData)
    {
        circuitSlots = new List<RALNONOItemPrefabSlot>(GetComponentsInChildren<RALNONOItemPrefabSlot>());
        circuits = new List<SwitchboardCircuit>();

        registeredGadgets = new List<SwitchboardGadget>();

        // create and load circuits and gadgets
        foreach (var circuitData in levelRestoreData.switchboardCircuitData)
        {
            // Linear search by slot ID where the first match wins; saved entries whose slot name
            // matches no slot are skipped.
            RALNONOItemPrefabSlot slot = null;
            foreach (var circuitSlot in circuitSlots)
            {
                if (circuitSlot.GetSlotID() == circuitData.slotName)
                {
                    slot = circuitSlot;
                    break;
                }
            }
            if (slot)
            {
                // Spawn the prefab
                GameObject obj = slot.SpawnItemPrefab("Switchboard/Circuits/" + circuitData.circuitItemName);
                // The prefab path is the circuits folder plus the saved item name, so a saved name
                // X loads Switchboard/Circuits/X.
                if (obj)
                {
                    SwitchboardCircuit sbc = obj.GetComponent<SwitchboardCircuit>();
                    if (sbc)
                    {
                        circuits.Add(sbc);
                        // Set up before the gadget slot is filled, because SetupCircuit subscribes
                        // to the slot's placement event, and that event is what registers the
                        // gadget with this board.
                        sbc.SetupCircuit(this, circuitData.circuitItemName);
                        RALNONOSlot childSlot = sbc.GetGadgetSlot();
                        if (childSlot)
                        {
                            childSlot.Initialize();
                            // Spawn in gadget 
                            childSlot.SetItemFromItemData("Switchboard/Gadgets/" + circuitData.gadgetItemName);
                        }
                    }
                }
            }
        }
    }

    public void RegisterGadget(SwitchboardGadget gadget)
    {
        // Duplicates are not checked, so a gadget registered twice is listed twice.
        registeredGadgets.Add(gadget);
        GameManager.GetLevelManager().SubscribeToGadgetBreak(gadget);
    }


    public void DeregisterGadget(SwitchboardGadget gadget)
    {
        // Gadgets that were never registered are ignored.
        if (registeredGadgets.Contains(gadget))
        {
            registeredGadgets.Remove(gadget);
        }
    }

    public List<RALNONOItemPrefabSlot> GetSlots()
    {
        return circuitSlots;
    }

    public void AddPower(float pPercentage)
    {
        // The argument may be negative. For example, at 30, AddPower(-50) clamps to 0 and every
        // gadget loses power, while AddPower(10) from 0 gives 10 and powers them again.
        currentPower += pPercentage;
        currentPower = Mathf.Clamp(currentPower, 0f, 100f);
        Debug.Log("SwitchboardPower: " + currentPower);
        bool gadgetsShouldBePowered = true;
        // Only exactly zero turns gadgets off; any positive level, however small, keeps them on.
        if (currentPower == 0f)
        {
            gadgetsShouldBePowered = false;
        }

        foreach (var circuitSlot in circuitSlots)
        {
            // Gadgets are looked up under each slot rather than taken from registeredGadgets;
            // SetIsPowered only acts when the state actually changes.
            SwitchboardGadget gadget = circuitSlot.GetComponentInChildren<SwitchboardGadget>();
            if (gadget)
            {
                gadget.SetIsPowered(gadgetsShouldBePowered);
            }
        }
    }

    public RALNONOLightController GetLightController()
    {
        return boardLightController;
    }

    public SwitchboardCircuit GetCircuitInSlot(string slotID)
    {
        SwitchboardCircuit ret = null;
        foreach (var circuitSlot in circuitSlots)
        {
            // Returns null if no slot has this ID or if the matching slot holds no circuit.
            if (circuitSlot.GetSlotID() == slotID)
            {
                ret = circuitSlot.GetComponentInChildren<SwitchboardCircuit>();
                break;
            }
        }
        return ret;
    }

    public List<SwitchboardGadget> GetRegisteredGadgets()
    {
        return registeredGadgets;
    }

    public List<SwitchboardGadget> GetGadgetsByType(System.Type gadgetType)
    {
        List<SwitchboardGadget> ret = new List<SwitchboardGadget>();
        foreach (var g in registeredGadgets)
        {
            // Exact type match: subclasses of the requested type are not returned.
            if (g.GetType() == gadgetType)
            {
                ret.Add(g);
            }
        }
        return ret;
    }


    public List<CircuitSlotData> GetCircuitSlotData()
    {
        List<CircuitSlotData> ret = new List<CircuitSlotData>();
        foreach (var circuitSlot in circuitSlots)
        {
            SwitchboardCircuit sbc = circuitSlot.GetComponentInChildren<SwitchboardCircuit>();
            if (sbc)
            {
                CircuitSlotData circuitData = new CircuitSlotData();
                circuitData.slotName = circuitSlot.GetSlotID();
                circuitData.circuitItemName = sbc.GetCircuitItemName();
                // A circuit without a gadget still produces an entry, with gadgetItemName left
                // unset.
                if (sbc.GetCurrentGadget())
                {
                    // Stores the gadget's item data name, which Initialize appends to the gadgets
                    // folder path when restoring.
                    circuitData.gadgetItemName = sbc.GetCurrentGadget().GetParentItem().GetItemData().name;
                }
                ret.Add(circuitData);
            }
        }

        return ret;
    }

    public List<SwitchboardCircuit> GetCircuits()
    {
        return circuits;
    }

}
