/// <summary>
/// Two-way screen state; ONSCREEN, being 0, is the default value.
/// </summary>
public enum OnscreenOffscreenState {
    ONSCREEN,
    OFFSCREEN
}
