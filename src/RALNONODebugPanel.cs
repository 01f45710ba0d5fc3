using UnityEngine;

/// <summary>
/// Debug output shared by the level and movie managers; each line goes to the log.
/// </summary>
public static class RALNONODebugPanel
{
    public static void LogText(string text)
    {
        Debug.Log(text);
    }
}
