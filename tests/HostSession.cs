using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

/// <summary>
/// Runs the host (the game's start) as its own process, with its saves and settings in a folder of the
/// test's own, and talks to it through standard input and output as a player's device would.
/// </summary>
public sealed class HostSession : IDisposable
{
    public readonly string DataPath;
    readonly Process process;
    readonly List<string> output = new List<string>();
    readonly object gate = new object();

    public HostSession(string dataPath = null)
    {
        DataPath = dataPath ?? NewDataPath();
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment[UnityEngine.Application.PersistentDataPathVariable] = DataPath;
        process = Process.Start(info);
        process.OutputDataReceived += (s, e) =>
        {
            if (e.Data == null) return;
            lock (gate)
            {
                output.Add(e.Data);
                System.Threading.Monitor.PulseAll(gate);
            }
        };
        process.BeginOutputReadLine();
    }

    /// <summary>A new folder for saves and settings, holding these settings (PlayerPrefs.txt lines) if given.</summary>
    public static string NewDataPath(string playerPrefs = null)
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        if (playerPrefs != null) File.WriteAllText(Path.Combine(dataPath, "PlayerPrefs.txt"), playerPrefs);
        return dataPath;
    }

    /// <summary>Writes into the slot's save file a new game that the edit changed.</summary>
    public static void WriteSave(string dataPath, int slot, Action<SaveData> edit)
    {
        SaveData save = new SaveData();
        edit(save);
        File.WriteAllText(Path.Combine(dataPath, "ColdCallingSave" + slot + ".ccf"), JsonConvert.SerializeObject(save));
    }

    /// <summary>The slot's save file as the game last wrote it.</summary>
    public SaveData Save(int slot = 0)
    {
        return JsonConvert.DeserializeObject<SaveData>(File.ReadAllText(Path.Combine(DataPath, "ColdCallingSave" + slot + ".ccf")));
    }

    /// <summary>Boots with the settings given, lets the opening titles end and enters the level ("W2_1") from the office's level select.</summary>
    public static HostSession Enter(string level, string playerPrefs = null)
    {
        HostSession host = new HostSession(NewDataPath(playerPrefs));
        host.Wait(10f).TapOn("Level" + level).Wait(2.5f);
        return host;
    }

    /// <summary>Sends one command line (tap, drag, key, wait).</summary>
    public HostSession Send(string command)
    {
        process.StandardInput.WriteLine(command);
        process.StandardInput.Flush();
        return this;
    }

    public HostSession Wait(float seconds)
    {
        return Send(string.Format(CultureInfo.InvariantCulture, "wait {0}", seconds));
    }

    public HostSession Tap(float x, float y)
    {
        return Send(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", x, y));
    }

    /// <summary>A touch moved from one point to the other over the seconds; the same point twice holds it there.</summary>
    public HostSession Drag(float x1, float y1, float x2, float y2, float seconds = 0.5f)
    {
        return Send(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3} {4}", x1, y1, x2, y2, seconds));
    }

    /// <summary>Holds a touch on the shown object with this name for the seconds.</summary>
    public HostSession Hold(string name, float seconds)
    {
        Shown s = Find(name);
        return Drag(s.X, s.Y, s.X, s.Y, seconds);
    }

    /// <summary>Everything the host printed so far.</summary>
    public string Log
    {
        get { lock (gate) return string.Join("\n", output); }
    }

    /// <summary>What is on screen: one line an object, as `show` prints it.</summary>
    public List<Shown> Show()
    {
        int start;
        lock (gate) start = output.Count;
        Send("show");
        lock (gate)
        {
            DateTime deadline = DateTime.Now.AddSeconds(60);
            while (!output.Skip(start).Contains("end show"))
            {
                if (DateTime.Now > deadline || process.HasExited) throw new TimeoutException("no `show` answer:\n" + string.Join("\n", output));
                System.Threading.Monitor.Wait(gate, 500);
            }
            return output.Skip(start).TakeWhile(l => l != "end show").Select(Shown.Parse).Where(s => s != null).ToList();
        }
    }

    /// <summary>The first shown object with this name.</summary>
    public Shown Find(string name)
    {
        Shown found = Show().FirstOrDefault(s => s.Name == name);
        if (found == null) throw new InvalidOperationException(name + " is not shown:\n" + Log);
        return found;
    }

    /// <summary>Taps the shown object with this name.</summary>
    public HostSession TapOn(string name)
    {
        Shown s = Find(name);
        return Tap(s.X, s.Y);
    }

    /// <summary>Shows every half second until the condition holds.</summary>
    public List<Shown> Until(Func<List<Shown>, bool> done, float seconds = 60f)
    {
        for (float t = 0f; t < seconds; t += 0.5f)
        {
            List<Shown> shown = Show();
            if (done(shown)) return shown;
            Wait(0.5f);
        }
        throw new TimeoutException(Log);
    }

    /// <summary>The first shown object with this name, or null.</summary>
    public static Shown Get(List<Shown> shown, string name)
    {
        return shown.FirstOrDefault(s => s.Name == name);
    }

    /// <summary>The portrait of a caller whose call rings, or null; its name ends in its row (1-3).</summary>
    public static Shown Caller(List<Shown> shown)
    {
        return shown.FirstOrDefault(s => s.Name.StartsWith("CallerPortrait"));
    }

    public static bool At(Shown a, Shown b)
    {
        return Math.Abs(a.X - b.X) < 0.05f && Math.Abs(a.Y - b.Y) < 0.05f;
    }

    /// <summary>A board hole: its shown name, or "C2A" for the second circuit's first hole (B the second).</summary>
    public static Shown Hole(List<Shown> shown, string name)
    {
        if (Regex.IsMatch(name, "^C[1-4][AB]$")) return shown.Where(s => s.Name == "CircuitHole" + name[2]).ElementAt(name[1] - '1');
        return Get(shown, name);
    }

    /// <summary>Plugs the wire's ends into the two holes, the end for `from` last, so a call sets off only once the wire leads on.</summary>
    public HostSession Join(string wire, string from, string to, float seconds = 0.5f)
    {
        List<Shown> shown = Show();
        Shown a = Get(shown, wire + "EndA"), b = Get(shown, wire + "EndB"), f = Hole(shown, from), t = Hole(shown, to);
        if (At(a, t) || At(b, f)) (a, b) = (b, a);
        foreach ((Shown end, Shown hole) in new[] { (b, t), (a, f) })
        {
            if (!At(end, hole)) Drag(end.X, end.Y, hole.X, hole.Y, seconds);
        }
        return this;
    }

    /// <summary>Whether the call under way succeeds: once its dot shows, the success sound comes and not the fail sound.</summary>
    public bool Succeeds()
    {
        Until(s => Get(s, "CallDot(Clone)") != null);
        return Until(s => s.Any(x => x.Rest.Contains("plays CallSuccess") || x.Rest.Contains("plays CallFail"))).Any(s => s.Rest.Contains("plays CallSuccess"));
    }

    /// <summary>Whether the host ends by itself (the game quit) within the seconds.</summary>
    public bool Ended(float seconds)
    {
        return process.WaitForExit((int)(seconds * 1000));
    }

    /// <summary>Ends the session (as at the end of input) and waits for the host to exit.</summary>
    public string Quit()
    {
        Send("quit");
        process.StandardInput.Close();
        process.WaitForExit(60000);
        process.WaitForExit();
        return Log;
    }

    public void Dispose()
    {
        if (!process.HasExited)
        {
            try { process.Kill(); } catch (InvalidOperationException) { }
        }
        process.Dispose();
    }

    public sealed class Shown
    {
        static readonly Regex Line = new Regex(@"^(.+?) \((-?[\d.]+), (-?[\d.]+)\)(.*)$");
        public string Name;
        public float X, Y;
        public string Rest;

        public string Text
        {
            get
            {
                Match m = Regex.Match(Rest, "text \"(.*?)\"(?: |$)");
                return m.Success ? m.Groups[1].Value : null;
            }
        }

        public static Shown Parse(string line)
        {
            Match m = Line.Match(line);
            if (!m.Success) return null;
            return new Shown
            {
                Name = m.Groups[1].Value,
                X = float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
                Y = float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture),
                Rest = m.Groups[4].Value,
            };
        }
    }
}
