using UnityEngine;

/// <summary>
/// Every quantum call's data, read from QuantumCallData/QuantumCallData.json.
/// </summary>
public class QuantumCallCollection
{
    public QuantumCallData[] quantumCallData;
}
