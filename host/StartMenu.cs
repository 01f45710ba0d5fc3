/*
 * Builds two scenes in code and registers them with the engine by name; Scenes.RegisterAll calls
 * Register, so a name must be registered before any load by that name. The menu scene puts hidden
 * message panels and a black overlay under one root and hands them to StartScreenManager and
 * Credits. It then gives each action a game-style button whose tap calls a method on those
 * components. The editor scene makes two circuit slots, a LevelEditor and its spawn, save and
 * clear buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The old start menu "MainMenu" (StartScreenManager, ButtonManager, Credits) and the level editor's scene
/// "LevelEditor", which the menu's level select button opens (LevelSelectButton loads a scene by name).
/// </summary>
public static class StartMenu
{
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("LevelEditor", BuildLevelEditor);
    }

    static void BuildMainMenu()
    {
        GameObject root = Make.Root("StartScreenObj");
        GameObject levelSelect = Make.Child(root, "LevelSelectPanel");
        GameObject thankYou = Message(root, "DemoThankYou", 0f, 0f, "Thank you for playing the demo!");
        GameObject creditsMessage = Message(root, "CreditsMessage", 0f, -1f, "Made by the switchboard team.");
        GameObject credits = Message(root, "CreditsPanel", 0f, -2f, "Credits: the switchboard team.");
        GameObject instructions = Message(root, "InstructionsPanel", 0f, -3f, "Route each caller to its recipient.");
        Image black = Make.Image(root, "BlackScreen", 0f, 0f, 20f, 12f, Color.black);
        // The overlay stretches over the whole menu, so it must not take raycasts or it would
        // swallow taps meant for the buttons beneath.
        black.raycastTarget = false;
        // The lambda fills the manager's references to the panels built above.
        StartScreenManager start = Make.Add<StartScreenManager>(root, s =>
        {
            s.levelSelectPanel = levelSelect;
            s.demoThankYou = thankYou;
            s.creditsMessage = creditsMessage;
            s.blackScreen = black.gameObject;
        });
        ButtonManager buttons = Make.Add<ButtonManager>(root);
        Credits toggles = Make.Add<Credits>(root, c =>
        {
            c.credits = credits;
            c.instructions = instructions;
        });

        Button(root, "OpenLevelSelectButton", -7f, 4f, "Level Select", start.OpenLevelSelect);
        // "MainMenu2D" is the scene that Scenes.RegisterAll registers.
        Button(root, "NewGameButton", -7f, 3f, "New Game", () => buttons.NewGameBtn("MainMenu2D"));
        Button(root, "CreditsButton", -7f, 2f, "Credits", start.ShowCredits);
        Button(root, "CreditsToggleButton", -7f, 1f, "Credits Panel", () => toggles.ToggleCredits(string.Empty));
        Button(root, "InstructionsButton", -7f, 0f, "Instructions", toggles.ToggleInstructions);
        Button(root, "QuitButton", -7f, -1f, "Quit", start.QuitGame);
        // The editor button is made under the level select panel, so it is active only while that
        // panel is.
        RALNONOButton editor = MainMenu2D.OfficeButton(levelSelect, "LevelEditorButton", 7f, 4f, "Level Editor");
        // "LevelEditor" matches the scene name registered in Register, so a tap on this button
        // loads the editor scene.
        editor.onTapEvent.AddListener(Make.Add<LevelSelectButton>(editor.gameObject, l => l.levelFilename = "LevelEditor").OnButtonPress);
        Button(levelSelect, "CloseLevelSelectButton", 7f, 3f, "Close", start.CloseLevelSelect);
        // Wake is called last, once every object and reference in the scene is in place.
        Make.Wake();
    }

    /// <summary>The editor's board: circuit slots (tag "Circuit", named as the level's switchboard slots) and its buttons.</summary>
    static void BuildLevelEditor()
    {
        GameObject root = Make.Root("LevelEditorObj");
        for (int i = 1; i <= 2; i++)
        {
            // With i = 1 and 2, x = i * 4 - 6 puts the slots at -2 and 2.
            GameObject slot = Make.Child(root, "CircuitSlot" + i, i * 4f - 6f, 0f);
            Make.Box(slot, 2f, 2f);
            Make.Add<RALNONOSlot>(slot, s =>
            {
                // Fields are set by name; slotID takes the object's name, such as "CircuitSlot1".
                Make.Set(s, "slotID", slot.name);
                Make.Set(s, "acceptedTags", new List<string> { "Circuit" });
            });
        }
        LevelEditor editor = Make.Add<LevelEditor>(root);
        // Item data is looked up once when the scene is built, and the spawn buttons' lambdas
        // reuse it.
        RALNONOItemData circuit = RALNONOItemData.FindItemDataByPath("Switchboard/Circuits/Circuit");
        RALNONOItemData gadget = RALNONOItemData.FindItemDataByPath("Switchboard/Gadgets/Stabilizer");
        Button(root, "SpawnCircuitButton", -7f, 4f, "Circuit", () => editor.SpawnCircuit(circuit));
        Button(root, "SpawnGadgetButton", -7f, 3f, "Gadget", () => editor.SpawnGadget(gadget));
        Button(root, "SaveLayoutButton", -7f, 2f, "Save", editor.SaveLevelLayoutToFile);
        Button(root, "ClearLayoutButton", -7f, 1f, "Clear", editor.ClearLayout);
        Make.Wake();
    }

    static GameObject Message(GameObject parent, string name, float x, float y, string text)
    {
        GameObject go = Make.Tmp(parent, name, x, y, text).gameObject;
        // Messages start hidden; the managers show them when needed.
        go.SetActive(false);
        return go;
    }

    /// <summary>A button of the game's own kind (RALNONOButton: a sprite and a collider, tapped through the touch proxy).</summary>
    static void Button(GameObject parent, string name, float x, float y, string label, UnityAction onTap)
    {
        MainMenu2D.OfficeButton(parent, name, x, y, label).onTapEvent.AddListener(onTap);
    }
}
