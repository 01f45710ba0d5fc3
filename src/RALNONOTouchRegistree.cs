using UnityEngine;

/// <summary>
/// Base for everything that takes touches through RALNONOTouchProxy. Once registered, the proxy
/// hands it the touches that begin on its collider (or, without one, its rect) and keeps
/// beingTouched and myTouchInput up to date while one is held.
/// </summary>
public abstract class RALNONOTouchRegistree : MonoBehaviour
{
    /// <summary>
    /// True from the touch's begin until its tap or end.
    /// </summary>
    public bool beingTouched;

    /// <summary>
    /// The touch being handled, refreshed by the proxy every frame while beingTouched is set.
    /// </summary>
    public Touch myTouchInput;

    /// <summary>
    /// A touch began on this object.
    /// </summary>
    public abstract void OnTouchBegin();

    /// <summary>
    /// The touch ended quickly and close to where it began; OnTouchEnd is not called for it.
    /// </summary>
    public abstract void OnTap();

    /// <summary>
    /// Called every frame once the touch has moved or been held too long to be a tap.
    /// </summary>
    public abstract void OnTouchContinue();

    /// <summary>
    /// A touch that was not a tap was lifted (or touch controls were turned off during it).
    /// </summary>
    public abstract void OnTouchEnd();

    /// <summary>
    /// Registering twice has no further effect.
    /// </summary>
    public void RegisterForTouchNotifs()
    {
        RALNONOTouchProxy.Register(this);
    }

    /// <summary>
    /// A touch already being handled still runs to its end.
    /// </summary>
    public void DeregisterFromTouchNotifs()
    {
        RALNONOTouchProxy.Deregister(this);
    }
}
