/*
 * Wraps a PortraitRig so callers can set a portrait's mood, talking and gaze, and adds a
 * static-flicker effect. FlashFlicker plays the TVStatic sound and fades flickerImg's alpha from 0
 * up to 0.6 and back, 0.1 seconds each way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialoguePortrait : MonoBehaviour
{
	private RectTransform rt;
	public PortraitRig portraitRig;
	public Image portraitImg;
	public Image flickerImg;

	void Start()
	{
		rt = GetComponent<RectTransform>();
	}

	void Update()
	{

    }

	public RectTransform GetRectTransform()
	{
		return rt;
	}

	public void SetMood(Emotion emotion)
	{
		portraitRig.SetMood(emotion);
	}

	IEnumerator SetMood_Coroutine(Emotion emotion)
	{
		// Skips the call when the rig already shows this emotion, unlike SetMood, which always
		// forwards it.
		if(portraitRig.GetEmotion() != emotion)
		{
			portraitRig.SetMood(emotion);
		}

		yield return null;
	}

	public void SetTalking(bool b)
	{
		portraitRig.SetTalking(b);
	}

	public void SetLookingAtPlayer(bool b)
	{
		portraitRig.SetLookingAtPlayer(b);
	}

	public void FlashFlicker()
	{
		StartCoroutine(FlashFlicker_Coroutine());
	}

	IEnumerator FlashFlicker_Coroutine()
	{
		SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("TVStatic"), 0.6f, false, 1f, 1f);
		yield return RALNONOImageUtils.FadeImageAlpha(flickerImg, 0.1f, 0f, 0.6f);
		yield return RALNONOImageUtils.FadeImageAlpha(flickerImg, 0.1f, 0.6f, 0f);
		yield break;
	}

	public void SetColor(Color c)
	{
		portraitRig.FadePortraitColor(0, c);
	}
}
