using UnityEngine;

/// <summary>
/// The power outage's hand generator. Dragging a finger around the crank turns its handle with
/// the finger, and every degree turned, either way, adds power back to the registered switchboard.
/// Taps do nothing.
/// </summary>
public class GeneratorCrank : RALNONOTouchRegistree
{
    /// <summary>
    /// Turns with the finger; the finger's angle is measured around its position.
    /// </summary>
    public Transform crankHandle;

    /// <summary>
    /// Power percentage added for one full turn.
    /// </summary>
    [SerializeField]
    private float powerPerTurn = 10f;

    private Switchboard switchboard;
    private float lastTouchAngleDeg;

    void Start()
    {
        RegisterForTouchNotifs();
    }

    public void RegisterSwitchboard(Switchboard sb)
    {
        switchboard = sb;
    }

    public override void OnTouchBegin()
    {
        lastTouchAngleDeg = GetTouchAngleDeg();
    }

    public override void OnTap()
    {
    }

    /// <summary>
    /// The angle is followed while the level is paused too, so the turn made during a pause is
    /// neither shown nor counted afterwards.
    /// </summary>
    public override void OnTouchContinue()
    {
        float touchAngleDeg = GetTouchAngleDeg();

        // Wrapped into -180..180, so crossing the 0/360 seam is a small turn, e.g. 350 to 10 is +20.
        float deltaDeg = touchAngleDeg - lastTouchAngleDeg;
        if (deltaDeg > 180f) deltaDeg -= 360f;
        else if (deltaDeg < -180f) deltaDeg += 360f;
        lastTouchAngleDeg = touchAngleDeg;

        if (deltaDeg == 0f || GameManager.IsLevelPaused()) return;

        crankHandle.Rotate(0, 0, deltaDeg, Space.Self);
        switchboard.AddPower(Mathf.Abs(deltaDeg) / 360f * powerPerTurn);
    }

    public override void OnTouchEnd()
    {
    }

    /// <summary>
    /// Angle in degrees of the touch around the crank handle, counterclockwise from +x.
    /// </summary>
    private float GetTouchAngleDeg()
    {
        Vector2 diff = (Vector2)(Camera.main.ScreenToWorldPoint(myTouchInput.position) - crankHandle.position);
        return Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
    }
}
