/*
 * Runs a scene built around a puzzle: dialogue events 0, 1 and 2 in order, with music changes and
 * a portrait fade, and between the second and third a wait that lets the player act until the
 * puzzle manager reports progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoviePrefab_BScene_2_1 : MoviePrefabBase
{
    private bool goToPartTwo;

    protected override IEnumerator RunMovie()
    {
        RALNONOMusicManager.FadeMusicOut(1.5f);

        MainMenuManager menuMan = GameObject.Find("MainMenuManagerObj").GetComponent<MainMenuManager>();
        if (menuMan) menuMan.SetMainMenuView();

        // dialogueEvents must hold at least three entries, indexed 0 to 2 here.
        yield return RunDialogueEvent(dialogueEvents[0]);

        RALNONOMusicManager.PlayMusic("BTheme", true, 1f, 0f, false);

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.9f);

        GameObject leftPortrait = GameObject.Find("LeftPortrait2");
        PortraitRig pr = leftPortrait.GetComponentInChildren<PortraitRig>();
        yield return pr.FadePortraitColor(2.5f, Color.white);

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.4f);

        yield return RunDialogueEvent(dialogueEvents[1]);

        CutsceneManager.DimBackground(0);

        // The base class turned touch off before RunMovie, so input is opened only for the puzzle
        // stretch and closed again once the flag below is set.
        RALNONOButton.forceInputActive = true;
        RALNONOTouchProxy.SetTouchControlsEnabled(true);

        PuzzleManager puzzleManager = GameObject.Find("PuzzleManagerObj").GetComponent<PuzzleManager>();
        // The listener sets goToPartTwo, which the loop below polls once per frame.
        puzzleManager.onAdvancePuzzleProgress.AddListener(OnAdvancePuzzleProgress);

        while (!goToPartTwo) yield return null;

        RALNONOButton.forceInputActive = false;

        RALNONOTouchProxy.SetTouchControlsEnabled(false);
        puzzleManager.FinishPuzzle(PuzzleID.P2_1);

        yield return RunDialogueEvent(dialogueEvents[2]);

        CutsceneManager.DimBackground(0);

        RALNONOMusicManager.FadeMusicOut(1.5f);

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.6f);

        RALNONOMusicManager.PlayMusic("TitleScreen", true, 1f, 1f, false);
        yield return null;
    }

    private void OnAdvancePuzzleProgress()
    {
        goToPartTwo = true;
    }
}
