using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static HostSession;

/// <summary>
/// Playing World2Level1 ("MainLevel2D"), entered from the office's level select. A call is routed through
/// the circuit: Wire2 from its second hole to the recipient, then Wire1 from the caller to its first hole;
/// it is misrouted with Wire3 from the caller into a spare hole.
/// </summary>
public class LevelTests
{
    /// <summary>Waits for a call to ring; the row (1-3) of its slot pair.</summary>
    static int Ring(HostSession host)
    {
        return Caller(host.Until(s => Caller(s) != null)).Name.Last() - '0';
    }

    static void Route(HostSession host, int row)
    {
        host.Join("Wire2", "CircuitHoleB", "RecipientHole" + row);
        host.Join("Wire1", "CallerHole" + row, "CircuitHoleA");
    }

    static void Misroute(HostSession host, int row)
    {
        host.Join("Wire3", "CallerHole" + row, "SpareHole6");
    }

    /// <summary>Wires each call that rings (one on a row wired already goes by itself) until the named object shows, then lets its scene finish loading.</summary>
    static List<Shown> Play(HostSession host, Action<HostSession, int> wire, string end)
    {
        while (true)
        {
            List<Shown> shown = host.Until(s => Caller(s) != null || s.Any(x => x.Name == end));
            if (Caller(shown) == null) return host.Wait(2f).Show();
            wire(host, Caller(shown).Name.Last() - '0');
            host.Wait(18f);
        }
    }

    [Fact]
    public void RoutedCallsWinTheLevelThenResultsShowAndTheOfficeAndTheNextLaunchHoldWhatItUnlocked()
    {
        string dataPath;
        using (HostSession host = Enter("W2_1"))
        {
            dataPath = host.DataPath;
            int row = Ring(host);
            Assert.True(At(host.Wait(1.6f).Find("CallDot(Clone)"), host.Find("CallerHole" + row)));
            Route(host, row);
            host.Until(s => s.Any(x => x.Rest.Contains("plays CallSuccess")));

            List<Shown> results = Play(host, Route, "CallsRoutedValue");
            Assert.Equal("Operation Complete", Get(results, "TitleText").Text);
            Assert.Equal("3/3", Get(results, "CallsRoutedValue").Text);
            Assert.Equal("0", Get(results, "DeathsValue").Text);
            SaveData save = host.Save();
            Assert.True(save.levelProgress[LevelID.W2_1].isBeaten);
            Assert.True(save.levelProgress[LevelID.W2_2].isUnlocked);
            Assert.Equal(OfficeID.W2, save.curOffice);
            Assert.Equal(new[] { "W2_1_Complete" }, save.levelProgress[LevelID.W2_1].objectivesProgress);
            Assert.Equal(3, save.totalCallsConnected);
            Assert.Equal(3, save.bestCallStreak);

            // Back in the office, the door puzzle is active and the reward lies in the drawer.
            List<Shown> office = host.TapOn("OfficeButton").Wait(3f).Show();
            Assert.Contains(office, s => s.Name == "PanelCover");
            Assert.True(At(Get(office, "Item_Office_NoteLeft"), Get(office, "DrawerSlot1")));
            host.Quit();
        }

        // The next launch starts from the autosave the level wrote.
        using (HostSession host = new HostSession(dataPath))
        {
            List<Shown> office = host.Wait(2.5f).Show();
            Assert.Contains("plays SolvingAMystery", Get(office, "RALNONOMusicManager").Rest);
            Assert.Contains(office, s => s.Name == "BeatenW2_1");
            Assert.Contains(office, s => s.Name == "Item_Office_NoteLeft");
            Assert.DoesNotContain("Create blank save", host.Quit());
        }
    }

    [Fact]
    public void WinningABeatenLevelAgainKeepsThePuzzleItUnlockedSolved()
    {
        string dataPath = NewDataPath();
        WriteSave(dataPath, 0, save =>
        {
            save.isEmpty = false;
            save.levelProgress[LevelID.W2_1].isBeaten = true;
            save.puzzleStates[PuzzleID.P2_1] = PuzzleState.SOLVED;
        });
        using HostSession host = new HostSession(dataPath);
        host.Wait(10f).TapOn("LevelW2_1").Wait(2.5f);
        Assert.Equal("3/3", Get(Play(host, Route, "CallsRoutedValue"), "CallsRoutedValue").Text);
        Assert.Equal(PuzzleState.SOLVED, host.Save().puzzleStates[PuzzleID.P2_1]);
    }

    [Fact]
    public void LiftingAWireUnderADotFailsTheCallAndTicksTheClock()
    {
        using HostSession host = Enter("W2_1");
        int row = Ring(host);
        host.Wait(1.6f);
        Route(host, row);
        List<Shown> shown = host.Wait(1f).Show();
        Shown hand = Get(shown, "MinuteHandSprite");
        Shown end = shown.First(s => s.Name.StartsWith("Wire1End") && At(s, Get(shown, "CallerHole" + row)));
        host.Tap(end.X, end.Y);

        shown = host.Show();
        Assert.DoesNotContain(shown, s => s.Name == "CallDot(Clone)" || s.Name.StartsWith("CallerPortrait"));
        Assert.Contains("plays CallFail", Get(shown, "SoundEffectPlayer").Rest);
        Assert.True(At(hand, Get(shown, "MinuteHandSprite")));
        // The clock ticks a second later.
        shown = host.Wait(1.2f).Show();
        Assert.False(At(hand, Get(shown, "MinuteHandSprite")));
        Assert.Contains(shown, s => s.Name == "ClockEffect(Clone)");
    }

    [Fact]
    public void ThreeFailsEndInGameOverWhoseRetryResumesAfterTheCheckpointWithItsResults()
    {
        using HostSession host = Enter("W2_1");
        Play(host, Misroute, "GameOverText");
        SaveData save = host.Save();
        Assert.Equal(3, save.totalCallsFailed);
        Assert.False(save.levelProgress[LevelID.W2_1].isBeaten);
        host.TapOn("RetryButton");
        // The first call came before the checkpoint, and the bookmark jump skips Nixon's: Bobby calls first.
        Assert.Contains("Portrait_BOBBY", host.Find("CallerPortrait" + Ring(host)).Rest);

        // The stored results carry the three fails and the death.
        List<Shown> results = Play(host, Route, "CallsRoutedValue");
        Assert.Equal("2/5", Get(results, "CallsRoutedValue").Text);
        Assert.Equal("1", Get(results, "DeathsValue").Text);
        Assert.DoesNotContain("Portrait_NIXON", host.Quit());
    }

    /// <summary>Whether the wire's end at that point shows its plugged-in sprite.</summary>
    static bool Plugged(List<Shown> shown, float x, float y)
    {
        return shown.Any(s => s.Name == "Plug" && s.X == x && s.Y == y && s.Rest.Contains("sprite WirePlug") && !s.Rest.Contains("WirePlugLoose"));
    }

    [Fact]
    public void AnEndPulledPastTheWiresReachPopsTheOtherEndOnlyWhileItIsHeldThere()
    {
        using HostSession host = Enter("W2_1");
        // Wire1 rests in spare holes 1 and 2, 20 units its reach: let go just past it, the other end stays in.
        host.Drag(-4.5f, -3.5f, 17f, -3.5f).Wait(1f);
        Assert.True(Plugged(host.Show(), -6f, -3.5f));
        // Held past its reach for a second, the other end pops out.
        host.Drag(14f, -3.5f, 18f, -3.5f, 1f).Wait(0.5f);
        Assert.False(Plugged(host.Show(), -6f, -3.5f));
    }

    [Fact]
    public void NoDamageModeHidesTheClockAndFailsCostNoHp()
    {
        using HostSession host = Enter("W2_1", "int\t1\tInitialSettingsSet\nfloat\t1\tGameSpeedMultiplier\nint\t1\tNoDamageMode\n");
        Assert.DoesNotContain(host.Show(), s => s.Name == "DamageClock");
        List<Shown> results = Play(host, Misroute, "CallsRoutedValue");
        Assert.Equal("0/0", Get(results, "CallsRoutedValue").Text);
        Assert.DoesNotContain("Starting load: GameOver", host.Quit());
    }

    [Fact]
    public void PauseFreezesEventsDotsAndAnimationsAndTheSpeedButtonSpeedsThemWhileHeld()
    {
        using HostSession host = Enter("W2_1");
        host.TapOn("PauseButton");
        List<Shown> shown = host.Wait(5f).Show();
        Assert.Contains(shown, s => s.Name == "PauseOverlay");
        Assert.Contains("animation held", Get(shown, "RoomLight").Rest);
        Assert.Null(Caller(shown));
        host.TapOn("ResumeButton");
        Assert.Null(Get(host.Show(), "RoomLight"));
        // Held half a second, the speed button runs five seconds of level time: the first call rings.
        host.Hold("SpeedButton", 0.5f);
        int row = Caller(host.Show()).Name.Last() - '0';

        host.Wait(1.6f);
        Route(host, row);
        host.Wait(0.5f);
        host.Hold("PauseButton", 0.5f);
        Shown dot = host.Find("CallDot(Clone)");
        Assert.True(At(dot, host.Wait(2f).Find("CallDot(Clone)")));
        host.TapOn("ResumeButton");
        host.Hold("SpeedButton", 0.3f);
        Shown moved = host.Find("CallDot(Clone)");
        Assert.True(Math.Abs(moved.X - dot.X) + Math.Abs(moved.Y - dot.Y) > 2f);
    }
}
