using System.Collections.Generic;
using System.Linq;
using Xunit;
using static HostSession;

/// <summary>
/// Arcade mode: World2Endless, entered from the office's level select, runs the waves of its arcade data
/// World2Arcade: one plain call, then distorted calls opened by the distortion tutorial (routed through
/// the circuit in CircuitSlot2), then the last wave's distorted call, which repeats; calls from JFK or
/// Bobby to LBJ or Nixon; the quick select dial filled with the wave's gadgets. A call placed as a wave
/// ends rings in the next one.
/// </summary>
public class ArcadeTests
{
    /// <summary>Waits for a call; its row, once its characters are seen to come from the pools.</summary>
    static int Ring(HostSession host)
    {
        List<Shown> shown = host.Until(s => Caller(s) != null);
        int row = Caller(shown).Name.Last() - '0';
        Assert.Matches("Portrait_(JFK|BOBBY)", Get(shown, "CallerPortrait" + row).Rest);
        Assert.Matches("Portrait_(LBJ|NIXON)", Get(shown, "RecipientPortrait" + row).Rest);
        return row;
    }

    /// <summary>Wires the call on the row through the circuit.</summary>
    static HostSession ThroughTheCircuit(HostSession host, int row)
    {
        return host.Join("Wire2", "CircuitHoleB", "RecipientHole" + row).Join("Wire1", "CallerHole" + row, "CircuitHoleA");
    }

    [Fact]
    public void WavesAdvanceAsCallsAreRoutedTheLastRepeatsAndTheThirdFailEndsInTheArcadeSummary()
    {
        using HostSession host = Enter("W2_E");
        // The plain calls, wired straight across and put back once routed, until the second wave's distorted
        // call rings and its tutorial starts.
        int row, score = 0;
        while (true)
        {
            Assert.Equal("Score: " + score, host.Find("ScoreText").Text);
            row = Ring(host);
            if (host.Wait(2f).Show().Any(s => s.Name == "DistortionParticle(Clone)")) break;
            host.Join("Wire1", "CallerHole" + row, "RecipientHole" + row).Until(s => Get(s, "ScoreText").Text == "Score: " + (score + 1));
            host.Join("Wire1", "SpareHole1", "SpareHole2");
            score++;
        }
        host.Until(s => s.Any(x => x.Text == "See the white spark orbiting this Call Dot?  That's a Distortion particle."));
        for (int i = 0; i < 3; i++) host.Tap(0f, 0f).Wait(4f);

        // A stabilizer from the dial into the empty circuit; the empty dial slot takes the new wave's gadget.
        List<Shown> shown = host.TapOn("QuickSelectDial").Show();
        Shown dialSlot = Get(shown, "QuickSelect1"), circuitSlot = Get(shown, "GadgetSlot");
        Assert.Equal(3, shown.Count(s => s.Name == "Item_Stabilizer"));
        host.Drag(dialSlot.X, dialSlot.Y, circuitSlot.X, circuitSlot.Y);
        ThroughTheCircuit(host, row).Wait(4f).Tap(0f, 0f).Until(s => Get(s, "ScoreText").Text == "Score: " + (score + 1));
        shown = host.Show();
        Assert.Contains(shown, s => s.Name == "Item_Stabilizer" && At(s, circuitSlot));
        Assert.Contains(shown, s => s.Name == "Item_SpeedStabilizer" && At(s, dialSlot));

        // The last wave's call; once it is routed, the wave starts again.
        ThroughTheCircuit(host, Ring(host)).Until(s => Get(s, "ScoreText").Text == "Score: " + (score + 2));

        // Calls into a spare hole fail until the third ends the run.
        while (true)
        {
            shown = host.Until(s => Caller(s) != null || s.Any(x => x.Name == "TitleText"));
            if (shown.Any(x => x.Name == "TitleText")) break;
            host.Join("Wire1", "CallerHole" + (Caller(shown).Name.Last() - '0'), "SpareHole1").Wait(5f);
        }
        shown = host.Wait(2f).Show();
        Assert.Equal("Arcade Mode Summary", Get(shown, "TitleText").Text);
        Assert.Equal((score + 2).ToString(), Get(shown, "CallsRoutedValue").Text);
        Assert.Equal(3, host.Save().totalCallsFailed);
    }
}
