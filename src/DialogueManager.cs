/*
 * Runs scripted dialogue on the cutscene's shared GameObject. ExecuteDialogueEvent dims the
 * background and steps through an event's lines one at a time. Each line claims a portrait slot,
 * brings the dialogue panel on screen if it is away, sets the speaker and portrait, types the text
 * and then waits for a tap or key. ExecutePortraitEvent moves portraits on or off screen and shows
 * the panel first when needed. Start must run before any event, because it fetches the
 * CutsceneManager that the input waits rely on.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
	public DialogueBox dialogueBox;
	public DialoguePortrait leftPortrait;
	public DialoguePortrait rightPortrait;
	public PortraitRig leftPortraitRig, rightPortraitRig;
	public PortraitManager portraitManager;
	public DialoguePanel dialoguePanel;
	public Animator tapToContinueAnim;
	public float defaultCharTime;
	public float timeBetweenLines;
	public float timeBeforeTextWrite;
	public float timeBeforeBoxAppears;
	public float inputFreezeTime;
	public float boxColorLerpDuration;
	public SpeedButton speedButton;
	public PhotographPanel photographPanel;
	private CutsceneManager cutsceneManager;
	private PhotographManager photoManager;

	void Start()
	{
		photoManager = GetComponent<PhotographManager>();
		cutsceneManager = GetComponent<CutsceneManager>();
	}

	void Update()
	{
	}

	public IEnumerator ExecutePortraitEvent(PortraitEvent pe, DialogueLine nextLine)
	{
		if (pe.enterOrExit == EnterExit.EXIT)
		{
			yield return portraitManager.MovePortraitsOffscreen(pe.eeData);
		}
		else
		{
			// The box is emptied before any slide, so the previous line's text is not carried into
			// the portrait entrance.
			dialogueBox.ClearText();
			if (dialoguePanel.GetState() == OnscreenOffscreenState.OFFSCREEN)
			{
				// The speaker is applied instantly, with a zero lerp, so the box already shows the
				// coming line's speaker as it moves in; a null nextLine skips this.
				if (nextLine != null)
				{
					dialogueBox.SetSpeaker(nextLine.speakerChar, 0f, true);
				}
				yield return dialoguePanel.SetState(OnscreenOffscreenState.ONSCREEN);
			}
			yield return portraitManager.MovePortraitsOnscreen(pe.eeData);
		}
		yield return null;
	}

	public IEnumerator ExecuteDialogueEvent(DialogueEvent de)
	{
		CutsceneManager.DimBackground(de.backgroundDimAmount);
		// For an empty dialogueLines array maxIndex is -1, so no line runs, but the slot clearing
		// below still happens unless keepLastLineOnscreen is set.
		int maxIndex = de.dialogueLines.Length - 1;
		for (int i = 0; i <= maxIndex; i++)
		{
			// Started as a separate coroutine and not awaited, so the freeze runs alongside the
			// line instead of delaying it.
			StartCoroutine(cutsceneManager.DisableInputFor(inputFreezeTime));

			FirstMiddleLast linePositionInSequence = FirstMiddleLast.MIDDLE;
			if (i == 0)
			{
				linePositionInSequence = FirstMiddleLast.FIRST;
			}
			// Checked after the FIRST test so that a one-line event (maxIndex 0) is marked LAST,
			// which is what lets its panel leave the screen.
			if (i == maxIndex)
			{
				linePositionInSequence = FirstMiddleLast.LAST;
			}
			yield return ExecuteDialogueLine(de.dialogueLines[i], linePositionInSequence, de.keepLastLineOnscreen);
		}

		if (!de.keepLastLineOnscreen)
		{
			ClearPortraitSlotsOccupied();
		}

		yield return null;
	}

	public void SetTapToContinueIconPlaying(bool b)
	{
		tapToContinueAnim.SetBool("PlayAnim", b);
	}

	IEnumerator ExecuteDialogueLine(DialogueLine dLine, FirstMiddleLast linePosInSequence, bool keepLastLineOnscreen)
	{
		// The shared counter rises by one for every line, and the slot that speaks is stamped with
		// the new value: if the counter was 3, this line's slot gets 4.
		portraitManager.slotUsageCount++;

		PortraitSlot slot = portraitManager.GetFreePortraitSlot(dLine.speakerSide, dLine.speakerChar);
		slot.SetUsageValue(portraitManager.slotUsageCount);

		dialogueBox.ClearText();

		// From off screen the colour change takes 0 seconds because the box is hidden while it
		// happens; when the box is already shown, it lerps over boxColorLerpDuration.
		if (dialoguePanel.GetState() == OnscreenOffscreenState.OFFSCREEN)
		{
			dialogueBox.SetSpeaker(dLine.speakerChar, 0f, dLine.setTextBoxColor);
			yield return dialoguePanel.SetState(OnscreenOffscreenState.ONSCREEN);
		}
		else
		{
			dialogueBox.SetSpeaker(dLine.speakerChar, boxColorLerpDuration, dLine.setTextBoxColor);
		}

		yield return slot.SetCharacter(dLine.speakerChar, dLine.emotion, dLine.outfit, dLine.startSilhouette, false);

		// Mood and gaze are applied only after SetCharacter has finished, on the portrait the slot
		// holds at that point.
		DialoguePortrait curPortrait = slot.GetPortrait();
		curPortrait.SetMood(dLine.emotion);
		curPortrait.SetLookingAtPlayer(dLine.lookAtPlayer);

		float cTime = dLine.textCharTime;
		// A textCharTime below -100 means use the inspector default: -999 gives defaultCharTime,
		// while 0.02 is used as is.
		if (cTime < -100f)
		{
			cTime = defaultCharTime;
		}

		if (dLine.animateFace)
		{
			curPortrait.SetTalking(true);
		}

		yield return dialogueBox.WriteText(dLine.lineStr, cTime, dLine.isInterrupted, dLine.noSilentChars);

		// Cleared even when animateFace was false, so the portrait's talking state is off once the
		// text has been written.
		curPortrait.SetTalking(false);

		// Waits until the cutscene manager accepts input again, then for a fresh touch or key press.
		// Interrupted lines never wait.
		while (!dLine.isInterrupted && (!cutsceneManager.AcceptingInput()
			|| (Input.touchCount < 1 || Input.touches[0].phase != TouchPhase.Began)
			&& !Input.anyKeyDown))
		{
			yield return null;
		}

		// Only the final line of an event takes the panel away, and not when the event asks to
		// keep its last line shown.
		if (linePosInSequence == FirstMiddleLast.LAST && !keepLastLineOnscreen)
		{
			yield return MoveDialoguePanelOffscreen();
		}

		SetTapToContinueIconPlaying(false);

		yield return null;
	}

	public void ClearPortraitSlotsOccupied()
	{
		portraitManager.SetPortraitsUnoccupied();
	}

	public IEnumerator MoveDialoguePanelOffscreen()
	{
		// Portraits leave first, and the panel follows only after that coroutine completes.
		yield return portraitManager.MovePortraitsOffscreen();
		yield return dialoguePanel.SetState(OnscreenOffscreenState.OFFSCREEN);
		yield return null;
	}

}
