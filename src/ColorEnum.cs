/// <summary>
/// Resistor colours set in the Inspector; NULL is no colour.
/// </summary>
public enum ColorEnum
{
    NULL,
    RED,
    GREEN,
    BLUE,
    WHITE
}
