/// <summary>
/// Index into the main menu's view list; MAINMENU is the first entry.
/// </summary>
public enum MainMenuViewIndex
{
    MAINMENU = 0
}
