/*
 * Serializable record of one saved board slot, its circuit and gadget.
 */
using UnityEngine;

[System.Serializable]
public class CircuitSlotData 
{
    public string slotName;
    public string circuitItemName;
    /// <summary>
    /// Stays null when the circuit holds no gadget.
    /// </summary>
    public string gadgetItemName;
}
