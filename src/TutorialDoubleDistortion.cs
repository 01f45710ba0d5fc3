/*
 * Runs the two-distortion tutorial as a coroutine. It waits for a call dot, takes the holes of the
 * pair whose order has distortion level 2, and picks the first two stabilizers that are not
 * charging, ordered by x from left to right. After three text lines under a full pause, it
 * soft-pauses and draws three guides: start to left stabilizer, left stabilizer to right
 * stabilizer, and right stabilizer to recipient. This continues until the start reaches the
 * recipient through two stabilizers; then the guides are cleared, the pause lifts and the tutorial
 * is marked complete.
 */
using System.Collections;
using System.Collections.Generic;	
using UnityEngine;

public class TutorialDoubleDistortion : TutorialBase
{
	protected override IEnumerator RunTutorial_CR(bool isArcadeMode)
	{
		CallDot callDot = null;
		while (!callDot)
		{
			callDot = GameObject.FindObjectOfType<CallDot>();
			yield return null;
		}

		ConnectorHole initialHole = null;
		ConnectorHole recipHole = null;
		List<CharacterSlotPair> csps = GameManager.GetLevelManager().GetOrderManager().GetCharacterSlotPairs();
		foreach(CharacterSlotPair csp in csps)
		{
			// Only orders with distortionLevel exactly 2 qualify, and the last match in the list
			// wins.
			if (csp.GetCurrentOrder() != null && csp.GetCurrentOrder().distortionLevel == 2)
			{
				initialHole = csp.initialHole;
				recipHole = csp.endHole;
			}
		}
	
		SwitchboardGadget stabilizer1 = null;
        SwitchboardGadget stabilizer2 = null;

		SwitchboardGadget firstStabilizerChoice = null;
		SwitchboardGadget secondStabilizerChoice = null;
		// Stabilizers come in registration order with an exact type match; charging ones are
		// skipped, and any beyond the first two are ignored.
		List<SwitchboardGadget> stabilizers = switchboard.GetGadgetsByType(typeof(StabilizerGadget));
		foreach(SwitchboardGadget stab in stabilizers)
		{
			if (!stab.IsCharging())
			{
				if (firstStabilizerChoice == null)
				{
					firstStabilizerChoice = stab;
				}
				else if (secondStabilizerChoice == null)
				{
					secondStabilizerChoice = stab;
				}
			}
		}

		// Sorted by x: choices at x 4 and x -2 give stabilizer1 at -2 and stabilizer2 at 4, so the
		// guides run left to right.
		if (firstStabilizerChoice.transform.position.x < secondStabilizerChoice.transform.position.x)
		{
			stabilizer1 = firstStabilizerChoice;
			stabilizer2 = secondStabilizerChoice;
		}
		else
		{
			stabilizer1 = secondStabilizerChoice;
			stabilizer2 = firstStabilizerChoice;
		}

		SwitchboardCircuit bridgeCircuit1 = stabilizer1.GetCircuit();
		// For the guides, each circuit's hole 0 serves as its entry and hole 1 as its exit.
		ConnectorHole firstTransistorHole = bridgeCircuit1.GetConnectorHoles()[0];
		ConnectorHole secondTransistorHole = bridgeCircuit1.GetConnectorHoles()[1];

		SwitchboardCircuit bridgeCircuit2 = stabilizer2.GetCircuit();
		ConnectorHole thirdTransistorHole = bridgeCircuit2.GetConnectorHoles()[0];
		ConnectorHole fourthTransistorHole = bridgeCircuit2.GetConnectorHoles()[1];

		yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.25f, true, false);

		levelManager.SetPaused(true, false, false);

		OverlayTextOneOff oText;
		OverlayTextEvent textEvent = new OverlayTextEvent();
		textEvent.dLine = string.Empty;
		textEvent.speakerChar = CharacterEnum.NULL;
		textEvent.size = OverlayTextBoxSize.LARGE;
		textEvent.waitAfterTextTime = -1f;
		textEvent.xPos = 0f;
		textEvent.yPos = 50f;

		oText = CutsceneManager.SpawnOverlayText(textEvent);
		yield return oText.SetText(
					"This Call Dot has two Distortion particles orbiting it."
				, true
			);

		yield return WaitForInput();
		yield return oText.SetText(
					"Stabilizer gadgets only remove one distortion at a time, so this Call Dot needs to pass through twice."
				, true
			);

		yield return WaitForInput();
		yield return oText.SetText(
					"Create a path that passes through two Stabilizer gadgets."
				, true
			);

		yield return WaitForInput();


		levelManager.SetPaused(false, false, false);

		oText.GoAway();

		GameManager.GetLevelManager().SetSoftPaused(true);

		ConnectionRequirements connectionRequirements = new ConnectionRequirements();
		// Two stabilizers are required on the path from start to recipient.
		connectionRequirements.requiredGadgets.Add(typeof(StabilizerGadget), 2);

		while (!initialHole.IsConnectedTo(recipHole, connectionRequirements, int.MaxValue))
		{
			if (!initialHole.IsConnectedTo(firstTransistorHole, null, int.MaxValue))
			{
				firstPairIndicator.gameObject.SetActive(true);
				RALNONOImageUtils.StretchBetweenEnds_World(firstPairIndicator, initialHole.transform, firstTransistorHole.transform, 1f);
				firstPairIndicator.transform.position = new Vector3(firstPairIndicator.transform.position.x, firstPairIndicator.transform.position.y, arrowZPos);
			}
			else
			{
				firstPairIndicator.gameObject.SetActive(false);
			}
			// The second indicator runs from the right stabilizer's exit to the recipient.
			if (!recipHole.IsConnectedTo(fourthTransistorHole, null, int.MaxValue))
			{
				secondPairIndicator.gameObject.SetActive(true);
				RALNONOImageUtils.StretchBetweenEnds_World(secondPairIndicator, fourthTransistorHole.transform, recipHole.transform, 1f);
				secondPairIndicator.transform.position = new Vector3(secondPairIndicator.transform.position.x, secondPairIndicator.transform.position.y, arrowZPos);
			}
			else
			{
				secondPairIndicator.gameObject.SetActive(false);
			}
			// The third indicator links the left circuit's exit to the right circuit's entry.
			if (!secondTransistorHole.IsConnectedTo(thirdTransistorHole, null, int.MaxValue))
			{
				thirdPairIndicator.gameObject.SetActive(true);
				RALNONOImageUtils.StretchBetweenEnds_World(thirdPairIndicator, secondTransistorHole.transform, thirdTransistorHole.transform, 1f);
				thirdPairIndicator.transform.position = new Vector3(thirdPairIndicator.transform.position.x, thirdPairIndicator.transform.position.y, arrowZPos);
			}
			else
			{
				thirdPairIndicator.gameObject.SetActive(false);
			}

			yield return null;
		}
		// All three guides are hidden once the full path is in place; no closing message follows.
		firstPairIndicator.gameObject.SetActive(false);
		secondPairIndicator.gameObject.SetActive(false);
		thirdPairIndicator.gameObject.SetActive(false);
		
		GameManager.GetLevelManager().SetSoftPaused(false);

		completed = true;
		yield return null;
	}

}
