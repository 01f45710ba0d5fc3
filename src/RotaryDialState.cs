/// <summary>
/// Dial interaction states; IDLE, being 0, is the default.
/// </summary>
public enum RotaryDialState {
    IDLE,
    BEING_DRAGGED,
    RETURNING
}
