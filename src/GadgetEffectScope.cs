/// <summary>
/// When a gadget effect applies; ON_INTERACT is when a call dot passes through the gadget.
/// </summary>
public enum GadgetEffectScope
{
    ON_INTERACT
}
