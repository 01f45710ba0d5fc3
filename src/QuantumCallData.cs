using UnityEngine;

/// <summary>
/// One quantum call, found by the characters of its two choices.
/// </summary>
public class QuantumCallData
{
    public QuantumCallChoice choiceOne;
    public QuantumCallChoice choiceTwo;
}
