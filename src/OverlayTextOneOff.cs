using System.Collections;
using UnityEngine;

/// <summary>
/// One overlay text box, spawned from a prefab for a cutscene, movie, quantum call or tutorial. It
/// writes its line at (xPos, yPos) and goes away waitAfterTextTime after the line is written; a
/// negative time keeps it until GoAway.
/// </summary>
public class OverlayTextOneOff : MonoBehaviour
{
    public float charTime = 0.03f;

    private RALNONOTextBox textBox;

    void Awake()
    {
        textBox = GetComponentInChildren<RALNONOTextBox>();
    }

    public void StartBehavior(OverlayTextEvent otEvent)
    {
        StartBehavior(otEvent.dLine, otEvent.speakerChar, otEvent.waitAfterTextTime, otEvent.xPos, otEvent.yPos);
    }

    public void StartBehavior(MovieOverlayTextEvent mote)
    {
        StartBehavior(mote.dLine, mote.speakerChar, mote.waitAfterTextTime, mote.xPos, mote.yPos);
    }

    /// <summary>
    /// A speaker other than NULL gives the text that character's colour and voice; with NULL the
    /// text keeps its colour and is silent.
    /// </summary>
    private void StartBehavior(string line, CharacterEnum speaker, float waitAfterTextTime, float xPos, float yPos)
    {
        textBox.SetPosition(new Vector2(xPos, yPos));

        AudioClip voiceClip = null;
        if (speaker != CharacterEnum.NULL)
        {
            voiceClip = SoundClipManager.GetCharacterSoundClip(speaker);
            textBox.SetTextColor(SpriteManager.GetCharacterColor(speaker));
        }
        textBox.ConfigureTextBox(true, charTime, voiceClip, false, 0.85f, 1.15f);

        StartCoroutine(Behavior_Coroutine(line, waitAfterTextTime));
    }

    private IEnumerator Behavior_Coroutine(string line, float waitAfterTextTime)
    {
        yield return textBox.WriteText(line);

        if (waitAfterTextTime >= 0f)
        {
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(waitAfterTextTime);
            GoAway();
        }
    }

    /// <summary>
    /// Replaces the text, typing it out; with skippable a tap shows the rest at once.
    /// </summary>
    public IEnumerator SetText(string text, bool skippable)
    {
        yield return textBox.WriteText(text, skippable);
    }

    /// <summary>
    /// Hides the box at once and destroys it at the end of the frame.
    /// </summary>
    public void GoAway()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
