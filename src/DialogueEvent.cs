using UnityEngine;

public class DialogueEvent : CutsceneSubEvent
{
    public DialogueLine[] dialogueLines;
    public float backgroundDimAmount;
    /// <summary>
    /// Leaves the panel and portraits up after the last line, for a scene that continues.
    /// </summary>
    public bool keepLastLineOnscreen;
}
