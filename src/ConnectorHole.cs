using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A socket on the board that holds at most one wire end. The object carries the tag
/// "Connector_Hole" and a trigger collider, which is how wire ends find it. A hole under a
/// SwitchboardCircuit is one of that circuit's two holes; any other hole belongs to a character
/// slot.
/// </summary>
public class ConnectorHole : MonoBehaviour
{
    public WireEnd connectedWireEnd;

    public void SetConnectedWireEnd(WireEnd end)
    {
        connectedWireEnd = end;
    }

    /// <summary>
    /// The circuit this hole belongs to, or null for a character's hole.
    /// </summary>
    public SwitchboardCircuit GetCircuit()
    {
        return GetComponentInParent<SwitchboardCircuit>();
    }

    /// <summary>
    /// The other hole of this hole's circuit; null for a character's hole.
    /// </summary>
    public ConnectorHole GetOtherCircuitHole()
    {
        SwitchboardCircuit circuit = GetCircuit();
        if (circuit == null) return null;

        ConnectorHole[] holes = circuit.GetConnectorHoles();
        return holes[0] == this ? holes[1] : holes[0];
    }

    /// <summary>
    /// The hole at the far end of the wire plugged in here, or null when no wire is plugged in or
    /// its far end is not plugged into a hole.
    /// </summary>
    public ConnectorHole GetWiredHole()
    {
        if (connectedWireEnd == null) return null;

        WireEnd otherEnd = connectedWireEnd.GetOtherEnd();
        if (otherEnd == null) return null;

        return otherEnd.curConnectedHole;
    }

    /// <summary>
    /// True when plugged wires lead from this hole to the target. The route follows the wire
    /// plugged in here; a circuit's hole leads on through the circuit to its other hole and that
    /// hole's wire, while a character's hole ends the route. maxDepth caps the number of wires
    /// followed. With requirements, the route up to the target must pass at least the named number
    /// of gadgets of each type.
    /// </summary>
    public bool IsConnectedTo(ConnectorHole target, ConnectionRequirements requirements = null, int maxDepth = int.MaxValue)
    {
        List<SwitchboardGadget> gadgetsPassed = new List<SwitchboardGadget>();
        List<SwitchboardCircuit> circuitsPassed = new List<SwitchboardCircuit>();

        ConnectorHole curHole = this;
        int depth = 0;
        while (depth < maxDepth)
        {
            ConnectorHole nextHole = curHole.GetWiredHole();
            if (nextHole == null) return false;
            depth++;

            if (nextHole == target) return MeetsRequirements(gadgetsPassed, requirements);

            // a character's hole ends the route
            SwitchboardCircuit circuit = nextHole.GetCircuit();
            if (circuit == null) return false;

            // the route has come round to a circuit it already crossed
            if (circuitsPassed.Contains(circuit)) return false;
            circuitsPassed.Add(circuit);

            if (circuit.GetCurrentGadget() != null)
            {
                gadgetsPassed.Add(circuit.GetCurrentGadget());
            }

            curHole = nextHole.GetOtherCircuitHole();
            if (curHole == target) return MeetsRequirements(gadgetsPassed, requirements);
        }

        return false;
    }

    private bool MeetsRequirements(List<SwitchboardGadget> gadgetsPassed, ConnectionRequirements requirements)
    {
        if (requirements == null) return true;

        foreach (var requirement in requirements.requiredGadgets)
        {
            int count = 0;
            foreach (SwitchboardGadget gadget in gadgetsPassed)
            {
                if (requirement.Key.IsInstanceOfType(gadget)) count++;
            }
            if (count < requirement.Value) return false;
        }

        return true;
    }
}
