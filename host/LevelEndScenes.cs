using UnityEngine;

/// <summary>
/// The scenes a level ends in: "LevelResults" (ResultsScreenManager with its five texts and a button back
/// to the office) and "GameOver" (GameOverScreenManager with a button back to the office, and one that
/// retries the level from its last checkpoint).
/// </summary>
public static class LevelEndScenes
{
    public static void Register()
    {
        Engine.RegisterScene("LevelResults", BuildResults);
        Engine.RegisterScene("GameOver", BuildGameOver);
    }

    static void BuildResults()
    {
        GameObject root = Make.Root("ResultsScreen");
        ResultsScreenManager results = Make.Add<ResultsScreenManager>(root, r =>
        {
            Make.Set(r, "titleText", Make.Tmp(root, "TitleText", 0f, 3f));
            Make.Set(r, "callsRoutedText", Make.Tmp(root, "CallsRoutedText", -2f, 1f));
            Make.Set(r, "callsRoutedValue", Make.Tmp(root, "CallsRoutedValue", 3f, 1f));
            Make.Set(r, "deathsText", Make.Tmp(root, "DeathsText", -2f, 0f, "Deaths ---"));
            Make.Set(r, "deathsValue", Make.Tmp(root, "DeathsValue", 3f, 0f));
        });
        MainMenu2D.OfficeButton(root, "OfficeButton", 0f, -3f, "Office").onTapEvent.AddListener(results.ExitToOffice);
        Make.Wake();
    }

    static void BuildGameOver()
    {
        GameObject root = Make.Root("GameOverScreen");
        GameOverScreenManager gameOver = Make.Add<GameOverScreenManager>(root);
        Make.Tmp(root, "GameOverText", 0f, 2f, "Game Over");
        MainMenu2D.OfficeButton(root, "OfficeButton", -2f, -2f, "Office").onTapEvent.AddListener(gameOver.ExitToOffice);
        MainMenu2D.OfficeButton(root, "RetryButton", 2f, -2f, "Retry").onTapEvent.AddListener(gameOver.RetryFromCheckpoint);
        Make.Wake();
    }
}
