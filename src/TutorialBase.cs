/*
 * Shared base for scripted tutorials. RunTutorial starts the subclass coroutine unless completed
 * is set. Subclasses use the helpers to point from a wire end to a target hole until the two are
 * connected, and to wait for a fresh tap or key press.
 */
using System.Collections;
using System.Collections.Generic;	
using UnityEngine;

public abstract class TutorialBase : MonoBehaviour
{
	public SpriteRenderer arrowImg;
	public AutoPointer pointer;

	public LevelManager levelManager;
	public Switchboard switchboard;

	public Transform firstPairIndicator;
	public Transform secondPairIndicator;
	public Transform thirdPairIndicator;

	public float arrowZPos;

	[SerializeField]
	private float pointerDragSpeed = 4f;

	/// <summary>
	/// Set by the subclass coroutine when it finishes; once set, RunTutorial does nothing.
	/// </summary>
	protected bool completed;


	protected abstract IEnumerator RunTutorial_CR(bool isArcadeMode);
	
	private void Start()
	{
	}

	private void Update()
	{

	}
	public void RunTutorial(bool isArcadeMode = false)
	{
		if (!completed)
			StartCoroutine(RunTutorial_CR(isArcadeMode));
	}




	protected IEnumerator PromptWireConnect(WireEnd wireEnd, ConnectorHole hole)
	{
		// Runs once per frame until the wire end sits in the target hole. While the player drags,
		// the arrow and pointer are hidden; otherwise they are shown again.
		while (wireEnd.curConnectedHole != hole)
		{
			if (wireEnd.GetState() != WireEnd.WireEndState.BEING_DRAGGED)
			{
				arrowImg.color = Color.white;
				if (arrowImg == null)
				{
					Debug.Log("Arrowimg null");
				}
				if (wireEnd == null)
				{
					Debug.Log("wrie end null");
				}
				if (hole == null)
				{
					Debug.Log("hole null");
				}
				RALNONOImageUtils.StretchBetweenEnds_World(arrowImg.transform, wireEnd.transform, hole.transform, 1f);
				// Keeps the arrow 0.1 along z from the wire end.
				arrowImg.transform.position = new Vector3(arrowImg.transform.position.x, arrowImg.transform.position.y, wireEnd.transform.position.z + 0.1f);
				if (!pointer.BehaviorRunning())
				{
					// The drag demo restarts whenever it has ended and the wire is not being
					// dragged.
					pointer.StartBehavior_OneWayDrag(wireEnd.transform, hole.transform, pointerDragSpeed);
				}
			}
			else
			{
				arrowImg.color = Color.clear;
				if (pointer.BehaviorRunning())
				{
					pointer.EndBehavior();
				}
			}
			yield return null;
		}
		// final pointer event
		pointer.EndBehavior();
		yield return null;
	}

	protected IEnumerator WaitForInput()
	{
		// It's possible player was just in a hold rotation action; wait for all inputs to end first
		while (Input.touchCount > 0 || Input.anyKeyDown)
		{
			yield return null;
		}

		// Then waits for a new press, meaning the first touch entering Began or any key going down
		// this frame. The loop above keeps a press that was already held from counting.
		while ((Input.touchCount < 1 || Input.touches[0].phase != TouchPhase.Began) && !Input.anyKeyDown)
		{
			yield return null;
		}
	}
}
