/*
 * Runs the title screen once the music manager reports that it is initialized. It then fades in
 * from black, shows the main menu view and initializes puzzles. It plays the opening movie only on
 * the initial title startup with playIntro set, and picks the music from the current puzzle.
 * SetMenuView deactivates every view, calls Enter on the chosen one and points the touch proxy at
 * that view's GraphicRaycaster. The remaining public methods are entry points for UI buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    public Image blackScreen;

    public RALNONOGameView[] menuViews;
    private RALNONOGameView currentMenuView;

    public GameObject creditsMessage;

    [SerializeField]
    private PuzzleManager puzzleManager;

    public bool playIntro = true;

    // Start is called before the first frame update
    void Start()
    {
        if (RALNONOMusicManager.IsInitialized())
        {
            EnterMainMenu();
        }
        else
        {
            // If the music manager is not ready yet, entry is deferred until its onInitialized
            // event fires.
            RALNONOMusicManager.onInitialized.AddListener(EnterMainMenu);
        }

    }

    void EnterMainMenu()
    {
        blackScreen.gameObject.SetActive(true);
        StartCoroutine(RALNONOImageUtils.FadeImageAlpha(blackScreen, 2.0f, 1.0f, 0.0f));

        //menu logic starts here!
        SetMenuView(menuViews[(int)MainMenuViewIndex.MAINMENU]);
        // Puzzle state is initialized before the current puzzle ID is read below to choose the
        // music.
        puzzleManager.Initialize();


        if (GameManager.IsInitialTitleStartup() && playIntro)
        {
            MovieManager.PlayMovie("OpeningTitlesMovieData");
        }

        if (puzzleManager.GetCurrentPuzzleID() == PuzzleID.P2_1)
        {
            RALNONOMusicManager.PlayMusic("SolvingAMystery", true, 1.0f, 0.0f, false);
        }
        else
        {
            RALNONOMusicManager.PlayMusic("TitleScreen", true, 1.0f, 0.0f, false);
        }

    }

    public void SetMenuView(RALNONOGameView menuView)
    {
        if (currentMenuView) //null check
        {
            currentMenuView.Exit();
        }

        // Every view is deactivated before the chosen view's Enter runs.
        foreach (RALNONOGameView view in menuViews)
        {
            view.gameObject.SetActive(false);
        }

        menuView.Enter();

        currentMenuView = menuView;

        RALNONOTouchProxy.SetGraphicRaycaster(menuView.GetComponent<GraphicRaycaster>());

    }

    public void SetMainMenuView()
    {
        SetMenuView(menuViews[(int)MainMenuViewIndex.MAINMENU]);
    }

    public void ToggleCreditsMessage()
    {
        creditsMessage.SetActive(!creditsMessage.activeInHierarchy);
    }

    public void DebugEnterLevel(string levelName)
    {
        GameManager.EnterLevel(levelName, new LoadParameters(), string.Empty, true);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

}
