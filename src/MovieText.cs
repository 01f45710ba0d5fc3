/*
 * One reusable text box for a movie, pooled by MovieManager through its FREE or OCCUPIED state.
 * ProcessEvent starts a coroutine that clears the box, positions and sizes it, then fades in,
 * holds and fades out before marking it FREE. With typing text the box is configured for typing,
 * and writing starts as a separate coroutine after the fade-in. Without typing, the whole text is
 * set before the fade-in. EndText stops the event coroutine, clears the box and frees it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MovieText : MonoBehaviour
{
    // text box
    private RALNONOTextBox textBox;
    /// <summary>
    /// Defaults to FREE, the first enum member, so a new box is usable at once.
    /// </summary>
    private AvailabilityState curState;

    private IEnumerator curCoroutine;

    private void Awake()
    {
        textBox = GetComponent<RALNONOTextBox>();
        textBox.interruptSound = false;
    }


    void Start()
    {
        
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void ProcessEvent(MovieTextEvent tEvent)
    {
        curCoroutine = ProcessEvent_Coroutine(tEvent);
        StartCoroutine(curCoroutine);
    }

    private IEnumerator ProcessEvent_Coroutine(MovieTextEvent tEvent)
    {
        curState = AvailabilityState.OCCUPIED;

        //make sure the text is empty
        textBox.ClearText();

        transform.SetAsLastSibling();

        textBox.SetPosition(new Vector2(tEvent.textBoxPosX, tEvent.textBoxPosY));
        textBox.SetFontSize(tEvent.fontSize);
        textBox.SetCharsPerLine(tEvent.charsPerLine);

        if (tEvent.typingText)
        {
            textBox.ConfigureTextBox(false, tEvent.typingCharTime, SoundClipManager.GetSoundClip(tEvent.typingSoundName), tEvent.textInterruptSound, 0.85f, 1.15f);

            //Fade in
            yield return textBox.FadeText(tEvent.fadeInTime, 0.0f, 1.0f);

            // This is not awaited, so the text types out during the hold. The hold's length is
            // fixed by the event timings, not by how long typing takes.
            StartCoroutine(textBox.WriteText(tEvent.text, false, false));

            //wait
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(tEvent.totalDuration - tEvent.fadeInTime - tEvent.fadeOutTime);

            //Fade out
            yield return textBox.FadeText(tEvent.fadeOutTime, 1.0f, 0.0f);
        }
        else
        {
            textBox.SetText(tEvent.text);

            //Fade in
            yield return textBox.FadeText(tEvent.fadeInTime, 0.0f, 1.0f);

            //wait
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(tEvent.totalDuration - tEvent.fadeInTime - tEvent.fadeOutTime);

            //Fade out
            yield return textBox.FadeText(tEvent.fadeOutTime, 1.0f, 0.0f);
        }

        curState = AvailabilityState.FREE;
        yield return null;
    }

    public AvailabilityState GetAvailabilityState()
    {
        return curState;
    }

    public void EndText()
    {
        // An already FREE box is left untouched.
        if (curState == AvailabilityState.OCCUPIED)
        {
            if(curCoroutine != null)
            {
                StopCoroutine(curCoroutine);
            }
            curCoroutine = null;

            textBox.ClearText();

            curState = AvailabilityState.FREE;
        }
    }
}
