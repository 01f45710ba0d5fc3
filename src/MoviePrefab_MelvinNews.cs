/*
 * Plays a scripted news broadcast: it reveals the TV objects, writes four lines through a text box
 * while switching the mouth animator between Talk and Idle, and swaps the pip image's sprite to
 * stage a cutaway with three knock sounds and a shrug. Two helper coroutines run beside RunMovie:
 * SetUpTextBox configures the text box once its audio is ready, and WaitThenShowMelvin changes the
 * pip sprite partway through the first line. Awake fixes the starting look before the movie
 * begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoviePrefab_MelvinNews : MoviePrefabBase
{
    public GameObject tvObjsParent;
    public GameObject breakingObj;
    public Image pip;
    public Sprite pipRocket1;
    public Sprite pipKnock1;
    public Sprite pipKnock2;
    public Sprite pipShrug;
    public Sprite pipRocket2;
    public Sprite pipNews;
    public RALNONOTextBox textBox;
    public Animator mouthAnim;
    public Animator newscasterAnim;
    public AudioClip metalHit;

    private GameObject mouthObj;

    private void Awake()
    {
        // Awake scales the prefab by 1.5, draws it above its siblings, hides the TV objects until
        // RunMovie shows them, and starts the pip on the news sprite.
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        transform.SetAsLastSibling();
        tvObjsParent.SetActive(false);
        pip.sprite = pipNews;
        mouthObj = mouthAnim.gameObject;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    protected override IEnumerator RunMovie()
    {
        RALNONOMusicManager.PlayMusic("NewsTheme", false, 0.6f, 0f, false);
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.8f);
        tvObjsParent.SetActive(true);

        // Started rather than awaited, so the timed waits below continue while it polls for audio.
        StartCoroutine(SetUpTextBox());

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(4);

        RALNONOMusicManager.FadeMusicOut(15f);

        breakingObj.SetActive(false);

        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1f);

        mouthAnim.SetTrigger("Talk");

        while (!textBox.IsAudReady()) yield return null;
        // Both this point and SetUpTextBox wait on IsAudReady, so no line is written before the
        // text box audio is ready; the sprite change is started here so it lands 2 seconds into
        // the first line.
        StartCoroutine(WaitThenShowMelvin());
        yield return textBox.WriteText("Breaking news: Melvin, a government intern, was found mysteriously dead this morning in Czechoslovakia.", false);

        mouthAnim.SetTrigger("Idle");
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.5f);

        mouthAnim.SetTrigger("Talk");
        yield return textBox.WriteText("There were no witnesses to this unfortunate accident.", false);

        mouthAnim.SetTrigger("Idle");
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.5f);

        pip.sprite = pipRocket2;

        mouthAnim.SetTrigger("Talk");
        yield return textBox.WriteText("Our correspondent is on the scene, trying to reach out to the residents of this nearby house.  Jim?", false);

        mouthAnim.SetTrigger("Idle");
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.8f);

        textBox.ClearText();
        // The mouth is hidden while the newscaster turns away for the cutaway and shown again
        // after the shrug.
        mouthObj.SetActive(false);
        newscasterAnim.SetTrigger("Turn");
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1f);

        pip.sprite = pipKnock1;
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1f);

        pip.sprite = pipKnock2;
        // Hits land 0.6 seconds apart: knock2 with the sound, 0.3 s on knock1, then knock2 again,
        // three times in all.
        SoundEffectPlayer.PlaySound(metalHit, 0.7f, false);
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.3f);

        pip.sprite = pipKnock1;
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.3f);

        pip.sprite = pipKnock2;
        SoundEffectPlayer.PlaySound(metalHit, 0.7f, false);
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.3f);

        pip.sprite = pipKnock1;
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.3f);

        pip.sprite = pipKnock2;
        SoundEffectPlayer.PlaySound(metalHit, 0.7f, false);
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.3f);

        pip.sprite = pipKnock1;
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(1.5f);

        pip.sprite = pipShrug;
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2f);

        mouthObj.SetActive(true);
        newscasterAnim.SetTrigger("Idle");
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.7f);

        mouthAnim.SetTrigger("Talk");
        yield return textBox.WriteText("More on this story as it develops.", false);

        mouthAnim.SetTrigger("Idle");
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2f);

        yield return null;
    }

    private IEnumerator SetUpTextBox()
    {
        while (!textBox.IsAudReady()) yield return null;
        // Runs once, after the same readiness check as RunMovie's wait.
        textBox.ConfigureTextBox(false, 0.05f, SoundClipManager.GetCharacterSoundClip(CharacterEnum.NEWSCASTER), false, 0.85f, 1.15f);
    }

    private IEnumerator WaitThenShowMelvin()
    {
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(2f);
        pip.sprite = pipRocket1;
    }
}
