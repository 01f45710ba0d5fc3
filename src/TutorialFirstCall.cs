/*
 * Runs the first-call tutorial as a coroutine. It waits for a Call Dot, finds the active order's
 * two holes and the bridge circuit's two holes, and explains the Call Dot under a full pause. It
 * then unpauses and draws two indicators until the wiring links caller to recipient. After a
 * soft-paused explanation it points at the Fast Forward button and finishes once that button is
 * pressed or the dot is gone. The button listener is added before that wait and removed on both
 * exits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class TutorialFirstCall : TutorialBase {

    public SpeedButton speedButton;

    public string bridgeCircuitSlotName;


    private CallDot callDot;
    /// <summary>
    /// Set only by the button handler; the final wait loop reads it every frame.
    /// </summary>
    private bool speedButtonPressed = false;

    protected override IEnumerator RunTutorial_CR(bool isArcadeMode) {

        // Polls once per frame, because the Call Dot may not exist yet when the tutorial starts.
        while (!callDot) {
            callDot = FindObjectOfType<CallDot>();
            yield return null;
        }

        ConnectorHole initialHole = null;
        ConnectorHole recipHole = null;
        var csps = GameManager.GetLevelManager().GetOrderManager().GetCharacterSlotPairs();
        // Every pair is scanned without breaking, so if several pairs hold an order, the holes of
        // the last such pair are used.
        foreach (CharacterSlotPair csp in csps) {
            if (csp.GetCurrentOrder() != null) {
                initialHole = csp.initialHole;
                recipHole = csp.endHole;
            }
        }

        // The depth is recorded once and written back after each stretch below, so the indicators
        // keep this z whatever the stretch does to their position.
        arrowZPos = firstPairIndicator.transform.position.z;

        SwitchboardCircuit bridgeCircuit = switchboard.GetCircuitInSlot(bridgeCircuitSlotName);
        // The first hole is the one the first indicator links to the caller's hole. The second is
        // the one the second indicator links to the recipient's hole.
        ConnectorHole firstWireHole = bridgeCircuit.GetConnectorHoles()[0];
        ConnectorHole secondWireHole = bridgeCircuit.GetConnectorHoles()[1];

        // The last two arguments differ from the pause calls below; their meaning is defined in
        // the time utility.
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.25f, true, false);

        levelManager.SetPaused(true, false, false);

        var overlayEvent = new OverlayTextEvent() {
            dLine = "",
            speakerChar = CharacterEnum.NULL,
            size = OverlayTextBoxSize.LARGE,
            waitAfterTextTime = -1f,
            xPos = 0f,
            yPos = 50f
        };
        var oText = CutsceneManager.SpawnOverlayText(overlayEvent);

        yield return oText.SetText("This glowing circle is a Call Dot.", true);
        pointer.StartBehavior_Point(callDot.transform);
        yield return WaitForInput();

        yield return oText.SetText("The Call Dot needs to reach the character of the same color.", true);
        yield return WaitForInput();
        pointer.EndBehavior();

        yield return oText.SetText("Drag and drop the wires on the board to create a path for the Call Dot to follow.", true);
        yield return WaitForInput();

        yield return oText.SetText("Try dragging the ends of the wires to connect each of the indicated pairs of sockets.", true);
        yield return WaitForInput();

        oText.GoAway();

        // The full pause is lifted so the wires can be dragged, and a soft pause is set in its
        // place until the Fast Forward prompt is dismissed.
        levelManager.SetPaused(false, false, false);
        GameManager.GetLevelManager().SetSoftPaused(true);

        // Runs once per frame until caller and recipient are joined. Each indicator shows only
        // while its own pair is unlinked and is re-stretched every frame, so it follows the
        // current hole positions.
        while (!initialHole.IsConnectedTo(recipHole)) {

            if (!initialHole.IsConnectedTo(firstWireHole)) {
                firstPairIndicator.gameObject.SetActive(true);
                RALNONOImageUtils.StretchBetweenEnds_World(firstPairIndicator, initialHole.transform,
                                                    firstWireHole.transform, 1f);
                firstPairIndicator.transform.position = new Vector3(firstPairIndicator.transform.position.x,
                                                             firstPairIndicator.transform.position.y,
                                                             arrowZPos);
            } else {
                firstPairIndicator.gameObject.SetActive(false);
            }

            if (!recipHole.IsConnectedTo(secondWireHole)) {
                secondPairIndicator.gameObject.SetActive(true);
                RALNONOImageUtils.StretchBetweenEnds_World(secondPairIndicator, secondWireHole.transform,
                                                    recipHole.transform, 1f);
                secondPairIndicator.transform.position = new Vector3(secondPairIndicator.transform.position.x,
                                                             secondPairIndicator.transform.position.y,
                                                             arrowZPos);
            } else {
                secondPairIndicator.gameObject.SetActive(false);
            }

            yield return null;
        }

        firstPairIndicator.gameObject.SetActive(false);
        secondPairIndicator.gameObject.SetActive(false);

        // The previous box was sent away, so a fresh one is spawned from the same event with its
        // line cleared.
        overlayEvent.dLine = "";
        oText = CutsceneManager.SpawnOverlayText(overlayEvent);

        yield return oText.SetText("Good work!  The Call Dot now has a path to reach its recipient.", true);
        yield return WaitForInput();

        yield return oText.SetText("Be careful!  Lifting a wire while the Call Dot is traveling along it breaks the connection.", true);
        yield return WaitForInput();

        // The setting is stored as an int, so it is compared with the enum value cast to int.
        if (GlobalGameSettings.noDamageMode == (int)TF.False) {
            yield return oText.SetText("If that happens, the Doomsday Clock will tick one step closer to midnight...", true);
            yield return WaitForInput();
        } else {
            yield return oText.SetText("Since you're in No Damage Mode, don't sweat it!", true);
            yield return WaitForInput();
        }

        pointer.EndBehavior();

        pointer.StartBehavior_Point(speedButton.transform);
        yield return oText.SetText("Hold down the Fast Forward button to make all Call Dots move faster.", true);
        yield return WaitForInput();

        oText.GoAway();

        GameManager.GetLevelManager().SetSoftPaused(false);

        // The loop exits when the button is pressed or when the Call Dot is destroyed. Unity
        // treats a destroyed object as equal to null.
        speedButton.onInputDown.AddListener(SpeedButtonPressed);

        while (true) {
            if (speedButtonPressed || callDot == null) {
                break;
            }
            yield return null;
        }
        // The handler detaches itself only when pressed, so this removal covers the case where the
        // dot vanished first.
        speedButton.onInputDown.RemoveListener(SpeedButtonPressed);

        pointer.EndBehavior();

        // The completed flag is set only after the whole sequence has played.
        completed = true;

        yield return null;
    }

    /// <summary>
    /// One-shot handler: it records the press and unsubscribes so later presses are ignored.
    /// </summary>
    private void SpeedButtonPressed() {
        speedButtonPressed = true;

        speedButton.onInputDown.RemoveListener(SpeedButtonPressed);
    }
}
