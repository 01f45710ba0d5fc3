/*
 * Animates a layered character portrait through four Animators (head, eyes, chest and accessory)
 * that Start finds by child name under `character`. The public setters write Animator parameters:
 * a Motion float, a Mood float, an Outfit float, an isTalking float, a lookAtPlayer bool and a
 * blink trigger. Update can fire a blink on any frame. `fullyInitialized` turns true only at the
 * end of Start, so PortraitSlot polls IsFullyInitialized before it applies mood and outfit to a
 * freshly instantiated rig.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PortraitRig : MonoBehaviour
{
    /// <summary>
    /// Compared against Random.value every frame, so the blink rate depends on frame rate: 0.01 at
    /// 60 fps averages about 0.6 blinks per second, and 0 never blinks on its own.
    /// </summary>
    public float blinkChance; //Probability that the portrait will blink on any given update cycle. 

    /// <summary>
    /// Only `character` has to be assigned; head, eyes, chest and accessory are overwritten in
    /// Start from the hierarchy.
    /// </summary>
    public GameObject character, head, eyes, chest, accessory;
    private Image eyesImg, accessoryImg, headImg, chestImg;
    private Animator eyes_anim, accessory_anim, head_anim, chest_anim;

    /// <summary>
    /// Start runs on the rig's first frame, not inside Instantiate, so this stays false for at
    /// least that long after the rig is created.
    /// </summary>
    private bool fullyInitialized = false;

    private Emotion curEmotion;

    // Use this for initialization
    void Start()
    {
        // Requires children named "Head" and "Chest" under character, and "Eyes" and "Accessory"
        // under Head; if any is missing, Find returns null and reading .gameObject throws.
        head = character.transform.Find("Head").gameObject;
        eyes = head.transform.Find("Eyes").gameObject;
        accessory = head.transform.Find("Accessory").gameObject;
        chest = character.transform.Find("Chest").gameObject;

        headImg = head.GetComponent<Image>();
        accessoryImg = accessory.GetComponent<Image>();
        eyesImg = eyes.GetComponent<Image>();
        chestImg = chest.GetComponent<Image>();

        accessory_anim = accessory.GetComponent<Animator>();
        accessory_anim.SetBool("isAccessory", true);

        eyes_anim = eyes.GetComponent<Animator>();
        eyes_anim.SetBool("isEyes", true);

        head_anim = head.GetComponent<Animator>();
        head_anim.SetBool("isHead", true);

        chest_anim = chest.GetComponent<Animator>();
        chest_anim.SetBool("isChest", true);

        fullyInitialized = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Random.value < blinkChance)
        {
            Blink();
        }
    }

    public void SetMotion(float motion)
    {
        // The accessory Animator does not receive Motion.
        eyes_anim.SetFloat("Motion", motion);
        head_anim.SetFloat("Motion", motion);
        chest_anim.SetFloat("Motion", motion);
    }

    public void Blink()
    {
        eyes_anim.SetTrigger("blink");
    }

    public void SetTalking(bool b)
    {
        if (b)
        {
            // isTalking is a float parameter, set to 1 or 0, not an Animator bool.
            head_anim.SetFloat("isTalking", 1);
        }
        else
        {
            head_anim.SetFloat("isTalking", 0);
        }
    }

    public void SetLookingAtPlayer(bool b)
    {
        if (b)
        {
            eyes_anim.SetBool("lookAtPlayer", true);
        }
        else
        {
            eyes_anim.SetBool("lookAtPlayer", false);
        }
    }

    public void SetOutfit(float f)
    {
        // Only chest and accessory react to outfit; head and eyes are left as they are.
        chest_anim.SetFloat("Outfit", f);
        accessory_anim.SetFloat("Outfit", f);
    }

    public void SetMood(Emotion mood)
    {
        // Example: ANNOYED gives 3, which is written to Mood on eyes, head and chest; any emotion
        // not listed falls back to 0, the same as NEUTRAL.
        float emoOffset = 0;

        switch (mood)
        {

            case Emotion.NEUTRAL:
                emoOffset = 0;
                break;
            case Emotion.HAPPY:
                emoOffset = 1;
                break;
            case Emotion.NERVOUS:
                emoOffset = 2;
                break;
            case Emotion.ANNOYED:
                emoOffset = 3;
                break;
            case Emotion.ANGRY:
                emoOffset = 4;
                break;
            case Emotion.FURIOUS:
                emoOffset = 5;
                break;

            default:
                emoOffset = 0;
                break;

        }
        Debug.Log("setting portrait mood to " + emoOffset);

        eyes_anim.SetFloat("Mood", emoOffset);
        head_anim.SetFloat("Mood", emoOffset);
        chest_anim.SetFloat("Mood", emoOffset);

        // GetEmotion returns the enum's default value until SetMood has been called once.
        curEmotion = mood;
    }

    public Emotion GetEmotion()
    {
        return curEmotion;
    }

    public IEnumerator FadePortraitColor(float duration, Color toColor)
    {
        // The fades start only after this 0.2 s wait, so the whole call takes duration + 0.2 s;
        // PortraitSlot passes 0 to silhouette a rig, which still waits the 0.2 s.
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.2f);

        // Only head, eyes and chest are faded; the accessory image keeps its color.
        StartCoroutine(RALNONOLerpTools.instance.LerpColor_Coroutine(headImg, headImg.color, toColor, duration));
        StartCoroutine(RALNONOLerpTools.instance.LerpColor_Coroutine(eyesImg, eyesImg.color, toColor, duration));
        StartCoroutine(RALNONOLerpTools.instance.LerpColor_Coroutine(chestImg, chestImg.color, toColor, duration));
        // The three lerps run as separate coroutines; waiting the same duration lets the caller
        // resume about when they end without tracking them.
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(duration);

        yield return null;
    }

    //Gross workaround because it takes a frame for the Animators to load, and they need to be loaded to do anything with this, which sucks when you need the calling function to wait for them to be ready.

    public bool IsFullyInitialized()
    {
        // Setters called before this is true would use Animator fields that are still null.
        return fullyInitialized;
    }

}
