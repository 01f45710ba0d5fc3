using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The office menu: MainMenuManager with its black screen, views and credits message; in the view the
/// level select and the options panel; PuzzleManager with its save button and puzzle movie pair; and the
/// office itself: filing cabinet, desk phone, door panel (puzzle P2_1), book, drawer and item slots.
/// </summary>
public static class MainMenu2D
{
    /// <summary>The number the desk phone answers while puzzle P2_1 is active (the book lists it).</summary>
    const string DoorServiceNumber = "413";

    public static void Build()
    {
        GameObject menuObj = Make.Root("MainMenuManagerObj");
        Make.Add<Canvas>(menuObj);
        // Unlike the other black screens, this one starts opaque black, so the menu opens covered.
        Image black = Make.Image(menuObj, "MenuBlackScreen", 0f, 0f, 20f, 12f, Color.black);
        black.raycastTarget = false;

        GameObject mainView = Make.UI(menuObj, "MainMenuView", 0f, 0f, 20f, 12f);
        Make.Add<Canvas>(mainView);
        Make.Add<RALNONOGameView>(mainView);
        Make.Button(mainView, "DebugStartMenuButton", 7.5f, -4.5f, 2.5f, 0.6f, () => menuObj.GetComponent<MainMenuManager>().DebugEnterLevel("MainMenu"), "Start Menu");
        LevelSelect(mainView);
        Options(mainView);
        // The credits message starts inactive; MainMenuManager holds the reference.
        GameObject credits = Make.Tmp(menuObj, "CreditsMessage", 0f, 0f, "Made by the switchboard team. Thanks for playing!").gameObject;
        credits.SetActive(false);

        GameObject puzzleObj = Make.Root("PuzzleManagerObj");
        RALNONOButton saveButton = OfficeButton(puzzleObj, "SaveButton", -7.5f, 4f, "Save");
        saveButton.onTapEvent.AddListener(SaveDataManager.SaveCurrentGame);
        PuzzleManager puzzles = Make.Add<PuzzleManager>(puzzleObj, p =>
        {
            Make.Set(p, "saveButton", saveButton);
            // Each entry becomes a PuzzleMoviePair with fields "puzzleID" and "movieName". Here
            // puzzle P2_1 is paired with "DoorOpenMovieData".
            Make.Set(p, "puzzleMoviePairs", Make.ListOf(typeof(PuzzleManager), "PuzzleMoviePair",
                new[] { new object[] { PuzzleID.P2_1, "DoorOpenMovieData" } }, "puzzleID", "movieName"));
        });

        GameObject office = Make.Root("Office");
        Cabinet(office);
        DeskPhone(office, puzzles);
        DoorPanel(office, puzzles);
        Book(office);
        Drawer(office);
        Slot(office, "DeskSlot1", 3.5f, 1f);
        Slot(office, "DeskSlot2", 5.5f, 1f);

        Make.Add<MainMenuManager>(menuObj, m =>
        {
            m.blackScreen = black;
            // There is only one menu view, the one built above.
            m.menuViews = new[] { mainView.GetComponent<RALNONOGameView>() };
            m.creditsMessage = credits;
            Make.Set(m, "puzzleManager", puzzles);
        });
        Make.Wake();
    }

    /// <summary>A UI button per level; a check mark on it shows once the save has the level beaten.</summary>
    static void LevelSelect(GameObject view)
    {
        GameObject panel = Make.UI(view, "LevelSelect", 0f, 4f, 10f, 1f);
        LevelSelectManager manager = Make.Add<LevelSelectManager>(panel);
        // The levels and labels arrays run in parallel: labels[i] names levels[i], so both must
        // keep the same length and order.
        LevelID[] levels = { LevelID.W2_1, LevelID.W2_2, LevelID.W2_3, LevelID.W2_4, LevelID.W2_E };
        string[] labels = { "Level 1", "Level 2", "Level 3", "Level 4", "Endless" };
        for (int i = 0; i < levels.Length; i++)
        {
            // Each pass copies the level into its own local, so each button's lambda enters its
            // own level rather than a shared loop value.
            LevelID id = levels[i];
            // The x position is -4 + 2i, giving -4, -2, 0, 2, 4 for the five levels: 1.8-wide
            // buttons with 0.2 gaps.
            Button button = Make.Button(panel, "Level" + id, -4f + 2f * i, 0f, 1.8f, 0.7f, () => manager.EnterLevel((int)id), labels[i]);
            Image beaten = Make.Image(button.gameObject, "Beaten" + id, 0.7f, 0.25f, 0.3f, 0.3f, Color.white, "CheckMark");
            beaten.raycastTarget = false;
            Make.Add<ProgressSpecificObject>(beaten.gameObject, p => Make.Set(p, "requirements", new List<LevelProgressRequirementData>
            {
                new LevelProgressRequirementData { levelID = id, requiredProgress = new LevelProgressData(true, true) },
            }));
        }
    }

    /// <summary>The options panel: four values with their step buttons, the no-damage toggle, and the button that slides it.</summary>
    static void Options(GameObject view)
    {
        // The panel starts at x 13, the same as offscreenPosition below; ToggleOnscreen moves it
        // between there and x 6.
        GameObject panel = Make.UI(view, "OptionsPanel", 13f, 0f, 5f, 6f);
        Make.Add<Image>(panel, i =>
        {
            i.sprite = Make.Sprite("OptionsPanel");
            i.raycastTarget = false;
        });
        OptionsScreenManager options = Make.Add<OptionsScreenManager>(panel);
        // The rows sit at y 2, 1, 0 and -1, and the no-damage toggle sits at y -2 under them.
        options.textSpeedValueText = OptionRow(panel, "TextSpeed", "Text speed", 2f, options.TextSpeedDownButton, options.TextSpeedUpButton);
        options.sfxVolumeText = OptionRow(panel, "EffectsVolume", "Effects", 1f, options.SFXVolumeDownButton, options.SFXVolumeUpButton);
        options.musicVolumeText = OptionRow(panel, "MusicVolume", "Music", 0f, options.MusicVolumeDownButton, options.MusicVolumeUpButton);
        options.gameSpeedText = OptionRow(panel, "GameSpeed", "Game speed", -1f, options.GameSpeedDownButton, options.GameSpeedUpButton);
        options.textSpeedIncrementAmount = 0.5f;
        options.sfxVolumeIncrementAmount = 0.1f;
        options.musicVolumeIncrementAmount = 0.1f;
        options.gameSpeedIncrementAmount = 0.5f;
        // The toggle is added to the image object, so the image is the toggle's visible body.
        options.noDamageModeToggle = Make.Add<Toggle>(Make.Image(panel, "NoDamageToggle", 0f, -2f, 3f, 0.6f, Color.white, "Toggle").gameObject);
        options.noDamageModeToggle.onValueChanged.AddListener(options.SetNoDamageMode);
        Make.TmpUI(options.noDamageModeToggle.gameObject, "Label", 0f, 0f, 3f, 0.6f, "No damage");
        options.offscreenPosition = new Vector2(13f, 0f);
        options.onscreenPosition = new Vector2(6f, 0f);
        Make.Button(view, "OptionsButton", 7.5f, 4f, 1.8f, 0.7f, options.ToggleOnscreen, "Options");
    }

    /// <summary>
    /// In each row the label sits at x -1.2, "-" at 0.5, the value text at 1.3 and "+" at 2.1, so
    /// the value lies between its two step buttons.
    /// </summary>
    static Text OptionRow(GameObject panel, string name, string label, float y, System.Action down, System.Action up)
    {
        Make.TmpUI(panel, name + "Label", -1.2f, y, 2.4f, 0.6f, label);
        Make.Button(panel, name + "Down", 0.5f, y, 0.6f, 0.6f, down, "-");
        Make.Button(panel, name + "Up", 2.1f, y, 0.6f, 0.6f, up, "+");
        return Make.Add<Text>(Make.UI(panel, name + "Value", 1.3f, y, 0.8f, 0.6f), t => t.raycastTarget = false);
    }

    /// <summary>
    /// The filing cabinet: a folder per save slot; tapping one pulls it out and opens it in the file
    /// display (tab, office title and date, load/save/delete/back buttons).
    /// </summary>
    static void Cabinet(GameObject office)
    {
        GameObject cabinet = Make.Child(office, "FilingCabinet", -7.5f, -0.5f);
        SpriteRenderer top = Make.SpriteObj(cabinet, "CabinetTop", 0f, 2.3f, "CabinetTop", 2.5f, 0.5f);

        GameObject display = Make.Child(office, "FileFolder");
        // The folder starts at (0, -10), the offscreen position. Its z of -3 keeps it in front of
        // the book (z -2) and the office (z 0) when it is on screen.
        display.transform.localPosition = new Vector3(0f, -10f, -3f);
        SpriteRenderer back = Make.SpriteObj(display, "FolderBack", 0f, 0f, "FolderBack0", 8f, 5f);
        SpriteRenderer tab = Make.SpriteObj(display, "FolderTab", 0f, 2.8f, "FolderTop0", 2.5f, 0.6f);
        SpriteRenderer front = Make.SpriteObj(display, "FolderFront", 0f, 0f, "FolderFront", 8f, 5f);
        TextMeshPro tabText = Make.Tmp(display, "TabText", 0f, 2.8f);
        TextMeshPro progressText = Make.Tmp(display, "ProgressText", 0f, 0.5f);
        RALNONOButton load = OfficeButton(display, "LoadButton", -2.5f, -1.8f, "Load");
        RALNONOButton save = OfficeButton(display, "SaveFileButton", 0f, -1.8f, "Save");
        RALNONOButton delete = OfficeButton(display, "DeleteButton", 2.5f, -1.8f, "Delete");
        RALNONOButton close = OfficeButton(display, "BackButton", 3.2f, 2.8f, "Back");
        // Delete and Back start hidden, while Load and Save start visible.
        delete.gameObject.SetActive(false);
        close.gameObject.SetActive(false);

        // This array is handed to SaveFileDisplay before the loop below fills it. The loop writes
        // into this same array instance.
        GameObject[] folders = new GameObject[4];
        SaveFileDisplay files = Make.Add<SaveFileDisplay>(display, d =>
        {
            Make.Set(d, "tabText", tabText);
            Make.Set(d, "progressText", progressText);
            Make.Set(d, "loadButton", load);
            Make.Set(d, "saveButton", save);
            Make.Set(d, "backButton", close);
            Make.Set(d, "deleteButton", delete);
            Make.Set(d, "folderFront", front);
            // There are four top and four back sprites, one per folder. "FolderTop0" and
            // "FolderBack0" are also the initial sprites.
            Make.Set(d, "topFolderSprites", new[] { Make.Sprite("FolderTop0"), Make.Sprite("FolderTop1"), Make.Sprite("FolderTop2"), Make.Sprite("FolderTop3") });
            Make.Set(d, "bottomFolderSprites", new[] { Make.Sprite("FolderBack0"), Make.Sprite("FolderBack1"), Make.Sprite("FolderBack2"), Make.Sprite("FolderBack3") });
            Make.Set(d, "topFolderSpr", tab);
            Make.Set(d, "bottomFolderSpr", back);
            Make.Set(d, "folderObjs", folders);
            Make.Set(d, "offscreenPos", new Vector2(0f, -10f));
            Make.Set(d, "onscreenPos", new Vector3(0f, 0f, -3f));
            Make.Set(d, "cabinetTop", top);
            Make.Set(d, "lerpSpeed", 20f);
            Make.Set(d, "folderOpenSpeed", 8f);
            Make.Set(d, "folderOpenDarkColor", new Color(0.7f, 0.7f, 0.7f));
            Make.Set(d, "tabTextDist", 0.8f);
        });
        load.onTapEvent.AddListener(files.LoadDisplayedSave);
        save.onTapEvent.AddListener(files.SaveToDisplayedFile);
        delete.onTapEvent.AddListener(files.DeleteDisplayedSave);
        close.onTapEvent.AddListener(files.ReturnFile);
        // Folder 0 is labelled "Autosave" and folders 1 to 3 "File 1" to "File 3". They sit at y
        // 1.5 - 0.8i: 1.5, 0.7, -0.1 and -0.9.
        for (int i = 0; i < folders.Length; i++)
        {
            // The slot is copied so each folder's lambda displays its own slot.
            int slot = i;
            RALNONOButton folder = OfficeButton(cabinet, "Folder" + i, 0f, 1.5f - 0.8f * i, i == 0 ? "Autosave" : "File " + i);
            // UnityEvent listeners run in the order they were added, so the display is activated
            // before DisplaySave fills it.
            folder.onTapEvent.AddListener(() => display.SetActive(true));
            folder.onTapEvent.AddListener(() => files.DisplaySave(slot));
            folders[i] = folder.gameObject;
        }
        // The display stays hidden until a folder is tapped.
        display.SetActive(false);
    }

    /// <summary>
    /// The desk phone: a rotary dial of ten holes (digit d sits at 30 + 30d degrees, 0 at 330, and turns
    /// clockwise to the finger stop just below 3 o'clock), the dialled number, and a hang-up button.
    /// Dialling the door service while P2_1 is active starts the puzzle scene.
    /// </summary>
    static void DeskPhone(GameObject office, PuzzleManager puzzles)
    {
        GameObject phone = Make.Child(office, "DeskPhone", 0f, -2.5f);
        GameObject dial = Make.Child(phone, "RotaryDial");
        Make.Add<SpriteRenderer>(dial, s => s.sprite = Make.Sprite("RotaryDial"));
        Make.Add<AudioSource>(dial);
        RotaryDialInterface rdi = Make.Add<RotaryDialInterface>(dial, r =>
        {
            r.returnSpeed = 10f;
            r.returnBegin = Make.Clip("DialReturn", 0.5f);
            r.returnEnd = Make.Clip("DialStop", 0.1f);
        });
        for (int d = 0; d < 10; d++)
        {
            int digit = d;
            // Digit 1 sits at 60°, 2 at 90°, up to 9 at 300°, while 0 sits at 330° rather than at
            // 30°.
            float angle = d == 0 ? 330f : 30f + 30f * d;
            // Holes lie on a circle of radius 1.2. For example, digit 3 at 120° lands at (-0.6,
            // 1.04).
            GameObject hole = Make.Child(dial, "Hole" + d, 1.2f * Mathf.Cos(angle * Mathf.Deg2Rad), 1.2f * Mathf.Sin(angle * Mathf.Deg2Rad));
            Make.Box(hole, 0.5f, 0.5f);
            SpriteRenderer highlight = Make.Add<SpriteRenderer>(hole, s => s.sprite = Make.Sprite("DialHoleHighlight"));
            Make.Tmp(hole, "Digit", 0f, 0f, d.ToString());
            Make.Add<RotaryDialHole>(hole, h =>
            {
                Make.Set(h, "numberValue", digit);
                h.numHighlightSpr = highlight;
                // A negative angle turns the dial clockwise. The limit is the hole's own angle
                // plus 7.5° more: digit 1 gives -67.5°, and 0 gives -337.5°.
                h.maxAngleDeg = -angle - 7.5f;
            });
        }

        // This entry applies only while puzzle P2_1 is listed in specificToPuzzles.
        NumberEventPair doorService = new NumberEventPair
        {
            phoneNumber = DoorServiceNumber,
            specificToPuzzles = new List<PuzzleID> { PuzzleID.P2_1 },
            onDialEvents = new UnityEvent(),
        };
        StaticFunctionProxy proxy = Make.Add<StaticFunctionProxy>(phone);
        doorService.onDialEvents.AddListener(() => proxy.MovieManager_PlayMovie("PuzzleSceneMovieData"));
        TextMeshPro number = Make.Tmp(phone, "PhoneNumberText", 0f, 1.8f);
        DeskPhoneManager manager = Make.Add<DeskPhoneManager>(phone, m =>
        {
            Make.Set(m, "puzzleManager", puzzles);
            Make.Set(m, "phoneNumberEvents", new List<NumberEventPair> { doorService });
            Make.Set(m, "rdi", rdi);
            Make.Set(m, "inputText", number);
        });
        // Hanging up clears the dialled number.
        OfficeButton(phone, "HangUpButton", 2f, 1f, "Hang up").onTapEvent.AddListener(manager.ClearInputNumber);
    }

    /// <summary>
    /// Puzzle P2_1's door: while it is active, a panel whose cover slides off (a puzzle element) to show
    /// the access button that advances the puzzle; once solved, the open door.
    /// </summary>
    static void DoorPanel(GameObject office, PuzzleManager puzzles)
    {
        // The closed panel shows only in the ACTIVE state. The open door at the same spot shows
        // only in SOLVED.
        GameObject panel = Make.SpriteObj(office, "DoorPanel", -4f, 1.5f, "DoorPanel", 1.6f, 2f).gameObject;
        ShowIn(panel, PuzzleState.ACTIVE);
        RALNONOButton access = OfficeButton(panel, "AccessButton", 0f, -0.4f, "Access");
        access.onTapEvent.AddListener(puzzles.AdvancePuzzleProgress);
        // The access button stays hidden until the cover is clicked.
        access.gameObject.SetActive(false);
        GameObject cover = Make.SpriteObj(panel, "PanelCover", 0f, 0f, "PanelCover", 1.4f, 1.8f).gameObject;
        // The cover needs this collider to be clicked. Clicking it shows the access button and
        // hides the cover itself.
        Make.Box(cover, 1.4f, 1.8f);
        Make.Add<PuzzleElement>(cover, e =>
        {
            Make.Set(e, "activateOnClick", new[] { access.gameObject });
            Make.Set(e, "deactivateOnClick", new[] { cover });
        });
        ShowIn(Make.SpriteObj(office, "OpenDoor", -4f, 1.5f, "OpenDoor", 1.6f, 2f).gameObject, PuzzleState.SOLVED);
    }

    static void ShowIn(GameObject go, PuzzleState state)
    {
        Make.Add<PuzzleSpecificObject>(go, p => Make.Set(p, "activeInStates", new List<PuzzleStatePair>
        {
            new PuzzleStatePair { puzzleID = PuzzleID.P2_1, puzzleState = state },
        }));
    }

    /// <summary>The phone book: a cover that opens it, two pages, the page arrows and a close button.</summary>
    static void Book(GameObject office)
    {
        GameObject bookObj = Make.Child(office, "Book", 0f, 1f);
        // This overrides the position set just above, adding z -2 so the book lies in front of the
        // office.
        bookObj.transform.localPosition = new Vector3(0f, 1f, -2f);
        Book book = Make.Add<Book>(bookObj);
        // The book has two pages, and the second lists the door service number the phone answers.
        string[] pages = { "Phone book", "Door service: " + DoorServiceNumber };
        for (int i = 0; i < pages.Length; i++)
        {
            GameObject page = Make.SpriteObj(bookObj, "Page" + (i + 1), 0f, 0f, "BookPage", 6f, 4f).gameObject;
            Make.Tmp(page, "PageText", 0f, 0f, pages[i]);
            Make.Add<BookPage>(page);
        }
        book.leftButton = OfficeButton(bookObj, "BookLeft", -3.6f, 0f, "<");
        book.rightButton = OfficeButton(bookObj, "BookRight", 3.6f, 0f, ">");
        book.closeButton = OfficeButton(bookObj, "BookClose", 3.6f, 1.6f, "Close");
        book.leftButton.onTapEvent.AddListener(book.TurnPageBack);
        book.rightButton.onTapEvent.AddListener(book.TurnPageForward);
        book.closeButton.onTapEvent.AddListener(book.Hide);
        OfficeButton(office, "BookCover", -4f, -1.5f, "Book").onTapEvent.AddListener(book.Show);
    }

    /// <summary>The desk drawer with two item slots; it slides open by itself, and a tap closes or opens it.</summary>
    static void Drawer(GameObject office)
    {
        // The drawer starts at y -5.2 and slides to (5, -2.5) when open. Its slots are children,
        // so they move with it.
        GameObject drawer = Make.SpriteObj(office, "Drawer", 5f, -5.2f, "Drawer", 4f, 1.6f).gameObject;
        Make.Box(drawer, 4f, 1.6f);
        Make.Add<DrawerInterface>(drawer, d =>
        {
            Make.Set(d, "openPosition", new Vector3(5f, -2.5f, 0f));
            Make.Set(d, "openSpeed", 10f);
            Make.Set(d, "closeSpeed", 10f);
            d.onCloseEvents = new UnityEvent();
        });
        Slot(drawer, "DrawerSlot1", -1f, 0f);
        Slot(drawer, "DrawerSlot2", 1f, 0f);
    }

    /// <summary>An item slot whose item is kept in the save's inventory under its name.</summary>
    static void Slot(GameObject parent, string id, float x, float y)
    {
        GameObject go = Make.SpriteObj(parent, id, x, y, "ItemSlot", 1.2f, 1.2f).gameObject;
        Make.Box(go, 1.2f, 1.2f, true);
        SpriteRenderer silhouette = Make.SpriteObj(go, "Silhouette", 0f, 0f, "Silhouette");
        SpriteRenderer silhouetteHighlight = Make.SpriteObj(go, "SilhouetteHighlight", 0f, 0f, "SilhouetteHighlight");
        // Both silhouettes start hidden.
        silhouette.gameObject.SetActive(false);
        silhouetteHighlight.gameObject.SetActive(false);
        Make.Add<RALNONOSlot>(go, s =>
        {
            // The slot's ID is its object name.
            Make.Set(s, "slotID", id);
            Make.Set(s, "silhouetteSpr", silhouette);
            Make.Set(s, "silhouetteHighlightSpr", silhouetteHighlight);
            Make.Set(s, "itemDistAboveSlot", 0.5f);
        });
    }

    /// <summary>An office button: a sprite with a collider and a label, tapped through the touch proxy.</summary>
    public static RALNONOButton OfficeButton(GameObject parent, string name, float x, float y, string label)
    {
        GameObject go = Make.Child(parent, name, x, y);
        // Each button's sprite is named after the button itself.
        Make.Add<SpriteRenderer>(go, s => s.sprite = Make.Sprite(name));
        Make.Box(go, 1.5f, 0.6f);
        Make.Tmp(go, "Label", 0f, 0f, label);
        return Make.Add<RALNONOButton>(go, b =>
        {
            // Callers add listeners straight after this call, so both events are created here.
            b.onTapEvent = new UnityEvent();
            b.onHoldEvent = new UnityEvent();
        });
    }
}
