/*
 * Shows and hides photographs during cutscenes through a PhotographPanel, and fetches the
 * DialogueManager and CutsceneManager from its own GameObject in Start. ExecutePhotographEvent
 * first requests the off-screen state for any photo not already off screen. For an ENTER event it
 * then loads the named sprite from SpriteManager and asks the panel to come on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PhotographManager : MonoBehaviour
{
	public PhotographPanel photoPanel;
	private DialogueManager dialogueManager;
	private CutsceneManager cutsceneManager;

	void Start()
	{
		dialogueManager = GetComponent<DialogueManager>();
		cutsceneManager = GetComponent<CutsceneManager>();
	}

	void Update()
	{

	}

	public bool PhotoOnscreen()
	{
		return photoPanel.GetState() == OnscreenOffscreenState.ONSCREEN;
	}

	public IEnumerator ExecutePhotographEvent(PhotographEvent pe)
	{
		if (photoPanel.GetState() != OnscreenOffscreenState.OFFSCREEN)
		{
			photoPanel.SetState(OnscreenOffscreenState.OFFSCREEN);
		}
		if (pe.enterOrExit == EnterExit.ENTER)
		{
			photoPanel.SetImage(SpriteManager.GetPhotograph(pe.photographName));
			photoPanel.SetState(OnscreenOffscreenState.ONSCREEN);
		}
		if (pe.requireClickToContinue)
		{
			while (cutsceneManager.AcceptingInput() && (Input.touchCount < 1 && !Input.anyKeyDown))
			{
				yield return null;
			}
		}
		yield return null;
	}
}
