/*
 * xUnit tests that drive the office scene through a HostSession, one fresh session per test, each
 * disposed by its using declaration. Office can first write a prefs file and a save in slot 1 so
 * the office opens on an edited game. The tests then send taps, drags and waits, and check three
 * things: the objects on screen (via Shows, Text and Find), files in the session's data folder
 * (via Saved), and the log that Quit returns. Dial turns a digit's hole to the finger stop along
 * the dial's own circle.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The office "MainMenu2D": level select, filing cabinet, options, desk phone, puzzle P2_1, book, drawer and items.</summary>
public class OfficeTests
{
    /// <summary>
    /// Boots into the office once the opening titles are over; with an edit, on a save in slot 1 (the
    /// last slot saved) that the edit changed from a new game.
    /// </summary>
    static HostSession Office(Action<SaveData> edit = null)
    {
        string dataPath = null;
        if (edit != null)
        {
            // Each prefs line is type, value and key, separated by tabs. MostRecentSaveSlot is 1,
            // matching the slot WriteSave fills below, so the office opens on the edited save
            // rather than a new game.
            dataPath = HostSession.NewDataPath("int\t1\tInitialSettingsSet\nint\t1\tMostRecentSaveSlot\n"
                + "float\t1\tTextSpeedMultiplier\nfloat\t1\tMusicVolumeMultiplier\nfloat\t0.8\tSoundEffectVolumeMultiplier\nfloat\t1\tGameSpeedMultiplier\n");
            HostSession.WriteSave(dataPath, 1, edit);
        }
        HostSession host = new HostSession(dataPath);
        host.Wait(10f);
        return host;
    }

    static bool Shows(HostSession host, string name)
    {
        return host.Show().Any(s => s.Name == name);
    }

    static string Text(HostSession host, string name)
    {
        return host.Find(name).Text;
    }

    /// <summary>A file in the host's data folder, once the host has run the commands sent so far.</summary>
    static string Saved(HostSession host, string name)
    {
        // Show is called only so the host finishes the queued taps first; without it the file
        // could be read before a save or delete has reached it.
        host.Show();
        return File.ReadAllText(Path.Combine(host.DataPath, name));
    }

    /// <summary>Dials each digit: its hole turned clockwise to the finger stop (just below 3 o'clock), then let go.</summary>
    static void Dial(HostSession host, string number)
    {
        HostSession.Shown dial = host.Find("RotaryDial");
        foreach (char digit in number)
        {
            HostSession.Shown hole = host.Find("Hole" + digit);
            // r is the hole's distance from the dial centre, so the drag ends on the same circle
            // the hole turns along.
            float r = (float)Math.Sqrt((hole.X - dial.X) * (hole.X - dial.X) + (hole.Y - dial.Y) * (hole.Y - dial.Y));
            // Minus six degrees in radians: cos is about 0.9945 and sin about -0.1045, so with r =
            // 2 the drag ends roughly 1.99 right of and 0.21 below the centre, the finger stop.
            double stop = -6 * Math.PI / 180;
            // The wait after each release lets the dial return before the next digit is dragged.
            host.Drag(hole.X, hole.Y, dial.X + r * (float)Math.Cos(stop), dial.Y + r * (float)Math.Sin(stop)).Wait(1f);
        }
    }

    [Fact]
    public void LevelSelectButtonLoadsThatLevelsFile()
    {
        using HostSession host = Office();
        // The wait gives the level scene time to load. The log must show the MainLevel2D load and
        // the LevelManager starting, but no call to LoadLevelDataFromJSON.
        host.TapOn("LevelW2_1").Wait(3f);
        string log = host.Quit();
        Assert.Contains("Starting load: MainLevel2D", log);
        Assert.Contains("LevelManager Start()", log);
        Assert.DoesNotContain("LoadLevelDataFromJSON", log);
    }

    [Fact]
    public void FilingCabinetSavesIntoAFileLoadsItAndDeletesItBackToANewGame()
    {
        using HostSession host = Office();
        host.TapOn("Folder1").Wait(1.5f);
        Assert.Equal("File 1", Text(host, "TabText"));
        host.TapOn("DeleteButton");
        // The expected string holds literal backslash-n pairs, not line breaks, because the panel
        // text keeps them unexpanded.
        Assert.Equal("\\n\\nNew Game\\n\\n", Text(host, "ProgressText"));
        host.TapOn("SaveFileButton");
        // The pattern matches those backslash-n pairs too, then a date of numeric fields with a
        // four-digit year, an hh:mm time, and progress still unknown.
        Assert.Matches(@"^New Game\\n\\n\d+/\d+/\d{4} \d\d:\d\d\\n\\nProgress: \?\?\?$", Text(host, "ProgressText"));
        Assert.Contains("\"isEmpty\": false", Saved(host, "ColdCallingSave1.ccf"));
        // Saving into a folder also makes slot 1 the most recent slot in the prefs.
        Assert.Contains("int\t1\tMostRecentSaveSlot", Saved(host, "PlayerPrefs.txt"));
        host.TapOn("DeleteButton");
        Assert.Contains("\"isEmpty\": true", Saved(host, "ColdCallingSave1.ccf"));
        host.TapOn("LoadButton").Wait(2f);
        // Two loads of MainMenu2D: one at boot and one from LoadButton, so loading the emptied
        // slot reloads the office as a new game.
        Assert.Equal(2, Regex.Matches(host.Quit(), "Starting load: MainMenu2D").Count);
    }

    [Fact]
    public void AutosaveCannotBeSavedOverAndABrokenFileCannotBeLoaded()
    {
        string dataPath = HostSession.NewDataPath();
        // Only slot 0 is written, with no prefs file, and it is marked non-empty so Folder0 has a
        // real autosave to show.
        HostSession.WriteSave(dataPath, 0, save => save.isEmpty = false);
        using HostSession host = new HostSession(dataPath);
        host.Wait(10f);
        host.TapOn("Folder0").Wait(1.5f);
        Assert.Equal("Autosave", Text(host, "TabText"));
        // The autosave's text is read before the taps, so the comparison below proves that neither
        // Save nor Delete touched it.
        string autosave = Saved(host, "ColdCallingSave0.ccf");
        host.TapOn("SaveFileButton").TapOn("DeleteButton");
        Assert.Equal(autosave, Saved(host, "ColdCallingSave0.ccf"));
        host.TapOn("BackButton").Wait(1.5f);
        // BackButton closes the folder view, so its tab text disappears.
        Assert.False(Shows(host, "TabText"));

        // Unreadable JSON is written straight into slot 2 while the session runs, bypassing
        // WriteSave.
        File.WriteAllText(Path.Combine(host.DataPath, "ColdCallingSave2.ccf"), "{ not a save");
        host.TapOn("Folder2").Wait(1.5f);
        Assert.Equal("File 2", Text(host, "TabText"));
        Assert.Equal("Save File missing or corrupted.", Text(host, "ProgressText"));
        host.TapOn("LoadButton").Wait(2f);
        // Only the boot load appears in the log, so LoadButton on the broken file loaded nothing.
        Assert.Single(Regex.Matches(host.Quit(), "Starting load: MainMenu2D"));
    }

    [Fact]
    public void OptionsStepWithinTheirLimitsStoreNoDamageAndSlideOnAndOff()
    {
        using HostSession host = Office();
        host.TapOn("OptionsButton").Wait(0.5f);
        // The options panel sits at X 6 when slid on and at 13 when slid off again.
        Assert.Equal(6f, host.Find("OptionsPanel").X);
        // The rows run in order on the same panel, so each row starts from the value the earlier
        // taps left. Each expected string is the value shown after the row's last tap, printed
        // with one decimal.
        foreach ((string option, string[] taps, string value) in new[]
        {
            ("TextSpeed", new[] { "Up", "Up", "Up", "Up", "Up" }, "3.0"),
            ("TextSpeed", Enumerable.Repeat("Down", 6).ToArray(), "0.5"),
            ("EffectsVolume", new[] { "Up", "Up", "Up" }, "1.0"),
            ("GameSpeed", new[] { "Down", "Down", "Down" }, "0.5"),
            ("MusicVolume", new[] { "Up", "Down", "Down" }, "0.8"),
        })
        {
            foreach (string tap in taps) host.TapOn(option + tap);
            Assert.Equal(value, Text(host, option + "Value"));
        }
        // The music manager reports the title track playing at 0.8, so the music volume change
        // reaches the running track.
        Assert.Contains("plays TitleScreen 0.8", host.Find("RALNONOMusicManager").Rest);
        host.TapOn("NoDamageToggle");
        // The no-damage toggle is stored at once in the prefs as int 1.
        Assert.Contains("int\t1\tNoDamageMode", Saved(host, "PlayerPrefs.txt"));
        host.TapOn("OptionsButton").Wait(0.5f);
        Assert.Equal(13f, host.Find("OptionsPanel").X);
    }

    [Fact]
    public void DeskPhoneKeepsANumberOutsideItsPuzzleUntilHungUp()
    {
        using HostSession host = Office();
        // A quick tap on a hole dials nothing and leaves the dial free to turn.
        host.TapOn("Hole9").Wait(1f);
        Dial(host, "413");
        Assert.Equal("413", Text(host, "PhoneNumberText"));
        host.TapOn("HangUpButton");
        Assert.False(Shows(host, "PhoneNumberText"));
        // Only one ProcessMovie_Coroutine line is in the log, so dialling 413 with no puzzle
        // active started no movie of its own.
        Assert.Single(Regex.Matches(host.Quit(), "ProcessMovie_Coroutine began"));
    }

    [Fact]
    public void PuzzleSceneWaitsForTheDoorPanelFinishesP2_1AndPlaysItsMovie()
    {
        using HostSession host = Office(save =>
        {
            // With P2_1 active and W2_1 beaten, only W2_1's beaten marker shows, and the save
            // button and open door stay hidden while the puzzle runs.
            save.puzzleStates[PuzzleID.P2_1] = PuzzleState.ACTIVE;
            save.levelProgress[LevelID.W2_1].isBeaten = true;
        });
        Assert.True(Shows(host, "BeatenW2_1"));
        Assert.False(Shows(host, "BeatenW2_2"));
        Assert.False(Shows(host, "SaveButton"));
        Assert.False(Shows(host, "OpenDoor"));

        // The panel's cover is a puzzle element: tapped, it switches itself off and the access button on.
        host.TapOn("PanelCover");
        Assert.False(Shows(host, "PanelCover"));

        Dial(host, "413");
        // In the puzzle, the dialled number is cleared as soon as it is complete instead of
        // staying on screen.
        Assert.False(Shows(host, "PhoneNumberText"));
        host.Wait(2f);
        Assert.Equal("Who turned the lights out in here?", Text(host, "DialogueText"));
        // Taps at the origin advance the dialogue, and the waits let each line and the long pause
        // play before the door panel appears.
        host.Tap(0f, 0f).Wait(2f).Tap(0f, 0f).Wait(8f).Tap(0f, 0f).Wait(2f);
        Assert.True(Shows(host, "DoorPanel"));

        host.TapOn("AccessButton").Wait(1f);
        Assert.True(Shows(host, "OpenDoor"));
        Assert.False(Shows(host, "DoorPanel"));
        Assert.Equal("The door swings open.", Text(host, "MovieText(Clone)"));
        host.Wait(2f).Tap(0f, 0f).Wait(5f);
        // Once the movie ends, the title track plays again.
        Assert.Contains("plays TitleScreen", host.Find("RALNONOMusicManager").Rest);
        host.TapOn("SaveButton");
        // The save written afterwards records P2_1 as solved.
        Assert.Contains("\"P2_1\": \"SOLVED\"", Saved(host, "ColdCallingSave1.ccf"));
    }

    [Fact]
    public void DrawerOpensByItselfAndATapClosesAndOpensIt()
    {
        using HostSession host = Office();
        // After boot the drawer rests at Y -2.5; a tap moves it to -5.2, and a tap on the drawer
        // where it now lies, at (5, -4.7), brings it back.
        Assert.Equal(-2.5f, host.Find("Drawer").Y);
        host.TapOn("Drawer").Wait(1f);
        Assert.Equal(-5.2f, host.Find("Drawer").Y);
        host.Tap(5f, -4.7f).Wait(1f);
        Assert.Equal(-2.5f, host.Find("Drawer").Y);
    }

    [Fact]
    public void BookTurnsPagesWithTheArrowsHiddenAtEitherEnd()
    {
        using HostSession host = Office();
        // The book has two pages: on the first the left arrow is hidden, on the second the right
        // arrow is hidden.
        host.TapOn("BookCover");
        Assert.Equal("Phone book", Text(host, "PageText"));
        Assert.False(Shows(host, "BookLeft"));
        host.TapOn("BookRight");
        Assert.Equal("Door service: 413", Text(host, "PageText"));
        Assert.False(Shows(host, "BookRight"));
        host.TapOn("BookLeft");
        Assert.Equal("Phone book", Text(host, "PageText"));
        host.TapOn("BookClose");
        Assert.False(Shows(host, "PageText"));
    }

    [Fact]
    public void ItemsMoveToAFreeSlotCombineOnTheirPartnerAndOpenTheirCloseUp()
    {
        using HostSession host = Office(save =>
        {
            save.inventoryItems["DrawerSlot1"] = "ItemData/Office_NoteLeft";
            save.inventoryItems["DrawerSlot2"] = "ItemData/Office_NoteRight";
        });
        HostSession.Shown left = host.Find("Item_Office_NoteLeft"), right = host.Find("Item_Office_NoteRight"), desk = host.Find("DeskSlot1");
        // The point (0, 3) is on no slot, so the note returns to where it started.
        host.Drag(left.X, left.Y, 0, 3).Wait(1f);
        Assert.Equal(left.Y, host.Find("Item_Office_NoteLeft").Y);
        host.Drag(left.X, left.Y, desk.X, desk.Y).Wait(1f);
        Assert.Equal(desk.Y, host.Find("Item_Office_NoteLeft").Y);
        // Dropping the right note onto its partner replaces both with one combined Office_Note
        // clone in the desk slot.
        host.Drag(right.X, right.Y, desk.X, desk.Y).Wait(1f);
        Assert.False(Shows(host, "Item_Office_NoteLeft"));
        Assert.Equal(desk.Y, host.Find("Office_Note(Clone)").Y);
        host.TapOn("SaveButton");
        // Spaces and newlines are stripped so the check does not depend on JSON layout; the
        // inventory holds only the combined note.
        Assert.Contains("\"inventoryItems\":{\"DeskSlot1\":\"ItemData/Office_Note\"}", Saved(host, "ColdCallingSave1.ccf").Replace("\n", "").Replace(" ", ""));

        // Tapping the item in its slot opens its close-up on the front sprite.
        host.Tap(desk.X, desk.Y).Wait(1f);
        Assert.Contains("sprite Office_NoteFront", host.Find("CloseupFront").Rest);
        host.TapOn("FlipButton").Wait(0.5f);
        Assert.Contains("sprite Office_NoteBack", host.Find("CloseupBack").Rest);
        host.TapOn("CloseupBackButton").Wait(1f);
        Assert.DoesNotContain(host.Show(), s => s.Name.StartsWith("Closeup"));
        // Opened again, it shows the front, and one flip the back.
        host.Tap(desk.X, desk.Y).Wait(1f).TapOn("FlipButton").Wait(0.5f);
        Assert.Contains("sprite Office_NoteBack", host.Find("CloseupBack").Rest);

        // Let go between the two drawer slots, it takes one; let go off any slot, it goes back to that one.
        host.TapOn("CloseupBackButton").Wait(1f);
        HostSession.Shown drawer2 = host.Find("DrawerSlot2");
        // The midpoint between DrawerSlot1, where the left note started, and DrawerSlot2 is
        // equally near both, so either slot is accepted.
        host.Drag(desk.X, desk.Y, (left.X + drawer2.X) / 2, left.Y).Wait(1f);
        float slotX = host.Find("Office_Note(Clone)").X;
        Assert.Contains(slotX, new[] { left.X, drawer2.X });
        // From that slot, a release off any slot leaves the note at the same X.
        host.Drag(slotX, left.Y, 0, 3).Wait(1f);
        Assert.Equal(slotX, host.Find("Office_Note(Clone)").X);
    }
}
