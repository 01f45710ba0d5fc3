/// <summary>
/// Order states; UNPLACED is 0, so a fresh field starts unplaced.
/// </summary>
public enum OrderState
{
    UNPLACED,
    ACTIVE,
    COMPLETED,
    FAILED
}
