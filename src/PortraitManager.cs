using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PortraitManager : MonoBehaviour
{

    public PortraitSlot[] leftSlots, rightSlots;
    private int curCallbackCount = 0;
    public int slotUsageCount = 0;
    

    void Start()
    {

    }

    void Update()
    {

    }

    public delegate void PortraitManagerCallback();

    public PortraitSlot GetFreePortraitSlot(LeftRight lr, CharacterEnum character)
    {
        if (lr == LeftRight.LEFT)
        {
            return GetFreePortraitSlot_Internal(ref leftSlots, character);
        }
        else
        {
            return GetFreePortraitSlot_Internal(ref rightSlots, character);
        }
    }

    //Internal function for getting portrait slots. Prefers a slot already holding the character, then an unoccupied slot, or if all are occupied it takes the one used first.
    private PortraitSlot GetFreePortraitSlot_Internal(ref PortraitSlot[] slots, CharacterEnum character)
    {
        //Step 1: check and see if there's a slot with our target character in it. IF there is, return that. 
        foreach (PortraitSlot s in slots)
        {
            if (s.GetCharacter() == character)
            {
                return s;
            }
        }

        //Step 2: Otherwise, look for an unoccupied slot. 
        foreach (PortraitSlot s in slots)
        {
            if (s.IsOccupied() == false)
            {
                return s;
            }
        }

        //Step 3: If no unoccupied slot is available, start looking for one with the earliest usage value. 
        PortraitSlot psToReturn = slots[0];
        int psUsageValue = int.MaxValue;
        foreach (PortraitSlot s in slots)
        {
            int sUsageValue = s.GetUsageValue();
            if (sUsageValue < psUsageValue)
            {
                psUsageValue = sUsageValue;
                psToReturn = s;
            }
        }
        return psToReturn;
    }

    public void SetPortraitsUnoccupied()
    {
        SetPortraitsUnoccupied_Internal(ref leftSlots);
        SetPortraitsUnoccupied_Internal(ref rightSlots);
    }

    private void SetPortraitsUnoccupied_Internal(ref PortraitSlot[] slots)
    {
        foreach (PortraitSlot s in slots)
        {
            s.ClearOccupied();
        }
    }


    /// <summary>
    /// Slides each requested character into a slot and yields until every started slot has reported
    /// back. At most four entries are accepted, otherwise it throws before any slot is touched.
    /// </summary>
    public IEnumerator MovePortraitsOnscreen(EnterExitData[] eeData)
    {
        if (eeData.Length > 4)
        {
            throw new System.Exception("Too many characters passed into MovePortraitsOnscreen()");
        }

        int numCallbacks = 0;
        for (int i = 0; i < eeData.Length; i++)
        {
            // The counter goes up for every entry, even skipped ones, so a later entry always gets
            // a higher usage value and is evicted later.
            slotUsageCount++;

            PortraitSlot s = GetFreePortraitSlot(eeData[i].side, eeData[i].character);
            // A slot already onscreen with this character starts no coroutine and is not counted,
            // so the wait below never expects a callback that cannot arrive.
            if (s.GetState() != OnscreenOffscreenState.ONSCREEN || s.GetCharacter() != eeData[i].character) //dont call SetCharacter if the target is already onscreen with that character
            {
                s.SetUsageValue(slotUsageCount);
                numCallbacks++;
                StartCoroutine(s.SetCharacterWithCallback(PortraitManagerCallbackFunction, eeData[i].character, eeData[i].emo, eeData[i].outfit, false, eeData[i].forceOutfitRefresh));
            }
        }
        // With zero callbacks this returns straight away, because the shared counter already
        // equals zero.
        yield return AwaitCallbacks(numCallbacks);

        yield return null;
    }

    public IEnumerator MovePortraitsOffscreen(EnterExitData[] eeData)
    {
        List<CharacterEnum> characterList = new List<CharacterEnum>();
        for (int i = 0; i < eeData.Length; i++)
        {
            characterList.Add(eeData[i].character);
        }

        //If we don't do this we don't call the portrait characters' flyouts.
        int numPortraitsToMove = 0;
        foreach (PortraitSlot s in leftSlots)
        {
            if (characterList.Contains(s.GetCharacter()))
            {
                numPortraitsToMove++;
                s.StartCoroutine(s.MoveOffscreenWithCallback(PortraitManagerCallbackFunction));
            }
        }
        foreach (PortraitSlot s in rightSlots)
        {
            if (characterList.Contains(s.GetCharacter()))
            {
                numPortraitsToMove++;
                s.StartCoroutine(s.MoveOffscreenWithCallback(PortraitManagerCallbackFunction));
            }
        }

        yield return AwaitCallbacks(numPortraitsToMove);

        yield return null;
    }

    public IEnumerator MovePortraitsOffscreen()
    {
        foreach (PortraitSlot s in leftSlots)
        {
            s.StartCoroutine(s.MoveOffscreenWithCallback(PortraitManagerCallbackFunction));
        }
        foreach (PortraitSlot s in rightSlots)
        {
            s.StartCoroutine(s.MoveOffscreenWithCallback(PortraitManagerCallbackFunction));
        }

        // Every slot is moved and counted, occupied or not, so each one must finish its move for
        // the wait to end.
        yield return AwaitCallbacks(leftSlots.Length + rightSlots.Length);

        yield return null;
    }

    /// <summary>
    /// Callbacks share one counter, so two of these waits running at once would mix counts. An
    /// overshoot past slotCount is never caught and the wait then spins for good.
    /// </summary>
    private IEnumerator AwaitCallbacks(int slotCount)
    {
        while (curCallbackCount != slotCount)
        {
            yield return null;
        }
        curCallbackCount = 0;
        yield return null;
    }

    private void PortraitManagerCallbackFunction()
    {
        curCallbackCount++;
    }

}
