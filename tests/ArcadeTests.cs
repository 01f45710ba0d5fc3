using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static LevelTests;
using Shown = HostSession.Shown;

/// <summary>
/// Arcade mode: World2Endless, entered from the office's level select, runs the waves of its arcade data
/// World2Arcade: one plain call, then distorted calls, one at a time, opened by the distortion tutorial
/// (routed through the circuit in CircuitSlot2); calls from JFK or Bobby to LBJ or Nixon; the quick select
/// dial filled with the wave's gadgets.
/// </summary>
public class ArcadeTests
{
    /// <summary>Waits for a call; its row, once its characters are seen to come from the pools.</summary>
    static int Ring(HostSession host)
    {
        List<Shown> shown = Until(host, s => Caller(s) != null);
        int row = Caller(shown).Name.Last() - '0';
        Assert.Matches("Portrait_(JFK|BOBBY)", Get(shown, "CallerPortrait" + row).Rest);
        Assert.Matches("Portrait_(LBJ|NIXON)", Get(shown, "RecipientPortrait" + row).Rest);
        return row;
    }

    static void Drag(HostSession host, Shown from, Shown to)
    {
        host.Send(FormattableString.Invariant($"drag {from.X} {from.Y} {to.X} {to.Y}"));
    }

    [Fact]
    public void WavesAdvanceAsCallsAreRoutedAndTheThirdFailEndsInTheArcadeSummary()
    {
        using HostSession host = new HostSession();
        host.Wait(10f).TapOn("LevelW2_E").Wait(2.5f);
        // The first wave's plain calls, wired straight across and put back once routed, until the second
        // wave's distorted call rings and its tutorial starts.
        int row, score = 0;
        while (true)
        {
            Assert.Equal("Score: " + score, host.Find("ScoreText").Text);
            row = Ring(host);
            if (host.Wait(2f).Show().Any(s => s.Name == "DistortionParticle(Clone)")) break;
            Join(host, "Wire1", "CallerHole" + row, "RecipientHole" + row);
            Until(host, s => Get(s, "ScoreText").Text == "Score: " + (score + 1));
            Join(host, "Wire1", "SpareHole1", "SpareHole2");
            score++;
        }
        Until(host, s => s.Any(x => x.Text == "See the white spark orbiting this Call Dot?  That's a Distortion particle."));
        for (int i = 0; i < 3; i++) host.Tap(0f, 0f).Wait(4f);

        // A stabilizer from the dial into the empty circuit; the empty dial slot takes the new wave's gadget.
        List<Shown> shown = host.TapOn("QuickSelectDial").Show();
        Shown dialSlot = Get(shown, "QuickSelect1"), circuitSlot = Get(shown, "GadgetSlot");
        Assert.Equal(3, shown.Count(s => s.Name == "Item_Stabilizer"));
        Drag(host, dialSlot, circuitSlot);
        Join(host, "Wire2", "CircuitHoleB", "RecipientHole" + row);
        Join(host, "Wire1", "CallerHole" + row, "CircuitHoleA");
        host.Wait(4f).Tap(0f, 0f);
        shown = Until(host, s => Get(s, "ScoreText").Text == "Score: " + (score + 1));
        Assert.Contains(shown, s => s.Name == "Item_Stabilizer" && At(s, circuitSlot));
        Assert.Contains(shown, s => s.Name == "Item_SpeedStabilizer" && At(s, dialSlot));

        // Calls into a spare hole fail until the third ends the run.
        while (true)
        {
            shown = Until(host, s => Caller(s) != null || s.Any(x => x.Name == "TitleText"));
            if (shown.Any(x => x.Name == "TitleText")) break;
            Join(host, "Wire1", "CallerHole" + (Caller(shown).Name.Last() - '0'), "SpareHole1");
            host.Wait(5f);
        }
        shown = host.Wait(2f).Show();
        Assert.Equal("Arcade Mode Summary", Get(shown, "TitleText").Text);
        Assert.Equal((score + 1).ToString(), Get(shown, "CallsRoutedValue").Text);
        Assert.Equal(3, Save(host).totalCallsFailed);
    }
}
