/// <summary>
/// What a gadget effect changes; only SPEED is handled.
/// </summary>
public enum GadgetEffectType
{
    SPEED
}
