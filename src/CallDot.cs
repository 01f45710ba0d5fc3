using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A call on its way from the caller's hole to the recipient's hole. It waits at a hole until the
/// wire plugged there leads on to another hole, then follows that wire link by link. A circuit's
/// hole lets the circuit's gadget act on it and sends it across to the circuit's other hole, where
/// it waits for the next wire. The recipient's hole ends the call: a success when no distortion is
/// left, else a failure; any other character's hole fails it. Lifting a wire it is on kills it
/// (Wire.KillMyDots). It stands still while the level is paused or soft-paused.
/// </summary>
public class CallDot : MonoBehaviour
{
    private enum CallDotState { QUANTUM_WAITING, AT_HOLE, ON_WIRE, IN_CIRCUIT, FINISHED }

    private CallDotState state;

    /// <summary>
    /// World units per second before the speed button, the game speed setting and gadget effects.
    /// </summary>
    public float speed = 2f;

    // tinted with the recipient's colour
    public SpriteRenderer dotSpr;

    // one particle circles the dot for each distortion left
    public GameObject distortionParticlePrefab;
    public float distortionOrbitRadius = 0.4f;
    public float distortionOrbitSpeed = 180f;  // degrees per second
    private List<GameObject> distortionParticles;

    /// <summary>
    /// The hole the dot is heading for; while it waits at a hole, that hole.
    /// </summary>
    public ConnectorHole destHole;
    private ConnectorHole prevHole;
    private ConnectorHole curHole;  // the hole the dot waits at, null while moving
    private ConnectorHole recipientHole;

    private Order order;
    private bool isQuantumCall;
    private int distortion;
    private float speedModifier = 1f;

    // the wire being travelled and the walk along its links
    private Wire curWire;
    private WireEnd farWireEnd;
    private Transform curWaypoint, prevWaypoint;

    private LevelManager levelManager;
    private OrderManager orderManager;

    /// <summary>
    /// Called by the DotSpawner right after the dot is made. A quantum dot waits where it is until
    /// SetNormalBehavior.
    /// </summary>
    public void Setup(Order callOrder, ConnectorHole startHole, ConnectorHole recipHole, bool quantumCall)
    {
        order = callOrder;
        curHole = startHole;
        destHole = startHole;
        recipientHole = recipHole;
        isQuantumCall = quantumCall;
        state = isQuantumCall ? CallDotState.QUANTUM_WAITING : CallDotState.AT_HOLE;

        dotSpr.color = SpriteManager.GetCharacterColor(order.recipient);

        distortion = order.distortionLevel;
        distortionParticles = new List<GameObject>();
        for (int i = 0; i < distortion; i++)
        {
            // spread evenly around the dot
            float angle = 2f * Mathf.PI * i / distortion;
            GameObject particle = Instantiate(distortionParticlePrefab, transform);
            particle.transform.localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * distortionOrbitRadius;
            distortionParticles.Add(particle);
        }
    }

    void Start()
    {
        // found by tag, as the level's other parts do: the game manager lets go of it once the level ends
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
        orderManager = levelManager.GetOrderManager();
        levelManager.RegisterActiveCallDot(this);
    }

    void Update()
    {
        if (state == CallDotState.QUANTUM_WAITING || state == CallDotState.FINISHED) return;
        if (GameManager.IsLevelPaused() || GameManager.IsLevelSoftPaused()) return;

        float speedMult = levelManager.speedButton.GetCurrentSpeedMult() * GlobalGameSettings.gameSpeedMultiplier;

        // turning the dot carries the distortion particles round it
        transform.Rotate(new Vector3(0, 0, distortionOrbitSpeed * speedMult * Time.deltaTime));

        Travel(speed * speedModifier * speedMult * Time.deltaTime);
    }

    void OnDestroy()
    {
        // Die leaves the wire's list alone, since the wire may be walking it; the dot leaves it here.
        if (curWire != null)
        {
            curWire.myDots.Remove(this);
        }
    }

    /// <summary>
    /// Moves the dot by step along its way. Any distance left after reaching a waypoint or hole is
    /// spent on the next one, so the speed holds across short wire links.
    /// </summary>
    private void Travel(float step)
    {
        while (state != CallDotState.FINISHED)
        {
            if (state == CallDotState.AT_HOLE && !TryEnterWire()) return;

            Transform target = (state == CallDotState.ON_WIRE) ? curWaypoint : destHole.transform;
            Vector2 pos = transform.position;
            Vector2 targetPos = target.position;
            float dist = Vector2.Distance(pos, targetPos);
            if (dist > step)
            {
                Vector2 newPos = pos + (targetPos - pos) * (step / dist);
                transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
                return;
            }

            transform.position = new Vector3(targetPos.x, targetPos.y, transform.position.z);
            step -= dist;

            if (state == CallDotState.ON_WIRE)
            {
                OnReachWaypoint();
            }
            else
            {
                // across the circuit: wait at its other hole for the next wire
                curHole = destHole;
                state = CallDotState.AT_HOLE;
            }
        }
    }

    /// <summary>
    /// Sets off along the wire plugged in the hole the dot waits at, once that wire's far end is
    /// plugged into a hole too.
    /// </summary>
    private bool TryEnterWire()
    {
        WireEnd nearEnd = curHole.connectedWireEnd;
        if (nearEnd == null) return false;

        WireEnd farEnd = nearEnd.GetOtherEnd();
        if (farEnd.curConnectedHole == null) return false;

        curWire = nearEnd.GetMyWire();
        curWire.myDots.Add(this);
        farWireEnd = farEnd;

        SetPrevHole(curHole);
        SetDestHole(farEnd.curConnectedHole);
        curHole = null;

        // the walk starts at the link the near end hangs on
        prevWaypoint = null;
        curWaypoint = nearEnd.GetConnectedTF();
        if (curWaypoint == null) curWaypoint = farWireEnd.transform;

        state = CallDotState.ON_WIRE;
        return true;
    }

    private void OnReachWaypoint()
    {
        if (curWaypoint == farWireEnd.transform)
        {
            curWire.myDots.Remove(this);
            curWire = null;
            OnReachHole(destHole);
            return;
        }

        WireLink link = curWaypoint.GetComponent<WireLink>();
        Transform next = (link != null) ? link.GetNextLinkTransform(prevWaypoint) : null;
        prevWaypoint = curWaypoint;
        // once the links give out, the far end is next
        curWaypoint = (next != null) ? next : farWireEnd.transform;
    }

    /// <summary>
    /// The dot has come off a wire into a hole.
    /// </summary>
    private void OnReachHole(ConnectorHole hole)
    {
        SwitchboardCircuit circuit = hole.GetCircuit();
        if (circuit != null)
        {
            // heads across to the circuit's other hole before the gadget acts, so a gadget reads
            // the direction of travel from destHole
            SetPrevHole(hole);
            SetDestHole(hole.GetOtherCircuitHole());
            state = CallDotState.IN_CIRCUIT;

            SwitchboardGadget gadget = circuit.GetCurrentGadget();
            if (gadget != null)
            {
                gadget.OnCallDotInteract(this);
            }
            return;
        }

        if (isQuantumCall) EndWithoutCall();
        else if (hole == recipientHole && DistortionIsGone()) Succeed();
        else Die();
    }

    private void Succeed()
    {
        state = CallDotState.FINISHED;
        order.curState = OrderState.COMPLETED;
        orderManager.ClearOrder(order);
        orderManager.AddOrderToSuccessfulList(order);
        levelManager.DeregisterActiveCallDot(this);
        levelManager.OnCallSuccess();
        Destroy(gameObject);
    }

    /// <summary>
    /// Fails the call and destroys the dot. Safe to call while Wire.myDots is being walked, and
    /// more than once.
    /// </summary>
    public void Die()
    {
        if (state == CallDotState.FINISHED) return;

        // a quantum dot carries no placed order, so it only goes away
        if (isQuantumCall)
        {
            EndWithoutCall();
            return;
        }

        state = CallDotState.FINISHED;
        order.curState = OrderState.FAILED;
        orderManager.ClearOrder(order);
        orderManager.AddOrderToFailedList(order);
        levelManager.DeregisterActiveCallDot(this);
        levelManager.OnCallFail();
        Destroy(gameObject);
    }

    private void EndWithoutCall()
    {
        state = CallDotState.FINISHED;
        levelManager.DeregisterActiveCallDot(this);
        Destroy(gameObject);
    }

    public void SetDestHole(ConnectorHole hole)
    {
        destHole = hole;
    }

    public void SetPrevHole(ConnectorHole hole)
    {
        prevHole = hole;
    }

    public void DecreaseDistortion()
    {
        if (distortion > 0)
        {
            distortion--;
            GameObject particle = distortionParticles[distortionParticles.Count - 1];
            distortionParticles.RemoveAt(distortionParticles.Count - 1);
            Destroy(particle);
        }
    }

    public bool DistortionIsGone()
    {
        return distortion <= 0;
    }

    /// <summary>
    /// Multiplies the dot's speed by value (a gadget's speed effect).
    /// </summary>
    public void ModifySpeed(float value)
    {
        speedModifier *= value;
    }

    /// <summary>
    /// Lets a quantum dot start moving like any other dot.
    /// </summary>
    public void SetNormalBehavior()
    {
        if (state == CallDotState.QUANTUM_WAITING)
        {
            state = CallDotState.AT_HOLE;
        }
    }

    /// <summary>
    /// Puts the dot at its destHole at once and ends it there without counting it as a call.
    /// </summary>
    public void FastForwardToEnd()
    {
        if (destHole != null)
        {
            transform.position = new Vector3(destHole.transform.position.x, destHole.transform.position.y, transform.position.z);
        }
        EndWithoutCall();
    }
}
