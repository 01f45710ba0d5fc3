/*
 * Base for menus with animated open and close. Subclasses supply the transition coroutines, and a
 * single tracked coroutine means Open or Close calls made mid-transition are dropped, not queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class RALNONOMenu : MonoBehaviour
{
    private Coroutine curTransitionCR = null;

    protected bool isOpen = false;

    public void Open() 
    {
        if (curTransitionCR == null)
            curTransitionCR = StartCoroutine(Open_Coroutine());
    }

    public void Close() 
    {
        if (curTransitionCR == null)
            curTransitionCR = StartCoroutine(Close_Coroutine());
    }

    private IEnumerator Open_Coroutine() 
    {
        if (!isOpen)
        {
            yield return OnOpen_Coroutine();
            // isOpen flips only after the subclass transition finishes; opening an already-open
            // menu just clears the tracker.
            isOpen = true;
        }

        curTransitionCR = null;
        yield return null;
    }

    private IEnumerator Close_Coroutine() 
    {
        if (isOpen)
        {
            yield return OnClose_Coroutine();
            isOpen = false;
        }

        curTransitionCR = null;
        yield return null;
    }

    protected abstract IEnumerator OnOpen_Coroutine();

    protected abstract IEnumerator OnClose_Coroutine();
}
