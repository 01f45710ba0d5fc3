/*
 * Slides a drawer between its starting local position and a set open position in response to
 * touches. Start records the start position, registers for touch notifications and opens the
 * drawer, and every later re-enable opens it again. A tap or touch end toggles between the Open
 * and Close coroutines. controlsLocked blocks new toggles while a move is running. Closing fires
 * onCloseEvents only once the drawer is back at its start position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DrawerInterface : RALNONOTouchRegistree
{
    bool controlsLocked = false;

    Vector3 startPos;
    [SerializeField]
    Vector3 openPosition;

    [SerializeField]
    float openSpeed;
    [SerializeField]
    float closeSpeed;

    bool isOpen = false;
    /// <summary>
    /// Keeps OnEnable from opening the drawer before Start has captured startPos.
    /// </summary>
    private bool initialized = false;

    public UnityEvent onCloseEvents;

    void Start()
    {
        startPos = transform.localPosition;

        RegisterForTouchNotifs();
        initialized = true;

        StartCoroutine(Open());
    }

    private void OnEnable()
    {
        if (initialized) //don't run on first pass
        {
            StartCoroutine(Open());
        }
    }


    // Update is called once per frame
    void Update()
    {

    }

    public override void OnTouchBegin()
    {
    }

    public override void OnTap()
    {
        // A tap is handled the same way as a touch release.
        OnTouchEnd();
    }

    public override void OnTouchContinue()
    {

    }

    public override void OnTouchEnd()
    {
        if (!controlsLocked)
        {
            if (isOpen)
            {
                StartCoroutine(Close());
            }
            else
            {
                StartCoroutine(Open());
            }
        }
 
    }

    IEnumerator Open()
    {
        controlsLocked = true;
        yield return RALNONOLerpTools.instance.Lerp_BounceAtEnd_Coroutine(transform, startPos, openPosition, openSpeed, 0.16f);
        isOpen = true;
        controlsLocked = false;
        yield return null;
    }

    IEnumerator Close()
    {
        controlsLocked = true;
        yield return RALNONOLerpTools.instance.Lerp_Coroutine_Local(transform, openPosition, startPos, closeSpeed);
        isOpen = false;
        controlsLocked = false;
        onCloseEvents.Invoke();
        yield return null;
    }



}
