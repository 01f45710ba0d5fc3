/*
 * Launches the game host twice on one data folder. The first run must reach the main menu with
 * title music, answer a malformed command and keep going, write no save file, and store default
 * settings in PlayerPrefs.txt. The second run must leave a setting that was changed between
 * sessions as it is.
 */
using System.IO;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstLaunchStartsFromABlankSaveAndWritesDefaultSettingsThatASecondLaunchKeeps()
    {
        string dataPath;
        using (HostSession host = new HostSession())
        {
            dataPath = host.DataPath;
            host.Wait(2.5f);
            Assert.Contains("plays TitleScreen", host.Find("RALNONOMusicManager").Rest);
            // A line short of its numbers is answered, and the host goes on.
            host.Send("drag 1 2").Find("SaveButton");
            string log = host.Quit();
            Assert.Contains("unknown command: drag 1 2", log);
            Assert.Contains("Starting load: MainMenu2D", log);
            Assert.DoesNotContain("Create blank save", log);
        }
        Assert.False(File.Exists(Path.Combine(dataPath, "ColdCallingSave0.ccf")));
        string prefs = File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.txt"));
        Assert.Contains("float\t1\tTextSpeedMultiplier", prefs);
        Assert.Contains("int\t1\tInitialSettingsSet", prefs);

        // An earlier session changed a setting.
        File.WriteAllText(Path.Combine(dataPath, "PlayerPrefs.txt"), prefs.Replace("float\t1\tTextSpeedMultiplier", "float\t2\tTextSpeedMultiplier"));
        // The second host gets the same data path, so it reads the edited prefs, where
        // InitialSettingsSet is still 1.
        using (HostSession host = new HostSession(dataPath))
        {
            host.Wait(2.5f).Quit();
        }
        Assert.Contains("float\t2\tTextSpeedMultiplier", File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.txt")));
    }
}
