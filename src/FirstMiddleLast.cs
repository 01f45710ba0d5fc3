/// <summary>
/// A dialogue line's place in its event; not saved as JSON.
/// </summary>
public enum FirstMiddleLast
{
    FIRST,
    MIDDLE,
    LAST
}
