using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstLaunchWritesBlankSaveAndSettingsAndASecondLaunchFindsThem()
    {
        string dataPath;
        using (HostSession host = new HostSession())
        {
            dataPath = host.DataPath;
            host.Wait(2.5f);
            Assert.Contains("plays TitleScreen", host.Find("RALNONOMusicManager").Rest);
            host.Find("SaveButton");
            Assert.Contains("Starting load: MainMenu2D", host.Quit());
        }
        Assert.Contains("\"isEmpty\": true", File.ReadAllText(Path.Combine(dataPath, "ColdCallingSave0.ccf")));
        string prefs = File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.txt"));
        Assert.Contains("float\t1\tTextSpeedMultiplier", prefs);
        Assert.Contains("int\t1\tInitialSettingsSet", prefs);

        // An earlier session saved into slot 1 with puzzle P2_1 active and changed a setting.
        SaveInSlot1(dataPath, "\"P2_1\": \"SOLVED\"", "\"P2_1\": \"ACTIVE\"");
        File.WriteAllText(Path.Combine(dataPath, "PlayerPrefs.txt"), File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.txt")).Replace("float\t1\tTextSpeedMultiplier", "float\t2\tTextSpeedMultiplier"));

        using (HostSession host = new HostSession(dataPath))
        {
            host.Wait(2.5f);
            Assert.Contains("plays SolvingAMystery", host.Find("RALNONOMusicManager").Rest);
            Assert.DoesNotContain(host.Show(), s => s.Name == "SaveButton");
            host.Quit();
        }
        Assert.Contains("float\t2\tTextSpeedMultiplier", File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.txt")));
    }

    /// <summary>
    /// What saving into slot 1 in an earlier session leaves on disk: slot 0's save (with the text
    /// replaced), and slot 1 as the last slot saved.
    /// </summary>
    internal static void SaveInSlot1(string dataPath, string from = null, string to = null)
    {
        string save = File.ReadAllText(Path.Combine(dataPath, "ColdCallingSave0.ccf"));
        if (from != null) save = save.Replace(from, to);
        File.WriteAllText(Path.Combine(dataPath, "ColdCallingSave1.ccf"), save);
        string prefs = Path.Combine(dataPath, "PlayerPrefs.txt");
        File.WriteAllText(prefs, Regex.Replace(File.ReadAllText(prefs), @"int\t\d+\tMostRecentSaveSlot", "int\t1\tMostRecentSaveSlot"));
    }
}
