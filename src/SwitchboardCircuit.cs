using UnityEngine;


// an adapter with two holes that can either pass calldots through or facilitate transforming callDots through gadgets
public class SwitchboardCircuit : MonoBehaviour
{
    [SerializeField]
    private RALNONOSlot gadgetSlot;

    [SerializeField]
    private ConnectorHole firstHole;

    [SerializeField]
    private ConnectorHole secondHole;


    Switchboard switchboard;
    SwitchboardGadget currentGadget;
    string circuitItemName;

    public RALNONOSlot GetGadgetSlot()
    {
        return gadgetSlot;
    }

    public SwitchboardGadget GetCurrentGadget()
    {
        return currentGadget;
    }

    public void SetupCircuit(Switchboard sw, string itemName)
    {
        switchboard = sw;
        circuitItemName = itemName;

        // wait for an item to be placed in the gadget slot
        if (gadgetSlot)
        {
            // Gadgets are registered only when the slot reports an item placed; a circuit without
            // a slot never holds one.
            gadgetSlot.onItemPlaced.AddListener(RegisterCurrentGadget);
        }
    }

    // Note, requires that gadget Item is forever a child of this hierarchy to function properly
    void RegisterCurrentGadget()
    {
        RegisterGadget(gadgetSlot.GetItem());
    }

    public void RegisterGadget(RALNONOItem gadgetItem)
    {
        SwitchboardGadget gadget = gadgetItem.GetComponentInChildren<SwitchboardGadget>();
        // An item with no gadget component is left as it is and not registered.
        if (gadget)
        {
            gadgetItem.SetInteractable(false);
            gadget.SetupGadget(gadgetItem, switchboard, this);
            currentGadget = gadget;
            switchboard.RegisterGadget(gadget);
        }
    }

    public void DeregisterGadget(SwitchboardGadget gadget)
    {
        // Ignores a gadget that is no longer this circuit's current one, so deregistering twice
        // does nothing.
        if (currentGadget == gadget)
        {
            currentGadget = null;
            switchboard.DeregisterGadget(gadget);
        }
    }

    /// <summary>
    /// Always two entries: index 0 is firstHole and index 1 is secondHole; callers rely on this
    /// order.
    /// </summary>
    public ConnectorHole[] GetConnectorHoles()
    {
        return new ConnectorHole[] { firstHole, secondHole };
    }

    public string GetCircuitItemName()
    {
        return circuitItemName;
    }
}
