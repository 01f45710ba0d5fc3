/*
 * Drives the game from text: Main fixes the culture, registers the scenes, builds the first one,
 * then reads standard input one line at a time until input ends, a "quit" line arrives or the game
 * asks to quit. Each line goes to Run, which turns it into simulated touches, a key press or plain
 * frame steps on Engine, or into a Show listing. Show prints every active object that is visible,
 * sounding, held or touchable.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part with the stand-in. It registers the scenes and prefabs, builds the
/// first scene, then runs frames for the commands read from standard input (see README.md).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Both the default for new threads and the current thread use the invariant culture, so
        // numbers read and printed with a '.' decimal point on any machine locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.RegisterAll();
        FirstScene.Build();
        string line;
        // The quit request is checked before each read, so a quit raised during a command stops
        // the loop without waiting for more input.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries merges runs of
            // spaces, so a blank line gives zero parts and is skipped.
            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            if (parts[0] == "quit") break;
            try
            {
                // Only input mistakes are turned into "unknown command": a missing argument
                // (IndexOutOfRangeException), a bad number (FormatException) or an unknown key
                // name (ArgumentException from Enum.Parse). Any other exception ends the program.
                Run(parts);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("unknown command: " + line);
            }
            // Output is flushed after every command, so whatever reads it sees each reply before
            // the next line is sent.
            Console.Out.Flush();
        }
        return 0;
    }

    static float F(string s)
    {
        // Parsing always uses the invariant culture, so "0.5" reads as a half on any locale; bad
        // text throws FormatException.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Run(string[] p)
    {
        switch (p[0])
        {
            case "tap":
                // A tap is a drag of zero seconds to the same point: frames rounds to 0, so the
                // move loop never runs.
                Drag(new Vector2(F(p[1]), F(p[2])), new Vector2(F(p[1]), F(p[2])), 0f);
                break;
            case "drag":
                // The sixth argument is optional; without it the drag lasts half a second.
                Drag(new Vector2(F(p[1]), F(p[2])), new Vector2(F(p[3]), F(p[4])), p.Length > 5 ? F(p[5]) : 0.5f);
                break;
            case "key":
                // Key names match KeyCode members in any letter case, so "space" works as well as
                // "Space".
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true));
                Engine.Step();
                Engine.Step();
                break;
            case "wait":
                Engine.Run(F(p[1]));
                break;
            case "show":
                Show();
                break;
            default:
                // An unknown word throws FormatException so Main reports it like any other bad
                // line.
                throw new FormatException();
        }
    }

    /// <summary>A touch down at one point, moved (or held) to the other over the seconds, then lifted.</summary>
    static void Drag(Vector2 from, Vector2 to, float seconds)
    {
        Input.TouchDown(0, from);
        Engine.Step();
        // For example, if FrameTime were 1/60 s, a 0.5 s drag rounds to 30 moves.
        int frames = Mathf.RoundToInt(seconds / Engine.FrameTime);
        for (int i = 1; i <= frames && !Application.quitRequested; i++)
        {
            // Step i of frames moves a fraction i/frames of the way, so the last loop step lands
            // exactly on the end point.
            Input.TouchMove(0, Vector2.Lerp(from, to, (float)i / frames));
            Engine.Step();
        }
        // This final move reaches the end point even when the loop was skipped (a tap) or cut
        // short by a quit request.
        Input.TouchMove(0, to);
        Input.TouchUp(0);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Each active object that shows a text or an image, holds its animation, plays a sound or takes touches: name, position, text.</summary>
    static void Show()
    {
        // GetComponentsInChildren skips inactive objects by default, and it includes the root
        // itself.
        foreach (GameObject root in Engine.RootObjects())
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                GameObject go = t.gameObject;
                StringBuilder what = new StringBuilder();
                foreach (Component c in go.GetComponents<Component>())
                {
                    switch (c)
                    {
                        // Newlines are escaped so each object's report stays on one output line.
                        case TMP_Text tmp when tmp.enabled && tmp.color.a > 0f && tmp.text != string.Empty:
                            what.Append(" text \"" + tmp.text.Replace("\n", "\\n") + "\"");
                            break;
                        case Text txt when txt.enabled && txt.color.a > 0f && txt.text != string.Empty:
                            what.Append(" text \"" + txt.text.Replace("\n", "\\n") + "\"");
                            break;
                        case Image img when img.enabled && img.color.a > 0f:
                            what.Append(" image " + (img.sprite != null ? img.sprite.name : "blank"));
                            break;
                        case SpriteRenderer sr when sr.enabled && sr.color.a > 0f:
                            what.Append(" sprite " + (sr.sprite != null ? sr.sprite.name : "blank"));
                            break;
                        case AudioSource src when src.isPlaying:
                            what.Append(string.Format(CultureInfo.InvariantCulture, " plays {0} {1:0.##}", src.clip.name, src.volume));
                            break;
                        // An Animator counts as held only while it is disabled.
                        case Animator anim when !anim.enabled:
                            what.Append(" animation held");
                            break;
                        case RALNONOTouchRegistree _:
                        case Button _:
                        case Toggle _:
                            what.Append(" touch");
                            break;
                    }
                }
                // Objects with nothing to report are left out of the listing.
                if (what.Length == 0) continue;
                Vector3 pos = t.position;
                // "0.##" keeps at most two decimals and drops trailing zeros, so a position of
                // (1.5, -2) prints as "(1.5, -2)".
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}){3}", go.name, pos.x, pos.y, what));
            }
        }
        // This fixed last line marks where a listing ends.
        Console.WriteLine("end show");
    }
}
