/*
 * Slides a dialogue panel vertically between a bottom-of-screen Y position and an off-screen Y
 * position, keeping its current X, and records which of the two it is in. SetState awaits the
 * slide before it updates the recorded state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialoguePanel : MonoBehaviour
{
	/// <summary>
	/// Fetched in Start; both movement coroutines read it, so SetState must not run before Start.
	/// </summary>
	private RectTransform rt;
	private OnscreenOffscreenState curState = OnscreenOffscreenState.OFFSCREEN;
	public float leftRightOffset;
	public float offscreenYPos;
	public float middleOfScreenYPos;
	public float bottomOfScreenYPos;
	public float lerpSpeed;

	void Start()
	{
		rt = GetComponent<RectTransform>();
	}

	void Update()
	{

	}

	IEnumerator MoveToOnscreenPosition()
	{
		Vector2 localPos = rt.localPosition;
		Vector2 dest = new Vector2(localPos.x, bottomOfScreenYPos);
		yield return RALNONOLerpTools.instance.Lerp_Coroutine_Local(rt, localPos, dest, lerpSpeed);

		yield return null;
	}

	IEnumerator MoveToOffscreenPosition()
	{
		Vector2 localPos = rt.localPosition;
		Vector2 dest = new Vector2(localPos.x, offscreenYPos);
		yield return RALNONOLerpTools.instance.Lerp_Coroutine_Local(rt, localPos, dest, lerpSpeed);

		yield return null;
	}

	public OnscreenOffscreenState GetState()
	{
		return curState;
	}

	public IEnumerator SetState(OnscreenOffscreenState s)
	{
		switch(s)
		{
			case OnscreenOffscreenState.ONSCREEN:
			yield return MoveToOnscreenPosition();
			break;
			case OnscreenOffscreenState.OFFSCREEN:
			yield return MoveToOffscreenPosition();
			break;
			default:
			break;
		}

		// Set only after the slide finishes, so GetState reports the old state during the move; an
		// unmatched enum value moves nothing but is still recorded.
		curState = s;

		yield return null;
	}

}
