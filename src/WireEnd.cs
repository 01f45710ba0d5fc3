using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Note that this script shares much of the framework for touch handling as ConnectorHole. So if a bugfix is
/// made here, make a note to fix it for ConnectorHole too.
/// </summary>
public class WireEnd : RALNONOTouchRegistree
{
    /// <summary>
    /// Each end is in exactly one of these states; SetState runs the physics, sprite and sort-order
    /// changes that go with entering each one.
    /// </summary>
    public enum WireEndState { PLUGGED_IN, BEING_DRAGGED, LOOSE }

    private WireEndState state = WireEndState.LOOSE;

    // components and game objects
    private Rigidbody2D rb;
    public GameObject wireNodePrefab;
    public ConnectorHole initialConnectedHole, curConnectedHole;
    public WireEnd otherEnd;
    public Wire myWire;
    public GameObject clickEffectPrefab;

    // sprite renderers, transforms, and images
    public SpriteRenderer selectionIndicatorSpr, nearestHoleIndicatorSpr, wireEndSpr;
    private Transform wireEndImgTF, nearestHoleIndicatorTF;
    private DotNode dotNode;
    private Transform connectedWireSegmentTF;
    public float nearestHoleIndicatorWidth = 10;
    public AudioClip snapSound;  // played when a wire is successfully connected to a hole
    public Transform connectedTF;

    // wire parts transform information
    private Quaternion wireEndImgRotOffset = new Quaternion(0, 0, .5f * Mathf.PI, 0);
    public float plugImgRotFactor = 1;
    public Vector3 pluggedInImgScale = new Vector3(1, 1, 1);
    public Vector3 unpluggedImgScale = new Vector3(0.7f, 1.4f, 1f);
    public Vector2 pluggedInImgPivot = new Vector2(.5f, .5f);
    public Vector2 unpluggedImgPivot = new Vector2(.5f, 0.9f);

    // sorting order / depth values, used to place it correctly when being dragged/not
    private Vector2 lastPosition;
    private Vector2 grabPointOffset;
    [SerializeField]
    private float pluggedInDepth, looseDepth, beingDraggedDepth;
    public float maxDistanceBetween;

    // unplugged vs plugged sprites
    public Sprite unpluggedSprite, pluggedInSprite;
    [SerializeField]
    private BoxCollider2D unpluggedCollider;

    private bool overstretched = false;
    private float overstretchedTime = .4f;
    private AudioClip popSound;

    private Vector2 popVector = new Vector2(0, 100);

    private IEnumerator overstretchedCoroutine;

    /// <summary>
    /// Filled and emptied by the trigger callbacks, so it holds only the holes whose colliders
    /// currently overlap this end. A hole is added again each time it is entered.
    /// </summary>
    private List<ConnectorHole> curTouchingHoles;

    private SpriteRenderer[] allWireSprites;
    private int defaultRenderOrder;

    // for accessing the level manager on level pause/unpause events
    private LevelManager levelManager;

	// Use this for initialization
	void Awake()
	{
        curTouchingHoles = new List<ConnectorHole>();

        rb = GetComponent<Rigidbody2D>();
        dotNode = GetComponent<DotNode>();

        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();

        snapSound = SoundClipManager.GetSoundClip("WireSnap");
        popSound = SoundClipManager.GetSoundClip("WirePop");

        // The listeners stop touch input while the level is paused and start it again on unpause.
        levelManager.onLevelPaused.AddListener(OnLevelPaused);
        levelManager.onLevelUnpaused.AddListener(OnLevelUnpaused);
    }

    private void Start()
    {
        nearestHoleIndicatorTF = nearestHoleIndicatorSpr.transform;

        selectionIndicatorSpr.color = RALNONOColors.transparent;
        nearestHoleIndicatorSpr.color = RALNONOColors.transparent;

        // Requires a HingeJoint2D with a connected body on this object. The end image copies that
        // segment's rotation every physics step.
        connectedWireSegmentTF = GetComponent<HingeJoint2D>().connectedBody.transform;  // gets the transform of the wire segment that this wire end is connected to

        defaultRenderOrder = wireEndSpr.sortingOrder;
        // Collected once at Start from the parent, so sprites added later to the wire are not
        // re-sorted on state changes.
        allWireSprites = transform.parent.GetComponentsInChildren<SpriteRenderer>();

        RegisterForTouchNotifs();
    }

    public void Setup()
    {
        // Must be called before any state change or FixedUpdate, because both use wireEndImgTF and
        // it is only assigned here.
        wireEndImgTF = wireEndSpr.gameObject.transform;
    }

    /// <summary>
    /// Shows an indicator over the nearest connector hole while the wire end is being dragged.
    /// </summary>
    protected void Update()
    {
        if (GameManager.IsLevelPaused()) return;
        if (state == WireEndState.BEING_DRAGGED)
        {
            ConnectorHole nearestHole = FindNearestConnectorHole();
            if (nearestHole)
            {
                nearestHoleIndicatorSpr.color = RALNONOColors.threeQuartersTranslucent;
                nearestHoleIndicatorSpr.transform.position = nearestHole.transform.position;
            }
            else nearestHoleIndicatorSpr.color = RALNONOColors.transparent;
        }
    }

    private void FixedUpdate()
    {
        // Pausing during a drag drops the end loose instead of freezing it under the finger.
        if (GameManager.IsLevelPaused())
        {
            // if the level is paused while the wire end is being dragged, it should be dropped immediately
            if (state == WireEndState.BEING_DRAGGED) SetState(WireEndState.LOOSE);
            return;
        }

        if (state == WireEndState.BEING_DRAGGED)
        {
            Vector2 target;
            if (beingTouched)
                target = (Vector2)Camera.main.ScreenToWorldPoint(myTouchInput.position) - grabPointOffset;
            else
                target = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - grabPointOffset;

            // Hard links both wire ends if they are overstretched
            var distanceBetween = Vector2.Distance(target, otherEnd.transform.position);
            // The move is allowed while within range, or when the other end is neither held nor
            // plugged in, since the whole wire can then follow freely.
            if (distanceBetween < maxDistanceBetween || (!otherEnd.beingTouched && otherEnd.curConnectedHole == null))
            {
                overstretched = false;

                rb.MovePosition(target);
                lastPosition = rb.position;
            }
            else
            {
                overstretched = true;

                // The pop timer starts only when the other end is plugged in, and only one timer
                // runs at a time.
                if (otherEnd.curConnectedHole != null && overstretchedCoroutine == null)
                {
                    overstretchedCoroutine = OverstretchedTimer();
                    StartCoroutine(overstretchedCoroutine);
                }

                // Clamps this end onto the circle of radius maxDistanceBetween around the other
                // end. For example, with a target 5 units directly right and a max of 3, the end
                // sits 3 units right.
                Vector2 vecBetween = target - (Vector2)otherEnd.transform.position;
                vecBetween.Normalize();

                Vector2 maxDistanceVec = Vector2.Scale(vecBetween, new Vector2(maxDistanceBetween, maxDistanceBetween));
                rb.position = (Vector2)otherEnd.transform.position + maxDistanceVec;

                // Freezing stops the physics from pulling the end past the clamp.
                // OnChangeToBeingDraggedState clears the constraints again when the drag state is
                // re-entered.
                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                rb.angularVelocity = 0;
                rb.velocity = new Vector2(0, 0);
            }

            // gradual scaling of the grab point offset
            grabPointOffset *= 0.9f;
        }

        // keep the wire end image rotated so it is in-line with the wire
        if (state != WireEndState.PLUGGED_IN)
        {
            // because the wire end images are rotated 90 degrees, just copy the connected wire segments rotation and apply
            // a 90 degree offset
            wireEndImgTF.localRotation = connectedWireSegmentTF.localRotation * Quaternion.Euler(0, 0, 90 * plugImgRotFactor);
        }
    }

    /// <summary>
    /// Takes care of state transitions specific to the wire.
    /// </summary>
    /// <param name="s"></param>
    private void SetState(WireEndState s)
    {
        state = s;

        if (state == WireEndState.LOOSE) OnChangeToLooseState();
        else if (state == WireEndState.BEING_DRAGGED) OnChangeToBeingDraggedState();
        else if (state == WireEndState.PLUGGED_IN) OnChangeToPluggedInState();
        else throw new Exception("Invalid parameter passed to WireEnd.SetState");
    }

    /// <summary>
    /// Returns the wire end's current state.
    /// </summary>
    /// <returns></returns>
    public WireEndState GetState() { return state; }

    protected void SetSpriteRenderOrder(int order) { wireEndSpr.sortingOrder = order; }

    #region State Transitions
    private void OnChangeToBeingDraggedState()
    {
        rb.bodyType = RigidbodyType2D.Dynamic;
        wireEndSpr.sprite = unpluggedSprite;
        rb.constraints = RigidbodyConstraints2D.None;        
        wireEndImgTF.localScale = unpluggedImgScale;

        // The loose collider is off while dragging and while plugged in, and on only in the loose
        // state.
        unpluggedCollider.enabled = false;

        foreach (SpriteRenderer sr in allWireSprites)
        {
            // Raises the whole wire two sort orders so the dragged wire draws above resting wires.
            sr.sortingOrder = defaultRenderOrder + 2;
        }
    }

    private void OnChangeToPluggedInState()
    {
        // A static body stays fixed at the hole's position against the wire's joints.
        rb.bodyType = RigidbodyType2D.Static;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        nearestHoleIndicatorSpr.color = RALNONOColors.transparent;
        wireEndSpr.sprite = pluggedInSprite;
        wireEndImgTF.localRotation = Quaternion.Euler(0, 0, 0);
        wireEndImgTF.localScale = pluggedInImgScale;

        unpluggedCollider.enabled = false;

        foreach (SpriteRenderer sr in allWireSprites)
        {
            sr.sortingOrder = defaultRenderOrder;
        }
    }

    private void OnChangeToLooseState()
    {
        rb.bodyType = RigidbodyType2D.Dynamic;
        rb.constraints = RigidbodyConstraints2D.None;

        // Clears both sides of the hole link so the hole no longer refers to this end.
        if (curConnectedHole != null)
        {
            curConnectedHole.SetConnectedWireEnd(null);
            curConnectedHole = null;
        }

        myWire.KillMyDots();

        nearestHoleIndicatorSpr.color = RALNONOColors.transparent;
        wireEndSpr.sprite = unpluggedSprite;
        wireEndImgTF.localScale = unpluggedImgScale;

        unpluggedCollider.enabled = true;

        foreach (SpriteRenderer sr in allWireSprites)
        {
            sr.sortingOrder = defaultRenderOrder;
        }
    }

    /// <summary>
    /// Waits for overstreched timer to complete, popping the other wire end if wire end is still connected.
    /// </summary>
    /// <returns></returns>
    IEnumerator OverstretchedTimer()
    {
        float curTime = 0;
        // Time accumulates only while the end stays overstretched and held. If the stretch is
        // relieved or the end let go at any frame, the timer stops without popping and clears its
        // handle.
        while (curTime < overstretchedTime)
        {
            // if overstretched has been set back to false, or the end was let go, then cancel the timer
            if (!overstretched || state != WireEndState.BEING_DRAGGED)
            {
                overstretchedCoroutine = null;
                yield break;
            }

            curTime += Time.deltaTime;

            yield return null;
        }

        // pop the other end if it's still connected
        // the timer ran out
        if (otherEnd.curConnectedHole != null)
        {
            // The other end is loosened first and then pushed, because a static plugged body would
            // ignore the force.
            otherEnd.SetState(WireEndState.LOOSE);
            otherEnd.rb.AddForce(popVector);
            SoundEffectPlayer.PlaySound(popSound);
        }

        // Clearing the handle lets the next overstretch start a new timer.
        overstretchedCoroutine = null;

        yield return null;
    }
    #endregion

    public DotNode GetDotNode() { return dotNode; }

    public Transform GetConnectedTF() { return connectedTF; } 

    public void OnMouseOver()
    {
        if (!GameManager.IsLevelPaused() && GlobalGameSettings.useSelectionIndicators)
        {
            selectionIndicatorSpr.color = RALNONOColors.halfTranslucent;
        }
    }

    public void OnMouseExit()
    {
        if (!GameManager.IsLevelPaused() && GlobalGameSettings.useSelectionIndicators)
        {
            selectionIndicatorSpr.color = RALNONOColors.transparent;
        }
    }

    public override void OnTouchBegin()
    {
        if (GameManager.IsLevelPaused()) return;

        if (curConnectedHole != null)
        {
            curConnectedHole.SetConnectedWireEnd(null);
            curConnectedHole = null;
        }

        // a wire end that was plugged in is being dragged
        myWire.KillMyDots();

        // engages drag state and displacement from mouse position
        grabPointOffset = Camera.main.ScreenToWorldPoint(myTouchInput.position) - transform.position;
        SetState(WireEndState.BEING_DRAGGED);

        // put the wire on top of other wires
        myWire.transform.SetAsLastSibling();
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Treats a tap as the end of a touch.
    /// </summary>
    public override void OnTap()
    {
        OnTouchEnd();
        return;
    }

    /// <summary>
    /// Trigger a loose state.
    /// </summary>
    public void PopOutLoose()
    {
        if (curConnectedHole != null)
        {
            curConnectedHole.SetConnectedWireEnd(null);
            curConnectedHole = null;
        }

        myWire.KillMyDots();

        SetState(WireEndState.LOOSE);
        // The push goes to this end's body, now loose.
        rb.AddForce(popVector);
        SoundEffectPlayer.PlaySound(popSound);
    }

    public override void OnTouchContinue()
    {
        if (GameManager.IsLevelPaused()) return;

        if (curConnectedHole != null)
        {
            curConnectedHole.SetConnectedWireEnd(null);
            curConnectedHole = null;
        }

        myWire.KillMyDots();

        // Every touch move re-enters the drag state, so the state side effects, such as the sort
        // order change, run on each call.
        SetState(WireEndState.BEING_DRAGGED);
        rb.MovePosition((Vector2)Camera.main.ScreenToWorldPoint(myTouchInput.position) - grabPointOffset);
    }

    public override void OnTouchEnd()
    {
        if (GameManager.IsLevelPaused()) return;

        // the wire end can still be not dragged, if it began being touched while already being tapped elsewhere
        if (state == WireEndState.BEING_DRAGGED && curTouchingHoles.Count > 0)
        {
            // this fancy shindig finds the nearest connector hole this end is currently touching
            ConnectorHole nearestHole = FindNearestConnectorHole();

            SnapToConnectorHole(nearestHole);
        }
        else
            SetState(WireEndState.LOOSE);

        selectionIndicatorSpr.color = RALNONOColors.transparent;
    }

    public Wire GetMyWire() { return myWire; }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Connector_Hole")
        {
            curTouchingHoles.Add(collision.gameObject.GetComponent<ConnectorHole>());
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Connector_Hole")
        {
            ConnectorHole hole = collision.gameObject.GetComponent<ConnectorHole>();
            curTouchingHoles.Remove(hole);
        }
    }

    public WireEnd GetOtherEnd() { return otherEnd; }

    public void SnapToConnectorHole(ConnectorHole hole, bool isLevelInit = false)
    {
        StartCoroutine(SnapToConnectorHole_Coroutine(hole, isLevelInit));
    }

    private IEnumerator SnapToConnectorHole_Coroutine(ConnectorHole hole, bool isLevelInit)
    {
        // During level setup the snap waits a short, frame-rate-independent delay, presumably so
        // that holes and physics are initialised first.
        if (isLevelInit) yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.1f);

        if (hole != null)
        {
            // A hole holds one end only, so any end already in it is popped out with force and
            // sound.
            if(hole.connectedWireEnd != null)
            {
                hole.connectedWireEnd.PopOutLoose();
            }

            curConnectedHole = hole;

            // moves body to other body
            rb.position = curConnectedHole.transform.position;

            // The position is set before the hole link and the static state, so the end becomes
            // static at the hole.
            hole.SetConnectedWireEnd(this);            

            SetState(WireEndState.PLUGGED_IN);

            if (!isLevelInit)
            {
                // only play the sick particle effect and sick sound effect if we're not initializing the level
                SoundEffectPlayer.PlaySound(snapSound);
                Instantiate(clickEffectPrefab, transform);
            }
        }
        else
        {
            SetState(WireEndState.LOOSE);
        }

        yield return null;
    }

    public void ForceDrop()
    {
        if (state == WireEndState.BEING_DRAGGED)
        {
            // drop the wire end loose
            SetState(WireEndState.LOOSE);
        }
    }

    /// <summary>
    /// Returns null when nothing qualifies. When the other end is plugged in, holes farther than
    /// maxDistanceBetween from it are skipped, so a snap never starts out overstretched.
    /// </summary>
    public ConnectorHole FindNearestConnectorHole(bool touchingOnly = true)
    {        
        ConnectorHole nearestHole = null;
        float nearestDistance = float.MaxValue;
        foreach(ConnectorHole connectorHole in levelManager.connectorHoles)
        {
            // With touchingOnly false, every hole in the level is considered.
            if(curTouchingHoles.Contains(connectorHole) || !touchingOnly)
            {
                float curDistance = Vector2.Distance(transform.position, connectorHole.transform.position);
                if (curDistance < nearestDistance)
                {
                    if (otherEnd.curConnectedHole != null)
                    {
                        float otherEndDistance = Vector2.Distance(
                            otherEnd.transform.position, connectorHole.transform.position);
                        if (otherEndDistance < maxDistanceBetween)
                        {
                            nearestHole = connectorHole;
                            nearestDistance = curDistance;
                        }
                    }
                    else
                    {
                        nearestHole = connectorHole;
                        nearestDistance = curDistance;
                    }
                }                
            }
        }

        return nearestHole;
    }

    private void OnLevelPaused()
    {
        DeregisterFromTouchNotifs();
    }

    private void OnLevelUnpaused()
    {
        RegisterForTouchNotifs();
    }
}
