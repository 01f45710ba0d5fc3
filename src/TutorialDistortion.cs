/*
 * Runs the distortion tutorial as a coroutine. It waits for a call dot to exist, takes the holes
 * of a character pair with a current order, and shows three text lines under a full pause. It then
 * soft-pauses and draws guides until the start hole reaches the recipient through at least one
 * stabilizer. A final message points at the named circuit and explains the charge lights before
 * the pause lifts and the tutorial is marked complete.
 */
using System.Collections;
using System.Collections.Generic;	
using UnityEngine;

public class TutorialDistortion : TutorialBase
{
	/// <summary>
	/// Slot ID handed to GetCircuitInSlot to find the circuit the guides lead through.
	/// </summary>
	public string transistorCircuitSlotName;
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
		// If several pairs have orders, the last one in the list is used.
		foreach(CharacterSlotPair csp in csps)
		{
			if (csp.GetCurrentOrder() != null)
			{
				initialHole = csp.initialHole;
				recipHole = csp.endHole;
			}
		}
	
		SwitchboardCircuit bridgeCircuit = switchboard.GetCircuitInSlot(transistorCircuitSlotName);
		ConnectorHole firstTransistorHole = bridgeCircuit.GetConnectorHoles()[0];
		ConnectorHole secondTransistorHole = bridgeCircuit.GetConnectorHoles()[1];


		yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.25f, true, false);

		// Full pause while the explanatory text is read.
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
				"See the white spark orbiting this Call Dot?  That's a Distortion particle."
				, true
			);

		// Each line waits for a fresh tap or key before the next one appears.
		yield return WaitForInput();
		yield return oText.SetText(
					"If a distorted Call Dot reaches its recipient, the call will fail!"
					, true
				);

		yield return WaitForInput();
		yield return oText.SetText(
					"You must pass the Call Dot through a Stabilizer gadget to remove the distortion particle."
					, true
				);

		yield return WaitForInput();

		levelManager.SetPaused(false, false, false);

		oText.GoAway();

		GameManager.GetLevelManager().SetSoftPaused(true);

		ConnectionRequirements connectionRequirements = new ConnectionRequirements();
		// The path from start to recipient must include one StabilizerGadget for the loop below to
		// end.
		connectionRequirements.requiredGadgets.Add(typeof(StabilizerGadget), 1);

		while (!initialHole.IsConnectedTo(recipHole, connectionRequirements, int.MaxValue))
		{
			// Each frame, each guide shows only while its segment is still unconnected: the start
			// hole to the circuit's first hole, and the circuit's second hole to the recipient.
			// These checks pass no requirements.
			if (!initialHole.IsConnectedTo(firstTransistorHole, null, int.MaxValue))
			{
				firstPairIndicator.gameObject.SetActive(true);
				RALNONOImageUtils.StretchBetweenEnds_World(firstPairIndicator, initialHole.transform, firstTransistorHole.transform, 1f);
				// Pinned to arrowZPos after stretching so that all guides share one depth.
				firstPairIndicator.transform.position = new Vector3(firstPairIndicator.transform.position.x, firstPairIndicator.transform.position.y, arrowZPos);
			}
			else
			{
				firstPairIndicator.gameObject.SetActive(false);
			}
			if (!recipHole.IsConnectedTo(secondTransistorHole, null, int.MaxValue))
			{
				secondPairIndicator.gameObject.SetActive(true);
				RALNONOImageUtils.StretchBetweenEnds_World(secondPairIndicator, secondTransistorHole.transform, recipHole.transform, 1f);
				secondPairIndicator.transform.position = new Vector3(secondPairIndicator.transform.position.x, secondPairIndicator.transform.position.y, arrowZPos);
			}
			else
			{
				secondPairIndicator.gameObject.SetActive(false);
			}
			yield return null;
		}
		firstPairIndicator.gameObject.SetActive(false);
		secondPairIndicator.gameObject.SetActive(false);


		// The same event settings are reused, with the text cleared, for the closing message.
		textEvent.dLine = string.Empty;
		oText = CutsceneManager.SpawnOverlayText(textEvent);


		pointer.StartBehavior_Point(bridgeCircuit.transform);

		yield return oText.SetText(
					"Stabilizers will lose energy when used.  The gadget's red lights indicate how many charges are left."
					, true
				);
		yield return WaitForInput();

		pointer.EndBehavior();
		oText.GoAway();
		GameManager.GetLevelManager().SetSoftPaused(false);


		pointer.EndBehavior();
		completed = true;
		yield return null;
	}



}
