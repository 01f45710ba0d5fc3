using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static HostSession;

/// <summary>
/// Gadgets in World2Level2 (stabilizers on circuits 1 and 2, teleporters on 3 and 4; its first four calls
/// JFK to LBJ with one distortion), the quick select dial and the power outage in World2Level3 (circuit 2
/// empty, a speed stabilizer in the dial; after the first call the outage, then a checkpoint). A route
/// names the circuit holes a call passes, "C2A" being circuit 2's first hole; Wire1, Wire2... join them.
/// </summary>
public class GadgetTests
{
    /// <summary>Waits for a call to ring and wires its route, the last wire first, so the dot sets off once all lead on.</summary>
    static void Call(HostSession host, params string[] route)
    {
        char row = Caller(host.Until(s => Caller(s) != null)).Name.Last();
        string[] holes = route.Prepend("CallerHole" + row).Append("RecipientHole" + row).ToArray();
        for (int i = holes.Length / 2 - 1; i >= 0; i--) host.Join("Wire" + (i + 1), holes[2 * i], holes[2 * i + 1]);
    }

    static Shown Dot(List<Shown> shown)
    {
        return Get(shown, "CallDot(Clone)");
    }

    static void Dialogue(HostSession host, string line)
    {
        host.Until(s => s.Any(x => x.Name == "DialogueText" && x.Text == line));
        host.Tap(0f, 0f);
    }

    /// <summary>Turns the generator's crank half a turn, back and forth, the times given.</summary>
    static void Crank(HostSession host, int times)
    {
        Shown handle = host.Find("CrankHandle");
        for (int i = 0; i < times; i++)
        {
            float side = i % 2 == 0 ? -0.8f : 0.8f;
            host.Drag(handle.X + side, handle.Y + 0.3f, handle.X - side, handle.Y + 0.3f);
        }
    }

    static float[] Powers(string log)
    {
        return Regex.Matches(log, @"SwitchboardPower: ([\d.]+)").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    [Fact]
    public void StabilizerTakesADistortionPerChargeFailsWhileRechargingAndBreaksOnItsThirdUse()
    {
        using HostSession host = Enter("W2_2");
        Call(host, "C1A", "C1B");
        Assert.True(host.Succeeds());
        Call(host, "C1A", "C1B");
        Assert.True(host.Succeeds());
        // Its two charges spent, it recharges for 25 seconds: the next call keeps its distortion.
        Call(host, "C1A", "C1B");
        Assert.False(host.Succeeds());
        Call(host, "C1A", "C1B");
        Assert.True(host.Succeeds());
        // The third use made the break certain: circuit 1's stabilizer leaves its slot and is gone two seconds later.
        Assert.Equal(2.5f, Assert.Single(host.Wait(2.5f).Show(), s => s.Name == "Item_Stabilizer").X);
    }

    [Fact]
    public void TeleporterSendsTheDotOnFromTheOtherTeleporter()
    {
        using HostSession host = Enter("W2_2");
        // No wire leads on from circuit 3: only from circuit 4 can the dot reach the recipient.
        Call(host, "C1A", "C1B", "C3A", "C4B");
        Assert.True(host.Succeeds());
    }

    [Fact]
    public void SpeedStabilizerDraggedFromTheOpenDialIntoTheEmptySlotStabilizesAndSpeedsTheDot()
    {
        using HostSession host = Enter("W2_3");
        Assert.DoesNotContain(host.Show(), s => s.Name == "Item_SpeedStabilizer" && s.Y < 5f);
        host.TapOn("QuickSelectDial");
        List<Shown> shown = host.Show();
        Shown item = shown.First(s => s.Name == "Item_SpeedStabilizer"), slot = shown.Where(s => s.Name == "GadgetSlot").ElementAt(1);
        host.Drag(item.X, item.Y, slot.X, slot.Y);
        host.TapOn("QuickSelectDial");
        Assert.DoesNotContain(host.Show(), s => s.Name.StartsWith("QuickSelect") && s.Y < 5f && s.Name != "QuickSelectDial");

        Call(host, "C2A", "C2B");
        Shown dot = null;
        for (int i = 0; i < 600 && (dot == null || dot.Y != 2f || dot.X < 1.75f || dot.X > 2.2f); i++) dot = Dot(host.Wait(0.05f).Show());
        // Across the circuit at twice the dot's two units a second.
        Assert.InRange(Dot(host.Wait(0.2f).Show()).X - dot.X, 0.75f, 0.85f);
        Assert.True(host.Succeeds());
    }

    [Fact]
    public void PowerOutageUnpowersTheGadgetsAndTheCrankPowersThemBack()
    {
        using HostSession host = Enter("W2_3");
        Call(host, "C1A", "C1B");
        Assert.True(host.Succeeds());
        Dialogue(host, "The power's out! The board is going dark.");
        Dialogue(host, "Crank that generator to keep the gadgets running.");
        Call(host, "C1A", "C1B");
        Assert.False(host.Succeeds());
        Assert.Equal(0f, Powers(host.Log).Last());
        // The next call waits at its caller's hole.
        List<Shown> shown = host.Show();
        Shown end = shown.First(s => s.Name.StartsWith("Wire1End") && s.X == -6.5f), spare = shown.First(s => s.Name == "SpareHole1");
        host.Drag(end.X, end.Y, spare.X, spare.Y);

        // Powered again, the drained stabilizer recharges for 25 seconds while the board drains slowly.
        Crank(host, 6);
        host.Wait(25.5f).Show();
        float[] powers = Powers(host.Log);
        Assert.True(powers.Max() > 15f && powers.Last() < powers.Max() && powers.Last() > 0f);
        Call(host, "C1A", "C1B");
        Assert.True(host.Succeeds());
    }

    [Fact]
    public void RetryAfterGameOverBringsTheOutageBackWithoutItsDialogue()
    {
        using HostSession host = Enter("W2_3");
        Call(host);
        Assert.False(host.Succeeds());
        Dialogue(host, "The power's out! The board is going dark.");
        Dialogue(host, "Crank that generator to keep the gadgets running.");
        Call(host);
        Assert.False(host.Succeeds());
        Call(host);
        host.Until(s => s.Any(x => x.Name == "RetryButton"));
        host.Wait(2f).TapOn("RetryButton");

        host.Until(s => s.Any(x => x.Name == "Generator(Clone)"));
        string retried = host.Log.Substring(host.Log.LastIndexOf("Starting load: MainLevel2D"));
        Assert.Equal(0f, Powers(retried).Last());
        // The dialogue panel stays parked below the screen.
        Assert.DoesNotContain(host.Wait(3f).Show(), s => s.Name == "DialogueText" && s.Y > -8f);
        Crank(host, 1);
        host.Show();
        Assert.True(Powers(host.Log).Last() > 0f);
    }
}
