/*
 * Collects digits from the rotary dial into a displayed number and checks it against the
 * configured number/event pairs after every digit. Start registers EnterNumber as the dial's input
 * callback. Each call to EnterNumber appends the digit, refreshes the text and starts a
 * CheckInputNumber coroutine. The first pair that passes its puzzle filter and equals the input
 * plays the confirm sound, fires its events and clears the input. Input that matches no pair is
 * kept, so later digits extend it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

/// <summary>
/// A number the desk phone reacts to. An empty specificToPuzzles list lets it match in any puzzle.
/// </summary>
[System.Serializable]
public class NumberEventPair
{
    public string phoneNumber;
    public List<PuzzleID> specificToPuzzles;
    public UnityEvent onDialEvents;
}

public class DeskPhoneManager : MonoBehaviour
{
    [SerializeField]
    private PuzzleManager puzzleManager;

    [SerializeField]
    List<NumberEventPair> phoneNumberEvents;

    [SerializeField]
    RotaryDialInterface rdi;

    [SerializeField]
    TextMeshPro inputText;

    [SerializeField]
    private GameObject timePhoneSlot;

    private AudioSource aud;

    private string curInputNumber = string.Empty;

    void Awake()
    {
        ClearInputNumber();
    }

    private void Start()
    {
        aud = GetComponent<AudioSource>();
        rdi.RegisterInputCallback(EnterNumber);
    }

    public void ClearInputNumber()
    {
        curInputNumber = string.Empty;
        UpdateInputText();
    }

    public void EnterNumber(string num)
    {
        curInputNumber += num;
        UpdateInputText();
        StartCoroutine(CheckInputNumber());
    }

    void UpdateInputText()
    {
        inputText.text = curInputNumber;
    }

    IEnumerator CheckInputNumber()
    {
        bool isValidNumber = false;

        foreach (NumberEventPair nep in phoneNumberEvents)
        {
            if (ShouldUseNumberEventPair(nep))
            {
                isValidNumber = true;
                // Waits for the confirm clip to finish before the events are invoked, so the sound
                // plays first.
                yield return ConfirmAnimation();
                nep.onDialEvents.Invoke();
                break;
            }
        }

        if (isValidNumber)
        {
            ClearInputNumber();
        }

       


        yield return null;
    }

    private bool ShouldUseNumberEventPair(NumberEventPair nep)
    {
        bool ret = false;
        if (nep.specificToPuzzles.Count == 0 || nep.specificToPuzzles.Contains(puzzleManager.GetCurrentPuzzleID()))
        {
            // Matching is exact string equality on the whole input. With "555" configured, the
            // input "55" does not match, and after "5555" this pair cannot match again until the
            // input is cleared.
            ret = nep.phoneNumber == curInputNumber;   
        }

        return ret;
    }

    IEnumerator ConfirmAnimation()
    {
        if (aud)
        {
            aud.Play();
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(aud.clip.length, false, false);
        }

        yield return null;
    }
}
