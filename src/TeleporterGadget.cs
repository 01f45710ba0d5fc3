/*
 * Moves a passing call dot to another teleporter on the same board, chosen at random. The
 * destination places the dot at its own position, with its holes set to match the side the dot
 * entered. It then ignores incoming dots for a quarter second, which keeps the arriving dot from
 * being sent on again immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleporterGadget : SwitchboardGadget
{
    bool receivingCallDot;

    public override void OnCallDotInteract(CallDot cd)
    {
        if (!receivingCallDot)
        {
            TryTeleportCallDot(cd);
        }
    }

    void TryTeleportCallDot(CallDot cd)
    {
        // No charge is spent here; only power and the charging flag gate a teleport.
        if (!isCharging && isPowered)
        {
            List<TeleporterGadget> teleporters = new List<TeleporterGadget>();
            List<SwitchboardGadget> gadgets = switchboard.GetRegisteredGadgets();
            foreach (var g in gadgets)
            {
                if (g is TeleporterGadget)
                {
                    TeleporterGadget tp = g as TeleporterGadget;
                    // Teleporters that are busy receiving are excluded; with no other candidate
                    // the dot passes through unchanged.
                    if (tp != this && !tp.IsReceivingCallDot())
                    {
                        teleporters.Add(tp);
                    }
                }
            }
            if (teleporters.Count > 0)
            {
                TeleporterGadget destGadget = teleporters[UnityEngine.Random.Range(0, teleporters.Count)];
                // Teleport the call dot
                SendCallDot(destGadget, cd);
                base.OnCallDotInteract(cd);
            }
        }
    }

    void SendCallDot(TeleporterGadget target, CallDot cd)
    {
        // A dot heading for this circuit's first hole leaves through the target's first hole, and
        // otherwise through its second.
        if (cd.destHole == circuit.GetConnectorHoles()[0])
        {
            target.ReceiveCallDot(this, cd, 0);
        }
        else
        {
            target.ReceiveCallDot(this, cd, 1);
        }
        ModifyBreakChance(breakChanceIncrease);
        TryBreak();
    }

    void ReceiveCallDot(TeleporterGadget source, CallDot cd, int holeIndex)
    {
        StartCoroutine(ReceiveCallDot_Coroutine(source, cd, holeIndex));
    }

    IEnumerator ReceiveCallDot_Coroutine(TeleporterGadget source, CallDot cd, int holeIndex)
    {
        receivingCallDot = true;
        cd.transform.position = this.transform.position;
        cd.SetDestHole(GetCircuit().GetConnectorHoles()[holeIndex]);
        // The previous hole is set to the opposite hole, so the dot moves through the target
        // circuit in the same direction it was moving through the source.
        if (holeIndex == 0)
        {
            cd.SetPrevHole(GetCircuit().GetConnectorHoles()[1]);
        }
        else
        {
            cd.SetPrevHole(GetCircuit().GetConnectorHoles()[0]);
        }
        // Scaled-time wait.
        yield return new WaitForSeconds(0.25f);
        receivingCallDot = false;
        yield return null;
    }


    public bool IsReceivingCallDot()
    {
        return receivingCallDot;
    }
}
