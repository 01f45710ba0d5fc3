/*
 * Base behaviour for gadgets that sit in a circuit and act on call dots. A gadget holds a set
 * number of charges. Subclasses spend one per use through ConsumeCharge, and at zero a timed
 * coroutine refills them all, with isCharging blocking use meanwhile. Losing power empties the
 * charges and cancels any refill; regaining power with none left starts a refill. Each use can
 * raise the break chance and roll TryBreak, which ejects the item with physics, deregisters it
 * from its circuit and destroys it two seconds later. SetupGadget must run first, since it
 * supplies the item, board and circuit the rest relies on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

// respond to call dots passing through
// usage tracked, undergoes temporary cooldown once it reaches a certain number of uses
// each has a number of uses before cooldown.
public class SwitchboardGadget : MonoBehaviour
{
    [SerializeField]
    protected float breakChanceIncrease = 0.1f;

    [SerializeField]
    protected float breakForceMagnitude = 3f;

    public Animator[] chargeLights;

    /// <summary>
    /// Seconds for a full refill. DoFullCharge waits this minus 3, then 2, then 1, so the total
    /// equals this value whenever it is at least 3.
    /// </summary>
    public float fullRechargeTime;
    public int maxCharges;
    /// <summary>
    /// Doubles as an index into chargeLights: as each charge is spent, the light at the new count
    /// is switched off.
    /// </summary>
    protected int curCharges;
    protected bool isCharging;

    protected Coroutine chargeCoroutine;


    /// <summary>
    /// Starting break chance from the inspector; curBreakChance begins here and grows with each
    /// use.
    /// </summary>
    [SerializeField]
    protected float breakChance;
    protected int numTimesUsed;
    protected float curBreakChance;

    protected RALNONOItem parentItem;
    protected Switchboard switchboard;
    protected SwitchboardCircuit circuit;

    [SerializeField]
    protected List<GadgetEffectData> gadgetEffects = new List<GadgetEffectData>();

    protected bool isPowered;

    public UnityEvent onGadgetBreak = new UnityEvent();

    private void Start()
    {
        // SetupGadget resets charges to full again; the break chance starts from the serialized
        // base value.
        curBreakChance = breakChance;
        curCharges = maxCharges;
    }

    public virtual void OnCallDotInteract(CallDot cd)
    {
        ApplyOnInteractSideEffects(cd);
    }

    /// <summary>
    /// The hooks run only when the state changes, so repeated calls with the same value do nothing.
    /// </summary>
    public void SetIsPowered(bool b)
    {
        bool oldPower = isPowered;
        isPowered = b;
        if (oldPower && !isPowered)
        {
            OnLosePower();
        }
        else if (!oldPower && isPowered)
        {
            OnGainPower();
        }
    }


    public void ModifyBreakChance(float delta)
    {
        curBreakChance += delta;
        Mathf.Clamp01(curBreakChance);
    }

    public void TryBreak()
    {
        LevelManager levelMgr = GameManager.GetLevelManager();
        if (levelMgr)
        {
            // make sure arcade mode has settings to turn off break chances
            if (!levelMgr.IsArcadeMode() || levelMgr.GetArcadeWaveData().canGadgetsBreak)
            {
                // Random.value lies in [0, 1], so a chance of 0.3 breaks on about 30% of rolls,
                // and a chance of 1 or more always breaks.
                float rand = Random.value;
                if (rand <= curBreakChance)
                {
                    Break();
                }
            }
        }
    }

    protected void Break()
    {
        StartCoroutine(Break_Coroutine());
    }

    IEnumerator Break_Coroutine()
    {
        Rigidbody2D rb = parentItem.GetRigidBody();
        // manually remove this item
        RALNONOSlot gadgetSlot = parentItem.GetCurrentSlot();
        // The slot is emptied and the item made non-interactive before power is cut and the
        // circuit deregisters, so the flying item is no longer part of the board.
        gadgetSlot.SetItem(null, false);
        parentItem.SetInteractable(false);
        SetIsPowered(false);
        circuit.DeregisterGadget(this);
        // send it flying
        if (rb)
        {
            parentItem.transform.Translate(Vector3.back * 20f);
            // Turns the item into an unconstrained dynamic body with gravity, gives it an upward
            // impulse plus a random sideways push of up to breakForceMagnitude either way, and
            // adds a spin of twice that sideways value.
            rb.constraints = RigidbodyConstraints2D.None;
            rb.bodyType = RigidbodyType2D.Dynamic;
            rb.gravityScale = 3f;
            RALNONOLerpTools.LerpScale(parentItem.transform, parentItem.transform.localScale, parentItem.transform.localScale * 1.3f, 1f);
            rb.AddForce(Vector2.up * breakForceMagnitude, ForceMode2D.Impulse);
            float randXForce = Random.Range(-breakForceMagnitude, breakForceMagnitude);
            rb.AddForce(Vector2.right * randXForce, ForceMode2D.Impulse);
            rb.AddTorque(randXForce * 2f, ForceMode2D.Impulse);
        }

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2f, false, false);
        Destroy(parentItem.gameObject);
        // Listeners are notified only after the two-second wait and the Destroy request.
        onGadgetBreak.Invoke();

        yield return null;
    }

    protected virtual void OnGainPower()
    {
        // The null check keeps a second refill from starting while one is already running.
        if (curCharges == 0 && chargeCoroutine == null)
        {
            chargeCoroutine = StartCoroutine(DoFullCharge());
        }
    }

    protected virtual void OnLosePower()
    {
        // Power loss throws away a partial refill; charges drop to zero so the next power gain
        // starts a full refill from the beginning.
        if (chargeCoroutine != null)
        {
            StopCoroutine(chargeCoroutine);
            chargeCoroutine = null;
        }
        isCharging = false;
        curCharges = 0;
        foreach (var chargeLight in chargeLights)
        {
            chargeLight.SetTrigger("LightOff");
        }
    }

    IEnumerator DoFullCharge()
    {
        isCharging = true;
        // Lights stay as they are until 3 seconds remain, then flicker slowly for 2 and quickly
        // for the last 1. For example, with fullRechargeTime 10 the waits are 7, 2 and 1.
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(fullRechargeTime - 3f, true, false);
        foreach (var chargeLight in chargeLights)
        {
            chargeLight.SetTrigger("LightFlickerSlow");
        }
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2f, true, false);
        foreach (var chargeLight in chargeLights)
        {
            chargeLight.SetTrigger("LightFlickerFast");
        }
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1f, true, false);
        foreach (var chargeLight in chargeLights)
        {
            chargeLight.SetTrigger("LightOn");
        }

        // Charges are restored here, all at once.
        curCharges = maxCharges;
        isCharging = false;
        chargeCoroutine = null;
        yield return null;
    }

    protected void ConsumeCharge(int amt = 1)
    {
        curCharges -= 1;
        // With maxCharges 3 and three lights, spending from 3 to 2 turns off light index 2; if
        // there are fewer lights than charges, the higher counts have no light to switch off.
        if (chargeLights.Length > curCharges)
        {
            chargeLights[curCharges].SetTrigger("LightOff");
        }

        // Reaching zero starts the refill at once; OnGainPower covers the case where power returns
        // while no charges are left.
        if (curCharges == 0)
        {
            chargeCoroutine = StartCoroutine(DoFullCharge());
        }
    }

    public void SetupGadget(RALNONOItem item, Switchboard inSwitchboard, SwitchboardCircuit inCircuit)
    {
        parentItem = item;
        switchboard = inSwitchboard;
        circuit = inCircuit;
        curCharges = maxCharges;
        // Powering on here calls OnGainPower, which does nothing while the charges are full.
        SetIsPowered(true);
    }

    public SwitchboardCircuit GetCircuit()
    {
        return circuit;
    }

    public float GetBreakChance()
    {
        return breakChance;
    }

    protected void ApplyOnInteractSideEffects(CallDot cd)
    {
        foreach (var g in gadgetEffects)
        {
            // Only ON_INTERACT effects run here; effects with any other scope are not applied in
            // this class.
            if (g.scope == GadgetEffectScope.ON_INTERACT)
            {
                ProcessGadgetEffect(g, cd);
            }
        }
    }

    void ProcessGadgetEffect(GadgetEffectData ged, CallDot cd)
    {
        // SPEED passes its value to the call dot; other effect types are ignored.
        switch (ged.type)
        {
            case GadgetEffectType.SPEED:
                cd.ModifySpeed(ged.value);
                break;
        }
    }

    public RALNONOItem GetParentItem()
    {
        return parentItem;
    }

    public bool IsCharging()
    {
        return isCharging;
    }
}
