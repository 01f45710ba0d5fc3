using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DialogueBox : MonoBehaviour {
    private RALNONOTextBox textBox;
    private DialogueManager dialogueManager;
    private AudioSource audioSrc;
    [SerializeField]
    private Animator waveformAnim;
    private RectTransform rt;

    public float lerpSpeed = 200;
    public float moveToBottomLerpSpeed = 900;

    public List<Image> whiteParts = new List<Image>();

    // For whoever implements this prefab next: anything that I should have made a subprefab that I didn't, but that needs to be one,
    // PLEASE MAKE IT INTO A SUBPREFAB, OTHERWISE THINGS WILL BREAK AND BE HARD TO TRACK!

	// Use this for initialization
	void Start () {
		dialogueManager = GameObject.FindGameObjectWithTag("CutsceneManager").GetComponent<DialogueManager>();
		audioSrc = GetComponent<AudioSource>();
        rt = GetComponent<RectTransform>();
        textBox = GetComponentInChildren<RALNONOTextBox>();

        textBox.ConfigureTextBox(true, 0.2f, null, false, 0.85f, 1.15f);
        textBox.onPlayVoiceClip.AddListener(PlayWaveformAnim);
	}
	
	// Update is called once per frame
	void Update () {
        
    }

    public void SetCharTime(float cTime) { textBox.SetCharTime(cTime); }

    public void SetSpeaker(CharacterEnum ce, float lerpTime, bool setColor)
    {
        textBox.SetAudioClip(SoundClipManager.GetCharacterSoundClip(ce));

        if (setColor)
        {
            foreach (Image image in whiteParts)
            {
                RALNONOLerpTools.LerpColor(image, image.color, SpriteManager.GetCharacterColor(ce), lerpTime);
            }
        }
    }

    public void ClearText()
    {
        textBox.ClearText();
    }

    public IEnumerator WriteText(string str, float cTime, bool isInterrupted, bool ignoreSilentChars)
    {
        textBox.SetCharTime(cTime);

        yield return textBox.WriteText(str, !isInterrupted, ignoreSilentChars);

        // The tap-to-continue icon appears only for lines that finish without interruption.
        if(!isInterrupted)
        {
            dialogueManager.SetTapToContinueIconPlaying(true);
        }

        yield return null;
    }

    /// <summary>
    /// Plays the animation for the three pieces of the dialogue box border that make up the waveform.
    /// </summary>
    private void PlayWaveformAnim()
    {     
       // A new trigger fires only while the play state is not running, so repeated voice clips do
       // not restart the animation.
       if (!waveformAnim.GetCurrentAnimatorStateInfo(0).IsName("DialogueWaveformPlay"))
       {
            waveformAnim.SetTrigger("PlayWaveform");
       }      
    }
}
