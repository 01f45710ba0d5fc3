/*
 * Plays World2Level4 through a scripted host session, driving it with taps, wire joins, holds and
 * drags and checking what is shown after each. The first test covers only the opening cutscene at
 * a raised text speed. The second runs helper steps in a fixed order, each waiting for its own
 * first line, so a skipped or reordered step leaves the next waiting on text that never comes.
 * Helpers that route a call end with Tidy. A second class loads a cutscene file directly and
 * checks how its sub-events and flags are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static HostSession;

/// <summary>
/// World2Level4 ("MainLevel2D" from the office's "LevelW2_4"): its opening cutscene, the tutorials, the
/// movie events and the quantum call. Taps to go on land on an empty spot of the board.
/// </summary>
public class CutsceneTests
{
    /// <summary>
    /// True when any shown object has exactly this name and this whole text, so a line still being
    /// typed does not match yet.
    /// </summary>
    static bool Says(List<Shown> shown, string name, string text)
    {
        return shown.Any(s => s.Name == name && s.Text == text);
    }

    /// <summary>Waits for the whole text, then taps to go on.</summary>
    static List<Shown> Read(HostSession host, string name, string text)
    {
        // Returns what was shown on the frame the line became complete, so callers can check other
        // objects there, such as the call row or the pointer.
        List<Shown> shown = host.Until(s => Says(s, name, text));
        host.Tap(0f, 0f);
        return shown;
    }

    /// <summary>
    /// Both coordinates must be within 0.05 of the target; a head at (-6.48, 1.02) is near (-6.5,
    /// 1), and one at (-6.4, 1) is not.
    /// </summary>
    static bool Near(Shown a, float x, float y)
    {
        return Math.Abs(a.X - x) < 0.05f && Math.Abs(a.Y - y) < 0.05f;
    }

    /// <summary>Puts the wires back in their spare holes, so the next call finds no way ready.</summary>
    static void Tidy(HostSession host)
    {
        // Wire i goes into spare holes 2i-1 and 2i: wire 1 into holes 1 and 2, wire 2 into 3 and
        // 4, wire 3 into 5 and 6.
        for (int i = 1; i <= 3; i++) host.Join("Wire" + i, "SpareHole" + (2 * i - 1), "SpareHole" + (2 * i), 0.1f);
    }

    static int CallRow(List<Shown> shown)
    {
        // Reads the last character of the caller object's name as a digit; a name ending in '2'
        // gives '2' - '0' = 2. Only one trailing digit is read, so a row of 10 would give 0.
        return Caller(shown).Name.Last() - '0';
    }

    /// <summary>
    /// Passes the opening's three lines and the photograph without the first test's checks, so the
    /// following steps start at the first call's tutorial.
    /// </summary>
    static void PassOpening(HostSession host)
    {
        Read(host, "DialogueText", "Operator, keep this line open. Moscow is listening.");
        Read(host, "DialogueText", "Look at this, Mister President.");
        // The photograph waits at (0, 1) for a tap of its own, which Read cannot give because it
        // waits for text.
        host.Until(s => Near(Get(s, "PhotographPanel"), 0f, 1f));
        host.Tap(0f, 0f);
        Read(host, "DialogueText", "Get me Lyndon.");
    }

    [Fact]
    public void TheOpeningCutsceneTypesItsLinesMovesPortraitsShowsThePhotoAndWaitsForTapsWithTheLevelPaused()
    {
        // At text speed 3, a short line is typed before input is accepted again.
        using HostSession host = Enter("W2_4", "int\t1\tInitialSettingsSet\nfloat\t3\tTextSpeedMultiplier\nfloat\t1\tMusicVolumeMultiplier\n"
            + "float\t0.8\tSoundEffectVolumeMultiplier\nfloat\t1\tGameSpeedMultiplier\n");
        // This is taken on the first frame the dialogue text exists, so the line is still partly
        // typed.
        List<Shown> shown = host.Until(s => Get(s, "DialogueText") != null);
        string typed = Get(shown, "DialogueText").Text;
        // xUnit takes the expected start first, so this checks that the full line begins with the
        // typed text; the next check makes the typed text a proper prefix.
        Assert.StartsWith(typed, "Operator, keep this line open. Moscow is listening.");
        Assert.NotEqual("Operator, keep this line open. Moscow is listening.", typed);
        Assert.Contains("plays TenseTheme 0.8", Get(shown, "RALNONOMusicManager").Rest);
        Assert.Contains("plays Voice_JFK", Get(shown, "SoundEffectPlayer").Rest);
        // JFK came in on the left, Khrushchev on the right, over the dim.
        Assert.Contains(shown, s => s.Name == "Head" && Near(s, -6.5f, 1f));
        Assert.Contains(shown, s => s.Name == "Head" && Near(s, 6.5f, 1f));
        Assert.Contains(shown, s => s.Name == "PauseDimBG");

        // Each line waits for a tap, and so does the photograph; the level is paused: its first call (due
        // a second after the cutscene's) does not ring.
        shown = host.Wait(5f).Show();
        Assert.True(Says(shown, "DialogueText", "Operator, keep this line open. Moscow is listening."));
        Assert.DoesNotContain(shown, s => s.Name.StartsWith("CallerPortrait"));
        host.Tap(0f, 0f);
        Read(host, "DialogueText", "Look at this, Mister President.");
        shown = host.Until(s => Near(Get(s, "PhotographPanel"), 0f, 1f));
        Assert.Contains("image OvalOfficePhoto", Get(shown, "PhotographPanel").Rest);
        // Five seconds later the panel is still at (0, 1), so it stays until tapped.
        Assert.True(Near(Get(host.Wait(5f).Show(), "PhotographPanel"), 0f, 1f));
        host.Tap(0f, 0f);

        // The sound, the overlay text, the photo going and Khrushchev leaving before the last line.
        shown = host.Wait(0.3f).Show();
        // This is taken 0.3 s after the photograph tap, so the boom must start almost at once.
        Assert.Contains("plays DramaticBoom", Get(shown, "SoundEffectPlayer").Rest);
        shown = host.Until(s => Says(s, "DialogueText", "Get me Lyndon."));
        Assert.Contains(shown, s => s.Name == "OverlayText" && s.Text == "October 1962");
        // By the time the last line is complete, the panel has moved from y = 1 to y = 9.
        Assert.True(Near(Get(shown, "PhotographPanel"), 0f, 9f));
        Assert.Contains(shown, s => s.Name == "Head" && Near(s, -6.5f, 1f));
        // A Head on the right may remain only at y ≤ -8, so this holds whether Khrushchev's
        // portrait was removed or moved down.
        Assert.DoesNotContain(shown, s => s.Name == "Head" && s.X > 0f && s.Y > -8f);
        // One second later the last line is still shown: it also waits for a tap.
        Assert.True(Says(host.Wait(1f).Show(), "DialogueText", "Get me Lyndon."));

        // The last tap ends it: portraits and box go, and the level runs again (the first call rings).
        host.Tap(0f, 0f);
        shown = host.Until(s => Caller(s) != null);
        Assert.DoesNotContain(shown, s => s.Name == "Head" || s.Name == "PauseDimBG");
        // After the cutscene ends, the dialogue box sits below y = -7.
        Assert.True(Get(shown, "DialogueBox").Y < -7f);
    }

    /// <summary>The indicator is stretched between the two holes (it sits halfway).</summary>
    static void AssertBetween(List<Shown> shown, string indicator, string a, string b)
    {
        // The indicator must be within 0.05 of the two holes' midpoint; holes at (-6.5, 1) and
        // (-2.5, 2) put it at (-4.5, 1.5).
        Shown p = Hole(shown, a), q = Hole(shown, b);
        Assert.True(Near(Get(shown, indicator), (p.X + q.X) / 2f, (p.Y + q.Y) / 2f), indicator + " not between " + a + " and " + b);
    }

    static void FirstCall(HostSession host)
    {
        List<Shown> shown = Read(host, "OverlayText", "This glowing circle is a Call Dot.");
        // InRange is inclusive, so the overlay's y must lie from -5 to 5.
        Assert.InRange(Get(shown, "OverlayText").Y, -5f, 5f);
        int row = CallRow(shown);
        Shown dot = Get(shown, "CallDot(Clone)");
        Assert.True(Near(Get(shown, "TutorialPointer"), dot.X, dot.Y));
        Read(host, "OverlayText", "The Call Dot needs to reach the character of the same color.");
        Read(host, "OverlayText", "Drag and drop the wires on the board to create a path for the Call Dot to follow.");
        Read(host, "OverlayText", "Try dragging the ends of the wires to connect each of the indicated pairs of sockets.");

        // The pairs to join: the caller with the circuit's first hole, its second hole with the recipient.
        shown = host.Until(s => Get(s, "PairIndicator2") != null);
        AssertBetween(shown, "PairIndicator1", "CallerHole" + row, "C1A");
        AssertBetween(shown, "PairIndicator2", "C1B", "RecipientHole" + row);
        host.Join("Wire1", "CallerHole" + row, "C1A");
        // After the first join only the first indicator is gone, so indicators clear one at a time
        // as their own pair is joined.
        shown = host.Show();
        Assert.Null(Get(shown, "PairIndicator1"));
        Assert.NotNull(Get(shown, "PairIndicator2"));
        host.Join("Wire2", "C1B", "RecipientHole" + row);

        Read(host, "OverlayText", "Good work!  The Call Dot now has a path to reach its recipient.");
        Assert.Null(Get(host.Show(), "PairIndicator2"));
        Read(host, "OverlayText", "Be careful!  Lifting a wire while the Call Dot is traveling along it breaks the connection.");
        Read(host, "OverlayText", "If that happens, the Doomsday Clock will tick one step closer to midnight...");
        shown = Read(host, "OverlayText", "Hold down the Fast Forward button to make all Call Dots move faster.");
        // The pointer stands at (5, -4.2) for the speed button; the quantum step checks the same
        // spot.
        Assert.True(Near(Get(shown, "TutorialPointer"), 5f, -4.2f));

        // Still pointing until the button is pressed.
        shown = host.Wait(0.5f).Show();
        Assert.Null(Get(shown, "OverlayText"));
        Assert.NotNull(Get(shown, "TutorialPointer"));
        // The button is held for 0.3 s, after which the pointer must be gone.
        host.Hold("SpeedButton", 0.3f);
        Assert.Null(Get(host.Show(), "TutorialPointer"));
        Assert.True(host.Succeeds());
        // Tidy runs only after Succeeds has returned true, so the wires leave the route once the
        // call has been judged.
        Tidy(host);
    }

    /// <summary>The news, then the teaser with its dialogue, each from its movie event, the level paused.</summary>
    static void Movies(HostSession host)
    {
        // The news theme and the dim show that the news plays with the level paused.
        List<Shown> shown = host.Until(s => Get(s, "NewsText") != null);
        Assert.Contains("plays NewsTheme", Get(shown, "RALNONOMusicManager").Rest);
        Assert.NotNull(Get(shown, "PauseDimBG"));
        // The news ends on this line; the teaser then follows, and NewsText must be gone by then.
        host.Until(s => Says(s, "NewsText", "More on this story as it develops."));
        shown = host.Until(s => Get(s, "TeaserPicture") != null);
        Assert.Null(Get(shown, "NewsText"));
        Read(host, "DialogueText", "Switchboard. Who is calling on a line that was cut years ago?");
        Read(host, "DialogueText", "Young man, I have a call to place.");
        Read(host, "DialogueText", "Put me through to the future.");
        // The teaser picture and the dim must both go before the next step waits for the
        // distortion tutorial.
        host.Until(s => Get(s, "TeaserPicture") == null && Get(s, "PauseDimBG") == null);
    }

    static void Distortion(HostSession host)
    {
        // The row is read from what was shown when the tutorial's first line completed, before its
        // tap.
        int row = CallRow(Read(host, "OverlayText", "See the white spark orbiting this Call Dot?  That's a Distortion particle."));
        Read(host, "OverlayText", "If a distorted Call Dot reaches its recipient, the call will fail!");
        Read(host, "OverlayText", "You must pass the Call Dot through a Stabilizer gadget to remove the distortion particle.");
        List<Shown> shown = host.Until(s => Get(s, "PairIndicator2") != null);
        AssertBetween(shown, "PairIndicator1", "CallerHole" + row, "C2A");
        AssertBetween(shown, "PairIndicator2", "C2B", "RecipientHole" + row);
        // A way through the first circuit, which has no stabilizer, does not do: the call stays held.
        host.Join("Wire1", "CallerHole" + row, "C1A");
        host.Join("Wire2", "C1B", "RecipientHole" + row);
        shown = host.Wait(1f).Show();
        Assert.NotNull(Get(shown, "PairIndicator1"));
        // A second after the wrong route is joined, indicator 1 remains and the call dot is still
        // at x = -6.5 on its caller's row.
        Assert.True(Near(Get(shown, "CallDot(Clone)"), -6.5f, Get(shown, "CallerHole" + row).Y));
        host.Join("Wire1", "CallerHole" + row, "C2A");
        host.Join("Wire2", "C2B", "RecipientHole" + row);
        shown = Read(host, "OverlayText", "Stabilizers will lose energy when used.  The gadget's red lights indicate how many charges are left.");
        // For the message about charges, the pointer moves to (2.5, 2).
        Assert.True(Near(Get(shown, "TutorialPointer"), 2.5f, 2f));
        Assert.True(host.Succeeds());
        Tidy(host);
    }

    static void DoubleDistortion(HostSession host)
    {
        int row = CallRow(Read(host, "OverlayText", "This Call Dot has two Distortion particles orbiting it."));
        Read(host, "OverlayText", "Stabilizer gadgets only remove one distortion at a time, so this Call Dot needs to pass through twice.");
        Read(host, "OverlayText", "Create a path that passes through two Stabilizer gadgets.");
        // Through the left stabilizer, then the right one.
        List<Shown> shown = host.Until(s => Get(s, "PairIndicator3") != null);
        AssertBetween(shown, "PairIndicator1", "CallerHole" + row, "C3A");
        AssertBetween(shown, "PairIndicator3", "C3B", "C2A");
        AssertBetween(shown, "PairIndicator2", "C2B", "RecipientHole" + row);
        host.Join("Wire1", "CallerHole" + row, "C3A");
        host.Join("Wire3", "C3B", "C2A");
        // With wires 1 and 3 placed, indicator 2 still shows; it clears only when its own pair is
        // joined.
        Assert.NotNull(Get(host.Show(), "PairIndicator2"));
        host.Join("Wire2", "C2B", "RecipientHole" + row);
        Assert.True(host.Succeeds());
        Tidy(host);
    }

    /// <summary>JFK (row 1) or LBJ (row 2) to Khrushchev; each wired caller's teaser shows by its row; LBJ is chosen.</summary>
    static void Quantum(HostSession host)
    {
        List<Shown> shown = Read(host, "DialogueText", "Who speaks for America today?");
        Assert.Contains("Portrait_JFK", Get(shown, "CallerPortrait1").Rest);
        Assert.Contains("Portrait_LBJ", Get(shown, "CallerPortrait2").Rest);
        Assert.Contains("Portrait_KHRUSHCHEV", Get(shown, "RecipientPortrait1").Rest);
        Read(host, "OverlayText", "This is a Quantum Call.  The caller could be either Kennedy or Johnson -- that's up to you.");
        Read(host, "OverlayText", "First, use your wires to create a path from one of the callers to Khrushchev.");
        host.Join("Wire3", "CallerHole1", "RecipientHole1");
        // Joining caller 1 to recipient 1 shows Kennedy's preview at (0, 3.3); caller 2 later
        // shows Johnson's at (0, 1.3) and removes Kennedy's.
        shown = host.Until(s => Says(s, "OverlayText", "About those missiles in Cuba..."));
        Assert.Contains(shown, s => s.Text == "About those missiles in Cuba..." && Near(s, 0f, 3.3f));
        Read(host, "OverlayText", "This is a preview of what Kennedy will talk about in the upcoming conversation.");
        Read(host, "OverlayText", "Now try connecting Johnson to see what he'll say.");
        // Not submitted yet: the speed button waits for both previews.
        host.Hold("SpeedButton", 0.3f);
        // Wire 3 moves from caller 1 to caller 2, so Johnson is wired last; the save's choice of
        // LBJ at the end follows from this.
        host.Join("Wire3", "CallerHole2", "RecipientHole1");
        shown = host.Until(s => Says(s, "OverlayText", "Let me tell you about Texas..."));
        Assert.Contains(shown, s => s.Text == "Let me tell you about Texas..." && Near(s, 0f, 1.3f));
        Assert.DoesNotContain(shown, s => s.Text == "About those missiles in Cuba...");
        Read(host, "OverlayText", "Now that you've seen each preview, choose which conversation you'd like to listen in on.");
        shown = Read(host, "OverlayText", "Once you've connected the person you want, press the Fast Forward button to route the call.");
        Assert.NotNull(Get(shown, "CallDot(Clone)"));
        // Before the tap that routes the call, the pointer returns to the speed button at (5,
        // -4.2).
        Assert.True(Near(host.Until(s => Get(s, "TutorialPointer") != null).First(s => s.Name == "TutorialPointer"), 5f, -4.2f));
        host.TapOn("SpeedButton");
        // Johnson's side plays.
        shown = Read(host, "DialogueText", "Nikita, come down to the ranch and we'll settle this over barbecue.");
        // Once the conversation plays, the call dot, the pointer and the caller portraits are all
        // gone.
        Assert.DoesNotContain(shown, s => s.Name == "CallDot(Clone)" || s.Name == "TutorialPointer" || s.Name.StartsWith("CallerPortrait"));
        Read(host, "DialogueText", "Only if I may bring my shoe.");
        // Touch comes back once the cutscene has cleared its portraits.
        host.Until(s => !s.Any(x => x.Name == "Head"));
        Tidy(host.Wait(0.2f));
    }

    /// <summary>The spare speed stabilizer goes from the quick select dial into the first circuit's empty slot.</summary>
    static void GadgetPlacement(HostSession host)
    {
        Read(host, "OverlayText", "Each time a switchboard gadget is used, its chance of breaking rises.");
        Read(host, "OverlayText", "When a gadget breaks, you can replace it with a gadget from your inventory.");
        Read(host, "OverlayText", "First, tap the dial in the upper left to open your Quick Select.");
        host.Wait(0.5f).TapOn("QuickSelectDial");
        Read(host, "OverlayText", "Now drag a replacement Stabilizer into the empty gadget slot.");
        // Waits for the overlay to close before dragging; First throws if no Item_SpeedStabilizer
        // is shown.
        Shown item = host.Until(s => Get(s, "OverlayText") == null).First(s => s.Name == "Item_SpeedStabilizer");
        // The item is dropped at (-2.5, 2), the first circuit's empty gadget slot, and must then
        // sit there.
        host.Drag(item.X, item.Y, -2.5f, 2f);
        Assert.True(Near(host.Find("Item_SpeedStabilizer"), -2.5f, 2f));
        Read(host, "OverlayText", "Good work.  Your replacement Stabilizer can now be used on Call Dots.");
        Read(host, "OverlayText", "Notice the purple battery - that means this 3-charge Stabilizer has a secondary effect of speeding up any Call Dots it stabilizes.");
        Read(host, "OverlayText", "More battery, but a tricky side effect.  Use your gadgets wisely!");
        Read(host, "OverlayText", "Finally, remember that even your own gadgets may eventually break.");
        Read(host, "OverlayText", "Don't worry, you'll get them back after each Operation.");
        Read(host, "OverlayText", "Tap the center of your Quick Select dial to close the menu.");
        host.Wait(0.5f).TapOn("QuickSelectDial");
        // Half a second after the dial is closed, no overlay text remains.
        Assert.Null(Get(host.Wait(0.5f).Show(), "OverlayText"));
    }

    [Fact]
    public void LevelFoursTutorialsFinishAsThePlayerDoesWhatTheyAskItsMoviesPlayAndItsQuantumChoiceIsCountedOnceBeaten()
    {
        using HostSession host = Enter("W2_4");
        PassOpening(host);
        FirstCall(host);
        Movies(host);
        Distortion(host);
        DoubleDistortion(host);
        Quantum(host);
        GadgetPlacement(host);

        // The last call goes through the stabilizer just placed, and the level is beaten.
        int row = CallRow(host.Until(s => Caller(s) != null));
        host.Join("Wire1", "CallerHole" + row, "C1A");
        host.Join("Wire2", "C1B", "RecipientHole" + row);
        Assert.Equal("4/4", Get(host.Until(s => Get(s, "CallsRoutedValue") != null), "CallsRoutedValue").Text);
        SaveData save = host.Save();
        // levelProgress is keyed by LevelID and quantumCallChoices by CharacterEnum; Johnson was
        // wired last, so LBJ has 1 and JFK 0.
        Assert.True(save.levelProgress[LevelID.W2_4].isBeaten);
        Assert.Equal(1, save.quantumCallChoices[CharacterEnum.LBJ]);
        Assert.Equal(0, save.quantumCallChoices[CharacterEnum.JFK]);
    }
}

/// <summary>
/// Reads a cutscene file directly through FileManager, with no host session.
/// </summary>
public class CutsceneFileTests
{
    [Fact]
    public void TheCutsceneLoaderReadsSubEventsByTypeNameAndKeepsUnsetDefaults()
    {
        CutsceneEvent cutscene = FileManager.LoadCutsceneDataFromJSON("OvalOfficeCutscene");
        // IsType fails unless the element's runtime type is exactly DialogueEvent, so sub-events
        // must be built by their type name and not as the base class.
        DialogueEvent dialogue = Assert.IsType<DialogueEvent>(cutscene.cutsceneSubEvents[0]);
        Assert.Equal(CharacterEnum.JFK, dialogue.dialogueLines[0].speakerChar);
        // textCharTime is checked only as being below -100, which the test's name calls a kept
        // unset default, and not for an exact value.
        Assert.True(dialogue.dialogueLines[0].textCharTime < -100f);
        Assert.Equal("PhoneRing", Assert.IsType<SoundClipEvent>(cutscene.cutsceneSubEvents[1]).clipName);
        Assert.True(cutscene.clearPortraitsAfterward && cutscene.unpauseAfterward && cutscene.keepScreenDarkened);
    }
}
