/*
 * Drives the opening titles through two launches that share one data folder. The first launch
 * starts with no save, so it plays the movie to its end and ignores taps; saving then writes the
 * seen flag into slot 0's file. The second launch reads that flag: a first tap shows a skip prompt
 * for a limited window, and a second tap within it ends the movie. Loading the autosave replays
 * the titles, which still count as seen.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class MovieTests
{
    /// <summary>
    /// Flattens shown objects to name plus trailing state and drops coordinates, so assertions can
    /// match text such as "MovieImage(Clone) image CityNight" wherever it sits.
    /// </summary>
    static string Shown(List<HostSession.Shown> shown)
    {
        return string.Join("\n", shown.Select(s => s.Name + s.Rest));
    }

    [Fact]
    public void OpeningTitlesPlayOnFirstStartAndOnceSeenTwoTapsSkipThem()
    {
        string dataPath;
        // No data path is given, so the host starts on a new empty folder, and that is why taps
        // cannot skip here.
        using (HostSession host = new HostSession())
        {
            dataPath = host.DataPath;
            host.Wait(3f);
            string early = Shown(host.Show());
            Assert.Contains("MovieImage(Clone) image CityNight", early);
            Assert.Contains("MovieText(Clone) text \"Washington", early);
            // Three seconds in, the text line is only partly shown.
            Assert.DoesNotContain("never sleeps", early);

            // Not yet seen: taps neither prompt nor skip.
            host.Tap(0f, 0f).Tap(0f, 0f).Wait(2.7f);
            string later = Shown(host.Show());
            Assert.DoesNotContain("TapToSkipText", later);
            Assert.Contains("text \"Washington, 1963. The switchboard never sleeps.\"", later);
            // A fractional value follows TitleScreen here, against the 1 asserted once the titles
            // end.
            Assert.Matches(@"plays TitleScreen 0\.\d+", later);
            Assert.Contains("plays DoorSlam", later);

            host.Wait(1.2f);
            string overlay = Shown(host.Show());
            Assert.Contains("MovieImage(Clone) image TitleCard", overlay);
            Assert.Contains("OverlayText text \"Operator", overlay);

            host.Wait(3f);
            string after = Shown(host.Show());
            Assert.DoesNotContain("MovieImage", after);
            Assert.Contains("RALNONOMusicManager plays TitleScreen 1", after);
            host.TapOn("SaveButton").Quit();
        }
        Assert.Contains("\"OpeningTitlesMovieData\": true", File.ReadAllText(Path.Combine(dataPath, "ColdCallingSave0.ccf")));

        // Same folder, so this launch loads the save that holds the seen flag.
        using (HostSession host = new HostSession(dataPath))
        {
            host.Wait(2f).Tap(0f, 0f).Wait(0.5f);
            Assert.Contains("text \"Tap again to skip\"", host.Find("TapToSkipText").Rest);
            // Two seconds after the prompt, its window has closed and the prompt is gone.
            host.Wait(2f);
            Assert.DoesNotContain(host.Show(), s => s.Name == "TapToSkipText");

            // The window has closed: this tap prompts again, the next one skips.
            host.Tap(0f, 0f).Tap(0f, 0f).Wait(1.5f);
            string skipped = Shown(host.Show());
            Assert.DoesNotContain("MovieImage", skipped);
            Assert.DoesNotContain("MovieText", skipped);
            Assert.DoesNotContain("MovieBlackScreen", skipped);
            Assert.Contains("plays TitleScreen", skipped);

            // Loading the autosave plays them again. A tap just before they end opens a window the end
            // closes: played once more, one tap only prompts.
            host.TapOn("Folder0").Wait(1.5f).TapOn("LoadButton");
            host.Until(s => s.Any(x => x.Rest.Contains("image TitleCard")));
            host.Wait(1.5f).Tap(0f, 0f).Wait(3f).TapOn("Folder0").Wait(1.5f).TapOn("LoadButton").Wait(4f).Tap(0f, 0f).Wait(1f);
            Assert.Contains("text \"Tap again to skip\"", host.Find("TapToSkipText").Rest);
            Assert.Contains("MovieImage(Clone) image CityNight", Shown(host.Show()));
            host.Quit();
        }
    }
}
