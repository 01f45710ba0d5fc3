using UnityEngine;

/// <summary>
/// A registree that follows the touch that drags it. OnTouchBegin grabs it, keeping the offset
/// between the object and the touch; while grabbed and draggable, each OnTouchContinue moves it
/// under the touch (x and y only, so a subclass may lift it in z); OnTouchEnd lets it go.
/// </summary>
public abstract class RALNONODraggable : RALNONOTouchRegistree
{
    public bool isDraggable = true;

    private bool isGrabbed = false;
    private Vector2 grabPointOffset;

    public override void OnTouchBegin()
    {
        Vector2 touchWorldPos = Camera.main.ScreenToWorldPoint(myTouchInput.position);
        grabPointOffset = (Vector2)transform.position - touchWorldPos;
        isGrabbed = true;
    }

    public override void OnTap()
    {
        isGrabbed = false;
    }

    public override void OnTouchContinue()
    {
        if (isGrabbed && isDraggable)
        {
            Vector2 target = (Vector2)Camera.main.ScreenToWorldPoint(myTouchInput.position) + grabPointOffset;
            transform.position = new Vector3(target.x, target.y, transform.position.z);
        }
    }

    public override void OnTouchEnd()
    {
        isGrabbed = false;
    }
}
