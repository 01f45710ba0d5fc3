/*
 * Slides a portrait vertically between an offscreen Y and a middle-of-screen Y, and owns the rig
 * instantiated under its DialoguePortrait. SetCharacter moves offscreen, replaces the rig when the
 * character or outfit changed or a refresh is forced, then moves back onscreen. A separate
 * coroutine applies mood and outfit once the new rig reports that it is initialized. The
 * WithCallback wrappers call PortraitManager's delegate after their move, and the manager counts
 * these calls to know when every slot has finished.
 */
using UnityEngine;
using System.Collections;

public class PortraitSlot : MonoBehaviour {

	/// <summary>
	/// These are local Y positions; every move keeps the slot's current X.
	/// </summary>
	public float offscreenYPos, middleOfScreenYPos, lerpSpeed;
    private bool occupied = false;
    private CharacterEnum curCharacter;
    private float curOutfit = 0;
    private RectTransform rt;
    public DialoguePortrait myPortrait;
    private OnscreenOffscreenState curState = OnscreenOffscreenState.OFFSCREEN;

    /// <summary>
    /// PortraitManager stamps this with a counter that it increments before use, so the first stamp
    /// is 1; a slot never stamped stays at -1 and is the first picked when every slot is occupied.
    /// </summary>
    private int usageValue = -1; //Used for sorting through PortraitSlots

	void Start () {
        // Every move reads rt, so no move can run before Start.
        rt = GetComponent<RectTransform>();
	}
	
	void Update () {
	
	}

    public bool IsOccupied()
    {
        return occupied;
    }

    public int GetUsageValue()
    {
        return usageValue;
    }

    public void SetUsageValue(int v)
    {
        usageValue = v;
    }

    public DialoguePortrait GetPortrait()
    {
        return myPortrait;
    }

    private IEnumerator MoveToOnscreenPosition()
    {

        Vector2 localPos = rt.localPosition;
        Vector2 dest = new Vector2(localPos.x, middleOfScreenYPos);
        yield return RALNONOLerpTools.instance.Lerp_BounceAtBeginning_Coroutine(rt, localPos, dest, lerpSpeed, 0.1f);
        yield return null;
    }

    public IEnumerator MoveToOffscreenPosition()
    {
        Vector2 localPos = rt.localPosition;
        Vector2 dest = new Vector2(localPos.x, offscreenYPos);
        yield return RALNONOLerpTools.instance.Lerp_BounceAtEnd_Coroutine(rt, localPos, dest, lerpSpeed, 0.1f);
        yield return null;
    }

    public OnscreenOffscreenState GetState()
    {
        return curState;
    }

    public void SetState(OnscreenOffscreenState s)
    {
        switch (s)
        {
            case OnscreenOffscreenState.ONSCREEN:
                StartCoroutine(MoveToOnscreenPosition());
                break;
            case OnscreenOffscreenState.OFFSCREEN:
                StartCoroutine(MoveToOffscreenPosition());
                break;
        }
        // curState changes as soon as the move starts. SetCharacter and MoveOffscreenWithCallback
        // move the slot without touching it, so GetState reports only the last SetState call.
        curState = s;
    }

    public void SetPortrait(DialoguePortrait p)
    {
        myPortrait = p;
    }

    public IEnumerator MoveOffscreenWithCallback(PortraitManager.PortraitManagerCallback callback)
    {
        // The callback fires only after the slide has fully finished.
        yield return MoveToOffscreenPosition();
        callback();
        yield return null;
    }

    public IEnumerator SetCharacterWithCallback(PortraitManager.PortraitManagerCallback callback, CharacterEnum ce, Emotion em = Emotion.NEUTRAL, float outfitIn = 0, bool startSilhouetted = false, bool inForceOutfitRefresh = false)
    {
        yield return SetCharacter(ce, em, outfitIn, startSilhouetted, inForceOutfitRefresh);
        callback();
        yield return null;
    }

    public IEnumerator SetCharacter(CharacterEnum ce, Emotion em = Emotion.NEUTRAL, float outfitIn = 0, bool startSilhouetted = false, bool inForceOutfitRefresh = false)
    {
        occupied = true;
        // Example: the same character with outfit changing from 0 to 1 gets a new rig; the same
        // character and outfit only marks the slot occupied and slides it onscreen, and `em` is
        // then not applied.
        if ((inForceOutfitRefresh == true) || (curCharacter != ce) || (curCharacter == ce && curOutfit != outfitIn))
        {
            //Need to generate a new rig
            yield return MoveToOffscreenPosition();
            if (myPortrait != null && myPortrait.portraitRig != null)
            {
                Destroy(myPortrait.portraitRig.gameObject);
            }

            // The new rig is parented under the portrait's RectTransform after the old rig was
            // destroyed above, so each slot holds one rig at a time.
            GameObject newPortrait = Instantiate(SpriteManager.GetPortraitRigPrefab(ce), myPortrait.GetRectTransform());
            myPortrait.portraitRig = newPortrait.GetComponent<PortraitRig>();
            // Started rather than awaited, because the new rig's Start has not run yet; the slide
            // back onscreen goes ahead while the mood and outfit wait.
            StartCoroutine(WaitForRigInitializationThenSetup(myPortrait, em, outfitIn)); // a little gross but we have to do this at least for now?

            if (startSilhouetted == true)
            {
                // Blackens the rig before the slot moves onscreen, after FadePortraitColor's
                // built-in 0.2 s delay.
                yield return myPortrait.portraitRig.FadePortraitColor(0f, Color.black);
            }
        }

        // Stored after any rebuild, so the next call compares against these values.
        curCharacter = ce;
        curOutfit = outfitIn;

        yield return MoveToOnscreenPosition();
        yield return null;
    }

    IEnumerator WaitForRigInitializationThenSetup(DialoguePortrait portrait, Emotion em, float outfitIn)
    {
        // Checks once per frame until a rig is assigned and has finished its Start.
        while (portrait.portraitRig == null || portrait.portraitRig.IsFullyInitialized() == false)
        {
            yield return null;
        }
        portrait.portraitRig.SetMood(em);
        portrait.portraitRig.SetOutfit(outfitIn);
        yield return null;

    }

    public CharacterEnum GetCharacter()
    {
        return curCharacter;
    }

    public void ClearOccupied()
    {
        Debug.Log("PortraitSlot.ClearOccupied()");
        if (myPortrait != null && myPortrait.portraitRig != null)
        {
            Destroy(myPortrait.portraitRig.gameObject);
        }
        // NULL stops this slot matching a real character in PortraitManager's lookups; usageValue
        // is left unchanged.
        curCharacter = CharacterEnum.NULL;
        occupied = false;
    }

}
