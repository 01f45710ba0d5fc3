/*
 * Runs the quantum-call tutorial, but only while a quantum call is in progress. Otherwise it
 * yields once and never sets completed. It explains the call under a pause, then records whichever
 * caller, Kennedy or Johnson, the player wires to Khrushchev first. After showing that caller's
 * preview it waits for the other one to be wired. Finally it re-enables the quantum call manager's
 * speed button and ends on a Fast Forward press or when the Call Dot is gone.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TutorialQuantumCall : TutorialBase
{
    /// <summary>
    /// Holes for the two possible callers and the recipient; the tutorial reads their connections
    /// every frame.
    /// </summary>
    [SerializeField]
    private ConnectorHole jfkHole;
    [SerializeField]
    private ConnectorHole lbjHole;
    [SerializeField]
    private ConnectorHole khrushchevHole;

    [SerializeField]
    private SpeedButton speedButton;

    /// <summary>
    /// Screen position used for every text box after the first wiring choice.
    /// </summary>
    [SerializeField]
    private Vector2 alternateLocation;

    private bool acceptSpeedButton = false;
    private bool speedButtonPressed = false;

    protected override IEnumerator RunTutorial_CR(bool isArcadeMode) {
        if (GameManager.GetLevelManager().GetQuantumCallManager().IsQuantumCallInProgress()) {
            // Captured before the cutscene wait, so the final loop can detect when this dot is
            // destroyed.
            CallDot callDot = FindObjectOfType<CallDot>();

            while (CutsceneManager.CutsceneInProgress()) {
                yield return null;
            }

            // Fast Forward stays off for the quantum call until the player has seen both previews.
            GameManager.GetLevelManager().GetQuantumCallManager().SetAcceptSpeedButton(false);

            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2f, true, false);

            levelManager.SetPaused(true, false, true);

            var overlayEvent = new OverlayTextEvent {
                dLine = "",
                speakerChar = CharacterEnum.NULL,
                size = OverlayTextBoxSize.LARGE,
                waitAfterTextTime = -1f,
                xPos = 0f,
                yPos = 50f
            };
            var oText = CutsceneManager.SpawnOverlayText(overlayEvent);

            yield return oText.SetText("This is a Quantum Call.  The caller could be either Kennedy or Johnson -- that's up to you.", true);
            yield return WaitForInput();

            yield return oText.SetText("First, use your wires to create a path from one of the callers to Khrushchev.", true);
            yield return WaitForInput();

            oText.GoAway();

            levelManager.SetPaused(false, false, false);

            // Polled once per frame. Kennedy is checked first, so if both callers link to
            // Khrushchev in the same frame, Kennedy counts as the first choice.
            bool choseKennedyFirst = false;

            while (true) {
                if (jfkHole.IsConnectedTo(khrushchevHole)) {
                    choseKennedyFirst = true;
                    break;
                } else if (lbjHole.IsConnectedTo(khrushchevHole)) {
                    choseKennedyFirst = false;
                    break;
                }

                yield return null;
            }

            overlayEvent.dLine = "";
            // These offsets stay set on the shared event, so every later box spawns at the
            // alternate location.
            overlayEvent.xPos = alternateLocation.x;
            overlayEvent.yPos = alternateLocation.y;

            // Unlike the first delay, this one passes false as its second argument.
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2f, false, false);

            oText = CutsceneManager.SpawnOverlayText(overlayEvent);

            if (choseKennedyFirst) {
                yield return oText.SetText("This is a preview of what Kennedy will talk about in the upcoming conversation.", true);
                yield return WaitForInput();

                yield return oText.SetText("Now try connecting Johnson to see what he'll say.", true);
                yield return WaitForInput();
            } else {
                yield return oText.SetText("This is a preview of what Johnson will talk about in the upcoming conversation.", true);
                yield return WaitForInput();

                yield return oText.SetText("Now try connecting Kennedy to see what he'll say.", true);
                yield return WaitForInput();
            }

            oText.GoAway();

            // Waits for the caller not chosen first, so both previews get shown.
            if (choseKennedyFirst) {
                while (!lbjHole.IsConnectedTo(khrushchevHole)) { yield return null; }
            } else {
                while (!jfkHole.IsConnectedTo(khrushchevHole)) { yield return null; }
            }

            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2f, false, false);

            overlayEvent.dLine = "";

            oText = CutsceneManager.SpawnOverlayText(overlayEvent);

            yield return oText.SetText("Now that you've seen each preview, choose which conversation you'd like to listen in on.", true);
            yield return WaitForInput();

            yield return oText.SetText("Once you've connected the person you want, press the Fast Forward button to route the call.", true);
            yield return WaitForInput();

            oText.GoAway();

            acceptSpeedButton = true;

            GameManager.GetLevelManager().GetQuantumCallManager().SetAcceptSpeedButton(true);

            pointer.StartBehavior_Point(speedButton.transform);

            // As in the first-call tutorial, the wait ends on a press or when the captured dot is
            // destroyed. Unity treats a destroyed object as equal to null.
            speedButton.onInputDown.AddListener(SpeedButtonPressed);

            while (true) {
                if (speedButtonPressed || callDot == null) {
                    break;
                }
                yield return null;
            }
            // Covers the exit where the dot vanished before any press, since the handler only
            // detaches itself when pressed.
            speedButton.onInputDown.RemoveListener(SpeedButtonPressed);

            pointer.EndBehavior();

            completed = true;
        }

        yield return null;
    }
    
    /// <summary>
    /// One-shot handler: it records the press and unsubscribes from the button.
    /// </summary>
    private void SpeedButtonPressed() {
        speedButtonPressed = true;

        speedButton.onInputDown.RemoveListener(SpeedButtonPressed);
    }
}
