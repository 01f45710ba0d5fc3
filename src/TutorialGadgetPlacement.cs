/*
 * Runs the gadget-replacement tutorial once any cutscene has ended. It finds a circuit with a
 * gadget slot but no gadget and pauses the level to explain gadget breakage. It waits for the
 * Quick Select to open, then for an item to be placed in that slot. It closes with notes (some
 * skipped in arcade mode) and waits for the Quick Select to close before unpausing. Open and close
 * events keep a shared flag current, and the placement handler flips the flag that ends the
 * placement wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TutorialGadgetPlacement : TutorialBase
{
    /// <summary>
    /// Mirrors the Quick Select's open state through its open and close events; the waits also
    /// check IsOpen directly.
    /// </summary>
    private bool quickSelectOpened;

    private bool gadgetReplaced = false;

    private InventoryRotaryView quickSelect;
    private RALNONOSlot gadgetSlot;

    protected override IEnumerator RunTutorial_CR(bool isArcadeMode) {
        // The tutorial text is held back until no cutscene is running.
        while (CutsceneManager.CutsceneInProgress()) { yield return null; }

        quickSelect = FindObjectOfType<InventoryRotaryView>();
        quickSelect.onOpen.AddListener(OnQuickSelectOpened);
        quickSelect.onClose.AddListener(OnQuickSelectClosed);

        SwitchboardCircuit emptyCircuit = null;
        // All circuits are scanned, so the last one that has a slot but no gadget is chosen.
        foreach (SwitchboardCircuit sc in GameManager.GetSwitchboard().GetCircuits()) {
            if (sc.GetGadgetSlot() != null && sc.GetCurrentGadget() == null) {
                emptyCircuit = sc;
            }
        }

        gadgetSlot = emptyCircuit.GetGadgetSlot();

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1f, true, false);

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

        yield return oText.SetText("Each time a switchboard gadget is used, its chance of breaking rises.", true);
        yield return WaitForInput();
        yield return oText.SetText("When a gadget breaks, you can replace it with a gadget from your inventory.", true);
        yield return WaitForInput();

        yield return oText.SetText("First, tap the dial in the upper left to open your Quick Select.", true);
        yield return WaitForInput();

        oText.GoAway();

        // The wait ends if either the event flag or IsOpen reports open, so an already open Quick
        // Select passes at once.
        while (!quickSelectOpened && !quickSelect.IsOpen()) {
            yield return null;
        }

        overlayEvent.dLine = "";
        oText = CutsceneManager.SpawnOverlayText(overlayEvent);

        yield return oText.SetText("Now drag a replacement Stabilizer into the empty gadget slot.", true);
        yield return WaitForInput();

        oText.GoAway();

        // The listener is attached only after the prompt, so an earlier placement does not count.
        gadgetSlot.onItemPlaced.AddListener(OnGadgetPlaced);

        while (!gadgetReplaced) {
            yield return null;
        }

        overlayEvent.dLine = "";
        oText = CutsceneManager.SpawnOverlayText(overlayEvent);

        yield return oText.SetText("Good work.  Your replacement Stabilizer can now be used on Call Dots.", true);
        yield return WaitForInput();

        if (!isArcadeMode) {
            yield return oText.SetText("Notice the purple battery - that means this 3-charge Stabilizer has a secondary effect of speeding up any Call Dots it stabilizes.", true);
            yield return WaitForInput();

            yield return oText.SetText("More battery, but a tricky side effect.  Use your gadgets wisely!", true);
            yield return WaitForInput();
        }

        yield return oText.SetText("Finally, remember that even your own gadgets may eventually break.", true);
        yield return WaitForInput();

        if (!isArcadeMode) {
            yield return oText.SetText("Don't worry, you'll get them back after each Operation.", true);
            yield return WaitForInput();
        }

        // The close prompt depends on the event flag only. The wait below checks both sources and
        // continues once both report closed.
        if (quickSelectOpened) {
            yield return oText.SetText("Tap the center of your Quick Select dial to close the menu.", true);
            yield return WaitForInput();
        }

        while (quickSelectOpened || quickSelect.IsOpen()) {
            yield return null;
        }

        oText.GoAway();

        levelManager.SetPaused(false, false, false);

        // Both listeners are detached here; the placement listener removes itself in its handler.
        quickSelect.onOpen.RemoveListener(OnQuickSelectOpened);
        quickSelect.onClose.RemoveListener(OnQuickSelectClosed);

        yield return null;
    }

    private void OnQuickSelectOpened() {
        quickSelectOpened = true;
    }

    private void OnQuickSelectClosed() {
        quickSelectOpened = false;
    }

    /// <summary>
    /// One-shot handler: it ends the placement wait and unsubscribes from the slot.
    /// </summary>
    private void OnGadgetPlaced() {
        gadgetReplaced = true;

        gadgetSlot.onItemPlaced.RemoveListener(OnGadgetPlaced);
    }
}
