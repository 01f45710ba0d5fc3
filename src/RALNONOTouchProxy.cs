using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Persistent singleton that handles all touch input. Each frame while enabled it hands new touches
/// to the registered registree under them and follows each touch to its tap or end, and a touch
/// that begins on a UI Button or Toggle of the set GraphicRaycaster clicks it instead.
/// The registry is static, so registrees may register before the proxy has woken.
/// </summary>
public class RALNONOTouchProxy : MonoBehaviour
{
    /// <summary>
    /// One touch being followed, keyed by its finger id.
    /// </summary>
    private class TrackedTouch
    {
        public RALNONOTouchRegistree registree;
        public Vector2 startPos;
        public float startTime;
        public bool isTap = true;
    }

    static RALNONOTouchProxy instance;

    private static List<RALNONOTouchRegistree> registrees = new List<RALNONOTouchRegistree>();
    private static Dictionary<int, TrackedTouch> trackedTouches = new Dictionary<int, TrackedTouch>();
    private static bool touchControlsEnabled = true;
    private static GraphicRaycaster graphicRaycaster;

    /// <summary>
    /// A touch stays a tap while it moves no farther than this (screen units) from where it began
    /// and is held no longer than tapMaxTime seconds.
    /// </summary>
    [SerializeField]
    private float tapMaxDistance = 10f;
    [SerializeField]
    private float tapMaxTime = 0.25f;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // A duplicate lives until the end of its first frame; only the kept instance reads touches.
        if (instance != this || !touchControlsEnabled)
            return;

        foreach (Touch touch in Input.touches)
        {
            // A handler may have turned touch controls off (a load or cutscene starting).
            if (!touchControlsEnabled)
                break;

            if (touch.phase == TouchPhase.Began)
                OnTouchBegan(touch);
            else
                OnTouchFollowed(touch);
        }
    }

    private void OnTouchBegan(Touch touch)
    {
        if (ClickUIElement(touch.position))
            return;

        RALNONOTouchRegistree registree = FindRegistreeAt(touch.position);
        if (registree == null)
            return;

        TrackedTouch tracked = new TrackedTouch();
        tracked.registree = registree;
        tracked.startPos = touch.position;
        tracked.startTime = Time.time;
        trackedTouches[touch.fingerId] = tracked;

        registree.myTouchInput = touch;
        registree.beingTouched = true;
        registree.OnTouchBegin();
    }

    private void OnTouchFollowed(Touch touch)
    {
        TrackedTouch tracked;
        if (!trackedTouches.TryGetValue(touch.fingerId, out tracked))
            return;

        RALNONOTouchRegistree registree = tracked.registree;
        if (registree == null)
        {
            // Destroyed while being touched.
            trackedTouches.Remove(touch.fingerId);
            return;
        }

        registree.myTouchInput = touch;

        if (tracked.isTap
            && (Vector2.Distance(touch.position, tracked.startPos) > tapMaxDistance
                || Time.time - tracked.startTime > tapMaxTime))
        {
            tracked.isTap = false;
        }

        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            trackedTouches.Remove(touch.fingerId);
            registree.beingTouched = false;

            if (tracked.isTap)
                registree.OnTap();
            else
                registree.OnTouchEnd();
        }
        else if (!tracked.isTap)
        {
            registree.OnTouchContinue();
        }
    }

    /// <summary>
    /// Ends a followed touch with OnTouchEnd, so every begin is matched by an end.
    /// </summary>
    private static void EndTrackedTouch(int fingerId)
    {
        TrackedTouch tracked;
        if (!trackedTouches.TryGetValue(fingerId, out tracked))
            return;

        trackedTouches.Remove(fingerId);
        if (tracked.registree != null)
        {
            tracked.registree.beingTouched = false;
            tracked.registree.OnTouchEnd();
        }
    }

    /// <summary>
    /// Clicks the first Button or Toggle found on the UI objects under the point or their parents.
    /// Returns true if one was found, which takes the touch; other UI graphics let it through.
    /// </summary>
    private static bool ClickUIElement(Vector2 screenPos)
    {
        if (graphicRaycaster == null)
            return false;

        PointerEventData pointerData = new PointerEventData(EventSystem.current) { position = screenPos };
        List<RaycastResult> results = new List<RaycastResult>();
        graphicRaycaster.Raycast(pointerData, results);

        foreach (RaycastResult result in results)
        {
            if (result.gameObject == null)
                continue;

            for (Transform t = result.gameObject.transform; t != null; t = t.parent)
            {
                Button button = t.GetComponent<Button>();
                if (button)
                {
                    if (button.interactable)
                        button.onClick.Invoke();
                    return true;
                }

                Toggle toggle = t.GetComponent<Toggle>();
                if (toggle)
                {
                    toggle.isOn = !toggle.isOn;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The registered, active and enabled registree under the point that is not already being
    /// touched. The one nearest the camera (smallest z) wins; on a tie, the one registered last.
    /// </summary>
    private static RALNONOTouchRegistree FindRegistreeAt(Vector2 screenPos)
    {
        Vector2 worldPos = Camera.main.ScreenToWorldPoint(screenPos);

        RALNONOTouchRegistree best = null;
        foreach (RALNONOTouchRegistree registree in registrees)
        {
            if (registree == null || !registree.isActiveAndEnabled || registree.beingTouched)
                continue;

            if (!IsUnderPoint(registree, worldPos, screenPos))
                continue;

            if (best == null || registree.transform.position.z <= best.transform.position.z)
                best = registree;
        }

        return best;
    }

    /// <summary>
    /// Tests the registree's own enabled colliders; a registree without colliders is tested with
    /// its rect.
    /// </summary>
    private static bool IsUnderPoint(RALNONOTouchRegistree registree, Vector2 worldPos, Vector2 screenPos)
    {
        Collider2D[] colliders = registree.GetComponents<Collider2D>();
        if (colliders.Length > 0)
        {
            foreach (Collider2D col in colliders)
            {
                if (col.enabled && col.OverlapPoint(worldPos))
                    return true;
            }
            return false;
        }

        RectTransform rt = registree.GetComponent<RectTransform>();
        return rt != null && RectTransformUtility.RectangleContainsScreenPoint(rt, screenPos);
    }

    public static void Register(RALNONOTouchRegistree registree)
    {
        if (!registrees.Contains(registree))
            registrees.Add(registree);
    }

    public static void Deregister(RALNONOTouchRegistree registree)
    {
        registrees.Remove(registree);
    }

    /// <summary>
    /// Turning touch controls off ends every touch in progress with OnTouchEnd (a held drag is
    /// dropped, a held button is released); touches that began while off are ignored until lifted.
    /// </summary>
    public static void SetTouchControlsEnabled(bool enabled)
    {
        touchControlsEnabled = enabled;

        if (!enabled)
        {
            foreach (int fingerId in new List<int>(trackedTouches.Keys))
            {
                EndTrackedTouch(fingerId);
            }
        }
    }

    /// <summary>
    /// Drops registrees destroyed by a scene load, and any touch that was on one.
    /// </summary>
    public static void Cleanup()
    {
        registrees.RemoveAll(r => r == null);

        foreach (int fingerId in new List<int>(trackedTouches.Keys))
        {
            if (trackedTouches[fingerId].registree == null)
                trackedTouches.Remove(fingerId);
        }
    }

    /// <summary>
    /// The raycaster whose Buttons and Toggles touches click; null for none.
    /// </summary>
    public static void SetGraphicRaycaster(GraphicRaycaster raycaster)
    {
        graphicRaycaster = raycaster;
    }
}
