using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[System.Serializable]
public class Order
{
    /// <summary>
    /// Stores the enum as its name in JSON, so renaming enum members breaks saved or scripted
    /// orders.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum caller;
    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum recipient;

    /// <summary>
    /// In arcade mode drawn between the wave's min and max distortions inclusive.
    /// </summary>
    public int distortionLevel;

    // If anything else needs to be put in this, make sure it doesn't break

    // Current state, may not be usable
    public OrderState curState;
    public OrderPanel myPanel;

    // Constructors
    public Order(CharacterEnum c, CharacterEnum r, int distLevel)
    {
        curState = OrderState.UNPLACED;
        recipient = r;
        caller = c;
        distortionLevel = distLevel;
        myPanel = null;
    }
}
