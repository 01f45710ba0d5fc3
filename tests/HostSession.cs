using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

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
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["PERSISTENT_DATA_PATH"] = DataPath;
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
