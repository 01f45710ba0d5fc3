using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a route must pass through to count as connected: gadget type to the number of gadgets of
/// that type.
/// </summary>
public class ConnectionRequirements
{
    public Dictionary<Type, int> requiredGadgets = new Dictionary<Type, int>();
}
