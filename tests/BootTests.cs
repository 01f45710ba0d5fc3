using System.IO;
using System.Linq;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstLaunchMakesBlankSaveAndSettingsAndOpensTheOffice()
    {
        using HostSession host = new HostSession();
        host.Wait(4f);
        host.Find("SaveButton");
        string log = host.Quit();
        Assert.Contains("Starting load: MainMenu2D", log);
        Assert.True(File.Exists(Path.Combine(host.DataPath, "ColdCallingSave0.ccf")));
        Assert.Contains("MostRecentSaveSlot", File.ReadAllText(Path.Combine(host.DataPath, "PlayerPrefs.txt")));
    }
}
