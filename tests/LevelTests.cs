using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;
using Shown = HostSession.Shown;

/// <summary>
/// Playing World2Level1 ("MainLevel2D"), entered from the office's level select. A call is routed through
/// the circuit: Wire2 from its second hole to the recipient, then Wire1 from the caller to its first hole;
/// it is misrouted with Wire3 from the caller into a spare hole.
/// </summary>
public class LevelTests
{
    static HostSession Enter(string playerPrefs = null)
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        if (playerPrefs != null) File.WriteAllText(Path.Combine(dataPath, "PlayerPrefs.txt"), playerPrefs);
        HostSession host = new HostSession(dataPath);
        host.Wait(10f).TapOn("LevelW2_1").Wait(2.5f);
        return host;
    }

    /// <summary>Shows every half second until the condition holds.</summary>
    internal static List<Shown> Until(HostSession host, Func<List<Shown>, bool> done, float seconds = 60f)
    {
        for (float t = 0f; t < seconds; t += 0.5f)
        {
            List<Shown> shown = host.Show();
            if (done(shown)) return shown;
            host.Wait(0.5f);
        }
        throw new TimeoutException(host.Log);
    }

    internal static Shown Caller(List<Shown> shown)
    {
        return shown.FirstOrDefault(s => s.Name.StartsWith("CallerPortrait"));
    }

    /// <summary>Waits for a call to ring; the row (1-3) of its slot pair.</summary>
    static int Ring(HostSession host)
    {
        return Caller(Until(host, s => Caller(s) != null)).Name.Last() - '0';
    }

    internal static Shown Get(List<Shown> shown, string name)
    {
        return shown.First(s => s.Name == name);
    }

    internal static bool At(Shown a, Shown b)
    {
        return Math.Abs(a.X - b.X) < 0.05f && Math.Abs(a.Y - b.Y) < 0.05f;
    }

    static void Hold(HostSession host, string name, float seconds)
    {
        Shown s = host.Find(name);
        host.Send(FormattableString.Invariant($"drag {s.X} {s.Y} {s.X} {s.Y} {seconds}"));
    }

    /// <summary>Plugs the wire's ends into the two holes, the end for `from` last, so a call sets off only once the wire leads on.</summary>
    internal static void Join(HostSession host, string wire, string from, string to)
    {
        List<Shown> shown = host.Show();
        Shown a = Get(shown, wire + "EndA"), b = Get(shown, wire + "EndB"), f = Get(shown, from), t = Get(shown, to);
        if (At(a, t) || At(b, f)) (a, b) = (b, a);
        foreach ((Shown end, Shown hole) in new[] { (b, t), (a, f) })
        {
            if (!At(end, hole)) host.Send(FormattableString.Invariant($"drag {end.X} {end.Y} {hole.X} {hole.Y}"));
        }
    }

    static void Route(HostSession host, int row)
    {
        Join(host, "Wire2", "CircuitHoleB", "RecipientHole" + row);
        Join(host, "Wire1", "CallerHole" + row, "CircuitHoleA");
    }

    static void Misroute(HostSession host, int row)
    {
        Join(host, "Wire3", "CallerHole" + row, "SpareHole6");
    }

    /// <summary>Wires each call that rings (one on a row wired already goes by itself) until the named object shows, then lets its scene finish loading.</summary>
    static List<Shown> Play(HostSession host, Action<HostSession, int> wire, string end)
    {
        while (true)
        {
            List<Shown> shown = Until(host, s => Caller(s) != null || s.Any(x => x.Name == end));
            if (Caller(shown) == null) return host.Wait(2f).Show();
            wire(host, Caller(shown).Name.Last() - '0');
            host.Wait(18f);
        }
    }

    internal static SaveData Save(HostSession host)
    {
        return JsonConvert.DeserializeObject<SaveData>(File.ReadAllText(Path.Combine(host.DataPath, "ColdCallingSave0.ccf")));
    }

    [Fact]
    public void RoutedCallsWinTheLevelThenResultsShowAndTheSaveHoldsWhatItUnlocked()
    {
        using HostSession host = Enter();
        int row = Ring(host);
        Assert.True(At(host.Wait(1.6f).Find("CallDot(Clone)"), host.Find("CallerHole" + row)));
        Route(host, row);
        Until(host, s => s.Any(x => x.Rest.Contains("plays CallSuccess")));

        List<Shown> results = Play(host, Route, "CallsRoutedValue");
        Assert.Equal("Operation Complete", Get(results, "TitleText").Text);
        Assert.Equal("3/3", Get(results, "CallsRoutedValue").Text);
        Assert.Equal("0", Get(results, "DeathsValue").Text);
        SaveData save = Save(host);
        Assert.True(save.levelProgress[LevelID.W2_1].isBeaten);
        Assert.True(save.levelProgress[LevelID.W2_2].isUnlocked);
        Assert.Equal(OfficeID.W2, save.curOffice);
        Assert.Equal(new[] { "W2_1_Complete" }, save.levelProgress[LevelID.W2_1].objectivesProgress);
        Assert.Equal("ItemData/Switchboard/Circuits/Circuit", save.inventoryItems["W2_1_Reward"]);
        Assert.Equal(3, save.totalCallsConnected);
        Assert.Equal(3, save.bestCallStreak);

        host.TapOn("OfficeButton").Wait(3f).Find("LevelW2_1");
    }

    [Fact]
    public void LiftingAWireUnderADotFailsTheCallAndTicksTheClock()
    {
        using HostSession host = Enter();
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
    public void ThreeFailsEndInGameOverWhoseButtonGoesBackToTheOffice()
    {
        using HostSession host = Enter();
        Play(host, Misroute, "GameOverText");
        SaveData save = Save(host);
        Assert.Equal(3, save.totalCallsFailed);
        Assert.False(save.levelProgress[LevelID.W2_1].isBeaten);
        host.TapOn("OfficeButton").Wait(3f).Find("LevelW2_1");
    }

    [Fact]
    public void NoDamageModeHidesTheClockAndFailsCostNoHp()
    {
        using HostSession host = Enter("int\t1\tInitialSettingsSet\nfloat\t1\tGameSpeedMultiplier\nint\t1\tNoDamageMode\n");
        Assert.DoesNotContain(host.Show(), s => s.Name == "DamageClock");
        List<Shown> results = Play(host, Misroute, "CallsRoutedValue");
        Assert.Equal("0/0", Get(results, "CallsRoutedValue").Text);
        Assert.DoesNotContain("Starting load: GameOver", host.Quit());
    }

    [Fact]
    public void PauseFreezesEventsAndDotsAndTheSpeedButtonSpeedsThemWhileHeld()
    {
        using HostSession host = Enter();
        host.TapOn("PauseButton");
        List<Shown> shown = host.Wait(5f).Show();
        Assert.Contains(shown, s => s.Name == "PauseOverlay");
        Assert.Null(Caller(shown));
        host.TapOn("ResumeButton");
        // Held half a second, the speed button runs five seconds of level time: the first call rings.
        Hold(host, "SpeedButton", 0.5f);
        int row = Caller(host.Show()).Name.Last() - '0';

        host.Wait(1.6f);
        Route(host, row);
        host.Wait(0.5f);
        Hold(host, "PauseButton", 0.5f);
        Shown dot = host.Find("CallDot(Clone)");
        Assert.True(At(dot, host.Wait(2f).Find("CallDot(Clone)")));
        host.TapOn("ResumeButton");
        Hold(host, "SpeedButton", 0.3f);
        Shown moved = host.Find("CallDot(Clone)");
        Assert.True(Math.Abs(moved.X - dot.X) + Math.Abs(moved.Y - dot.Y) > 2f);
    }

    [Fact]
    public void RetryAfterGameOverResumesAfterTheCheckpointWithItsResults()
    {
        using HostSession host = Enter();
        Play(host, Misroute, "GameOverText");
        host.TapOn("RetryButton");
        // The first call came before the checkpoint, and the bookmark jump skips Nixon's: Bobby calls first.
        Assert.Contains("Portrait_BOBBY", host.Find("CallerPortrait" + Ring(host)).Rest);

        // The stored results carry the three fails and the death.
        List<Shown> results = Play(host, Route, "CallsRoutedValue");
        Assert.Equal("2/5", Get(results, "CallsRoutedValue").Text);
        Assert.Equal("1", Get(results, "DeathsValue").Text);
        Assert.DoesNotContain("Portrait_NIXON", host.Quit());
    }
}
