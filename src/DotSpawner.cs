using UnityEngine;

/// <summary>
/// Makes the Call Dot for a call from its prefab and sets it going from the right hole.
/// </summary>
public class DotSpawner : MonoBehaviour
{
    public GameObject callDotPrefab;

    /// <summary>
    /// A normal dot starts at the pair's caller hole and carries the pair's current order unless an
    /// order is given. A quantum dot starts at the pair's recipient hole, which the second caller's
    /// pair (secondPair) shares, and waits there until it is released. The dot keeps the prefab's
    /// depth and rotation.
    /// </summary>
    public GameObject SpawnDot(CharacterSlotPair pair, bool isQuantumCall = false, CharacterSlotPair secondPair = null, Order order = null)
    {
        if (order == null) order = pair.GetCurrentOrder();

        ConnectorHole startHole = isQuantumCall ? pair.endHole : pair.initialHole;
        Vector3 startPos = new Vector3(startHole.transform.position.x, startHole.transform.position.y,
                                       callDotPrefab.transform.position.z);

        GameObject dot = Instantiate(callDotPrefab, startPos, callDotPrefab.transform.rotation);
        dot.GetComponent<CallDot>().Setup(order, startHole, pair.endHole, isQuantumCall);
        return dot;
    }
}
