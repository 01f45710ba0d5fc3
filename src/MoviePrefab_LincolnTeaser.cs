/*
 * Plays a timed teaser: after configurable waits it lights the scene, rings a phone through an
 * Animator flag and a parallel sound loop, then runs two dialogue events with a portrait fade
 * between them and ends on a logo that fades out. The shared ringing flag ties the two coroutines
 * together: RunMovie sets it before starting LoopRingSound and clears it after ringingDuration,
 * which ends the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoviePrefab_LincolnTeaser : MoviePrefabBase
{
    private Animator anim;
    private Image img;

    public float timeBeforeLightsOn;
    public float timeBeforeRingingStarts;
    public GameObject blackScreenPrefab;
    public float ringingDuration = 6f;

    private bool ringing;

    private void Awake()
    {
        // Each lookup takes the first match in this object or its children; the movie drives both.
        anim = GetComponentInChildren<Animator>();
        img = GetComponentInChildren<Image>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    protected override IEnumerator RunMovie()
    {
        RALNONOMusicManager.FadeMusicOut(2f);
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(timeBeforeLightsOn);
        SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("ArenaLights"), 1f, false);
        anim.SetTrigger("LightOn");

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(timeBeforeRingingStarts);
        anim.SetBool("IsRinging", true);
        ringing = true;
        StartCoroutine(LoopRingSound());

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(ringingDuration);
        ringing = false;
        anim.SetBool("IsRinging", false);

        SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("PhonePickUp"), 1f, false);

        yield return RunDialogueEvent(dialogueEvents[0]);

        GameObject leftPortrait = GameObject.Find("LeftPortrait2");
        PortraitRig pr = leftPortrait.GetComponentInChildren<PortraitRig>();
        yield return pr.FadePortraitColor(2.5f, Color.white);

        yield return RunDialogueEvent(dialogueEvents[1]);

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2.1f);

        SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("DramaticBoom"), 1f, false);

        anim.SetTrigger("ShowLogo");
        // Moving the image to the last sibling draws it above its siblings for the logo.
        img.transform.SetAsLastSibling();
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(4f);

        anim.SetTrigger("FadeOutLogo");
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(7f);

        yield return null;
    }

    private IEnumerator LoopRingSound()
    {
        // With the default 6 seconds, rings start at 0, 2 and 4 seconds; the flag is read only
        // after each 2-second wait.
        while (ringing)
        {
            SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("PhoneRing"), 1f, false);
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2f);
        }
        yield return null;
    }
}
