/*
 * xUnit tests for the old start menu, reached by booting, waiting past the titles and tapping the
 * office's debug button. Most of them check which object names are on screen, or that the session
 * ends. The editor tests also write files under Application.dataPath and read them back with
 * Json.NET. They compare what they read with what the editor UI or the FileManager helpers
 * produced.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>The old start menu "MainMenu" (opened from the office's debug button) and the level editor.</summary>
public class StartMenuTests
{
    /// <summary>Boots, lets the opening titles end and opens the old start menu from the office's debug button.</summary>
    static HostSession OpenStartMenu()
    {
        HostSession host = new HostSession();
        // Wait 12 for the titles to finish, tap the debug button, then wait 4 for the start menu
        // scene to appear.
        host.Wait(12f).TapOn("DebugStartMenuButton").Wait(4f);
        return host;
    }

    /// <summary>The names of the objects on screen.</summary>
    static string[] Names(HostSession host)
    {
        return host.Show().Select(s => s.Name).ToArray();
    }

    [Fact]
    public void StartMenuShowsItsMessagesUntilATapTogglesItsPanelsAndQuits()
    {
        using HostSession host = OpenStartMenu();
        Assert.Contains("DemoThankYou", Names(host));
        // A tap near the bottom centre dismisses the thank-you message; the same tap later
        // dismisses the credits message.
        host.Tap(0f, -4f);
        Assert.DoesNotContain("DemoThankYou", Names(host));
        host.TapOn("CloseLevelSelectButton");
        Assert.DoesNotContain("LevelEditorButton", Names(host));
        host.TapOn("OpenLevelSelectButton").TapOn("CreditsButton");
        Assert.Contains("LevelEditorButton", Names(host));
        Assert.Contains("CreditsMessage", Names(host));
        host.Tap(0f, -4f).TapOn("CreditsToggleButton").TapOn("InstructionsButton");
        string[] shown = Names(host);
        Assert.DoesNotContain("CreditsMessage", shown);
        Assert.Contains("CreditsPanel", shown);
        Assert.Contains("InstructionsPanel", shown);
        host.TapOn("CreditsToggleButton").TapOn("InstructionsButton");
        // A second tap on each toggle hides its panel again, so neither is left.
        Assert.Empty(Names(host).Intersect(new[] { "CreditsPanel", "InstructionsPanel" }));
        host.TapOn("QuitButton");
        Assert.True(host.Ended(30f));
    }

    [Fact]
    public void NewGameButtonLoadsTheOfficeAfterItsDelay()
    {
        using HostSession host = OpenStartMenu();
        // After 1.5 the button is still on screen; after one more the menu has gone and the
        // office's SaveButton can be found.
        host.TapOn("NewGameButton").Wait(1.5f);
        Assert.Contains("NewGameButton", Names(host));
        host.Wait(1f);
        Assert.DoesNotContain("NewGameButton", Names(host));
        host.Find("SaveButton");
    }

    [Fact]
    public void EscapeQuitsTheStartMenu()
    {
        using HostSession host = OpenStartMenu();
        host.Send("key Escape");
        Assert.True(host.Ended(30f));
    }

    [Fact]
    public void EditorSpawnsACircuitAndAGadgetIntoFreeSlotsWritesTheLayoutAndClearsTheBoard()
    {
        string layout = Path.Combine(Application.dataPath, "Resources", "LevelData", "LevelEditorLayout.ccf");
        // The layout file is deleted first, so the file read below must come from this run.
        File.Delete(layout);
        using HostSession host = OpenStartMenu();
        host.TapOn("LevelEditorButton").Wait(3f);
        // After gadget, circuit, gadget and a save, two item objects are on screen. The layout
        // holds one slot entry, CircuitSlot2, pairing Circuit with Stabilizer.
        host.TapOn("SpawnGadgetButton").TapOn("SpawnCircuitButton").TapOn("SpawnGadgetButton").TapOn("SaveLayoutButton");
        Assert.Equal(2, Names(host).Count(n => n.StartsWith("Item_")));
        CircuitSlotData saved = Assert.Single(JsonConvert.DeserializeObject<List<CircuitSlotData>>(File.ReadAllText(layout)));
        Assert.Equal(("CircuitSlot2", "Circuit", "Stabilizer"), (saved.slotName, saved.circuitItemName, saved.gadgetItemName));
        // Clearing and saving again removes every item and writes an empty list.
        host.TapOn("ClearLayoutButton").TapOn("SaveLayoutButton");
        Assert.DoesNotContain(Names(host), n => n.StartsWith("Item_"));
        Assert.Empty(JsonConvert.DeserializeObject<List<CircuitSlotData>>(File.ReadAllText(layout)));
    }

    [Fact]
    public void EditorFileHelpersWriteALevelFileAndADebugSaveThatReadBackEqual()
    {
        // TypeNameHandling.Objects adds a $type entry to each object, so the comparison also
        // catches a change in the runtime types of nested objects.
        JsonSerializerSettings typed = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects };
        LevelData level = FileManager.LoadLevelDataFromJSON("World2Level1");
        FileManager.SerializeLevelData(level, "EditorRoundTrip");
        // The two objects are compared through their JSON text, which covers every serialized
        // field.
        Assert.Equal(JsonConvert.SerializeObject(level, typed), JsonConvert.SerializeObject(FileManager.LoadLevelDataFromJSON("EditorRoundTrip"), typed));

        // CreateDirectory does nothing when the SaveData folder already exists.
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources", "SaveData"));
        SaveData save = new SaveData { totalCallsConnected = 7, curOffice = OfficeID.W2 };
        save.moviesPlayed["OpeningTitlesMovieData"] = true;
        FileManager.SerializeSaveDataDebug(save, "EditorRoundTrip");
        Assert.Equal(JsonConvert.SerializeObject(save), JsonConvert.SerializeObject(FileManager.LoadSaveDataDebug("EditorRoundTrip")));
        // Only the level file is removed; the debug save named EditorRoundTrip is left in place.
        File.Delete(Path.Combine(Application.dataPath, "Resources", "LevelData", "EditorRoundTrip.json"));
    }
}
