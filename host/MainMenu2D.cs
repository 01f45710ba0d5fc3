using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The office menu: MainMenuManager with its black screen, views and credits message, and PuzzleManager
/// with its save button and puzzle movie pairs.
/// </summary>
public static class MainMenu2D
{
    public static void Build()
    {
        GameObject menuObj = Make.Root("MainMenuManagerObj");
        Make.Add<Canvas>(menuObj);
        Image black = Make.Image(menuObj, "MenuBlackScreen", 0f, 0f, 20f, 12f, Color.black);
        black.raycastTarget = false;

        GameObject mainView = Make.UI(menuObj, "MainMenuView", 0f, 0f, 20f, 12f);
        Make.Add<Canvas>(mainView);
        Make.Add<RALNONOGameView>(mainView);
        GameObject credits = Make.Tmp(menuObj, "CreditsMessage", 0f, 0f, "Made by the switchboard team. Thanks for playing!").gameObject;
        credits.SetActive(false);

        GameObject puzzleObj = Make.Root("PuzzleManagerObj");
        RALNONOButton saveButton = OfficeButton(puzzleObj, "SaveButton", -7.5f, 4f, "Save");
        PuzzleManager puzzles = Make.Add<PuzzleManager>(puzzleObj, p =>
        {
            Make.Set(p, "saveButton", saveButton);
            Make.Set(p, "puzzleMoviePairs", Make.ListOf(typeof(PuzzleManager), "PuzzleMoviePair",
                new[] { new object[] { PuzzleID.P2_1, "PuzzleSceneMovieData" } }, "puzzleID", "movieName"));
        });

        Make.Add<MainMenuManager>(menuObj, m =>
        {
            m.blackScreen = black;
            m.menuViews = new[] { mainView.GetComponent<RALNONOGameView>() };
            m.creditsMessage = credits;
            Make.Set(m, "puzzleManager", puzzles);
        });
        Make.Wake();
    }

    /// <summary>An office button: a sprite with a collider and a label, tapped through the touch proxy.</summary>
    public static RALNONOButton OfficeButton(GameObject parent, string name, float x, float y, string label)
    {
        GameObject go = Make.Child(parent, name, x, y);
        Make.Add<SpriteRenderer>(go, s => s.sprite = Make.Sprite(name));
        Make.Box(go, 1.5f, 0.6f);
        Make.Tmp(go, "Label", 0f, 0f, label);
        return Make.Add<RALNONOButton>(go, b =>
        {
            b.onTapEvent = new UnityEngine.Events.UnityEvent();
            b.onHoldEvent = new UnityEngine.Events.UnityEvent();
        });
    }
}
