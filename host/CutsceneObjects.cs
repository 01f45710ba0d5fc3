/*
 * Builds the cutscene layer as one root object with a canvas. The canvas holds transparent dim and
 * black overlays, four portrait slots, a dialogue panel with its box, text and tap prompt, and a
 * photograph panel; manager components are then added to the root and wired to those parts. Each
 * part is created before the component whose setup lambda captures it, so the statement order
 * matters. Slot returns each finished PortraitSlot, and the outer slot on each side also becomes
 * DialogueManager's default portrait.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The persistent cutscene object "CutsceneCanvasParent" (tag CutsceneManager) and its canvas: the
/// dialogue panel and box, portrait slots, photograph panel, dim and black images.
/// </summary>
public static class CutsceneObjects
{
    public static void Build()
    {
        GameObject root = Make.Root("CutsceneCanvasParent", 0f, 0f, "CutsceneManager");
        GameObject canvas = Make.UI(root, "CutsceneCanvas", 0f, 0f, 20f, 12f);
        // Sorting order 20 is below the movie canvas (50) and the load canvas (100) that
        // FirstScene builds, so those draw over cutscenes.
        Make.Add<Canvas>(canvas, c => c.sortingOrder = 20);

        // The dim and black images start at alpha 0 and ignore raycasts, so while invisible they
        // never block touches on the cutscene below.
        Image dim = Make.Image(canvas, "PauseDimBG", 0f, 0f, 20f, 12f, new Color(0f, 0f, 0f, 0f));
        dim.raycastTarget = false;
        Image black = Make.Image(canvas, "CutsceneBlackScreen", 0f, 0f, 20f, 12f, new Color(0f, 0f, 0f, 0f));
        black.raycastTarget = false;

        // Index 0 on each side is the outer slot (x ±6.5) and index 1 the inner one (±3.5); the
        // right side mirrors the left.
        PortraitSlot[] left = { Slot(canvas, "LeftPortrait1", -6.5f), Slot(canvas, "LeftPortrait2", -3.5f) };
        PortraitSlot[] right = { Slot(canvas, "RightPortrait1", 6.5f), Slot(canvas, "RightPortrait2", 3.5f) };
        PortraitManager portraits = Make.Add<PortraitManager>(Make.Child(canvas, "PortraitManager"), p =>
        {
            p.leftSlots = left;
            p.rightSlots = right;
        });

        // The panel is placed at y -8, the same as its offscreenYPos, so it starts hidden and
        // slides between 0 (middle) and -3.5 (bottom) at lerpSpeed 30.
        GameObject panelObj = Make.UI(canvas, "DialoguePanel", 0f, -8f, 14f, 3f);
        DialoguePanel panel = Make.Add<DialoguePanel>(panelObj, p =>
        {
            p.offscreenYPos = -8f;
            p.middleOfScreenYPos = 0f;
            p.bottomOfScreenYPos = -3.5f;
            p.lerpSpeed = 30f;
        });
        GameObject boxObj = Make.UI(panelObj, "DialogueBox", 0f, 0f, 14f, 3f);
        Image boxBorder = Make.Add<Image>(boxObj, i => i.sprite = Make.Sprite("DialogueBoxBorder"));
        Make.Add<AudioSource>(boxObj);
        Animator waveform = Make.Add<Animator>(Make.UI(boxObj, "Waveform", 0f, 1.4f, 6f, 0.3f));
        // Maps the PlayWaveform trigger to the DialogueWaveformPlay state on this animator.
        waveform.triggerStates["PlayWaveform"] = "DialogueWaveformPlay";
        GameObject textObj = Make.UI(boxObj, "DialogueText", 0f, 0f, 13f, 2.5f);
        Make.Add<TextMeshProUGUI>(textObj, t => t.raycastTarget = false);
        Make.Add<RALNONOTextBox>(textObj);
        DialogueBox box = Make.Add<DialogueBox>(boxObj, b =>
        {
            // waveformAnim is set through Make.Set by its string name, so that string must keep
            // matching the DialogueBox member.
            Make.Set(b, "waveformAnim", waveform);
            // The border image is registered as one of the box's whiteParts.
            b.whiteParts.Add(boxBorder);
        });
        // The tap prompt sits at the panel's lower right and is handed only to DialogueManager.
        Animator tapToContinue = Make.Add<Animator>(Make.UI(panelObj, "TapToContinue", 6.5f, -1f, 0.5f, 0.5f));

        // Like the dialogue panel, the photo starts at its offscreen y (9) and lerps down to 1.
        GameObject photoObj = Make.UI(canvas, "PhotographPanel", 0f, 9f, 8f, 6f);
        Image photo = Make.Add<Image>(photoObj, i => i.raycastTarget = false);
        PhotographPanel photoPanel = Make.Add<PhotographPanel>(photoObj, p =>
        {
            p.photoImg = photo;
            p.offscreenYPos = 9f;
            p.onscreenYPos = 1f;
            p.lerpSpeed = 30f;
        });

        Make.Add<CutsceneManager>(root, c =>
        {
            // The canvas got its Canvas at the top of Build, so this lookup finds a component.
            c.cutsceneCanvas = canvas.GetComponent<Canvas>();
            Make.Set(c, "pauseDimBG", dim);
            Make.Set(c, "blackScreen", black);
        });
        Make.Add<DialogueManager>(root, d =>
        {
            d.dialogueBox = box;
            // The outer slots, left[0] and right[0], supply the default portraits.
            d.leftPortrait = left[0].myPortrait;
            d.rightPortrait = right[0].myPortrait;
            d.portraitManager = portraits;
            d.dialoguePanel = panel;
            d.tapToContinueAnim = tapToContinue;
            d.defaultCharTime = 0.03f;
            d.timeBetweenLines = 0.2f;
            d.timeBeforeTextWrite = 0.1f;
            d.timeBeforeBoxAppears = 0.1f;
            d.inputFreezeTime = 0.3f;
            d.boxColorLerpDuration = 0.2f;
            // PhotographManager below receives this same PhotographPanel instance.
            d.photographPanel = photoPanel;
        });
        Make.Add<PhotographManager>(root, p => p.photoPanel = photoPanel);
        Make.Add<CutsceneSoundClipManager>(root);
        Make.Add<CutsceneMusicManager>(root);
        Make.Add<TVScreenManager>(root);
    }

    /// <summary>A portrait slot below the screen, holding its portrait (a rig is put under it per character).</summary>
    static PortraitSlot Slot(GameObject canvas, string name, float x)
    {
        // The slot starts at y -9, its offscreenYPos, so portraits begin below the screen; the
        // portrait child has the slot's 3×5 size.
        GameObject slotObj = Make.UI(canvas, name, x, -9f, 3f, 5f);
        GameObject portraitObj = Make.UI(slotObj, "Portrait", 0f, 0f, 3f, 5f);
        Image img = Make.Add<Image>(portraitObj, i =>
        {
            // The portrait and its flicker overlay start as transparent white and ignore raycasts.
            i.color = new Color(1f, 1f, 1f, 0f);
            i.raycastTarget = false;
        });
        Image flicker = Make.Image(portraitObj, "Flicker", 0f, 0f, 3f, 5f, new Color(1f, 1f, 1f, 0f));
        flicker.raycastTarget = false;
        DialoguePortrait portrait = Make.Add<DialoguePortrait>(portraitObj, p =>
        {
            p.portraitImg = img;
            p.flickerImg = flicker;
        });
        return Make.Add<PortraitSlot>(slotObj, s =>
        {
            s.offscreenYPos = -9f;
            s.middleOfScreenYPos = 0f;
            s.lerpSpeed = 30f;
            s.myPortrait = portrait;
        });
    }
}
