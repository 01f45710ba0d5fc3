/*
 * Wraps a touch-driven sprite button that fires UnityEvents on hold and on release or tap, but
 * only while the object is active, enabled and no cutscene or movie is playing, unless the shared
 * static override is set. Initialize records the starting colors of the sprite and of each child
 * text mesh. SetEnabled later uses them to gray the button out or restore it, and also registers
 * or deregisters it for touch notifications.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class RALNONOButton : RALNONOTouchRegistree
{
	/// <summary>
	/// Static and shared by every button: when true it bypasses all other gating checks in
	/// OnTouchContinue and OnTouchEnd.
	/// </summary>
	public static bool forceInputActive = false;

	[SerializeField]
	private bool isEnabled = true;
	public UnityEvent onTapEvent;
    public UnityEvent onHoldEvent;

	private SpriteRenderer spr;
	private Dictionary<TextMeshPro, Color> startTextColors = new Dictionary<TextMeshPro, Color>();
	private TextMeshPro[] textMeshes;
	private Color startImgColor;

    private void Awake() 
    {
		Initialize();
    }

    public void Initialize()
    {
		spr = GetComponent<SpriteRenderer>();

		if (spr)
			startImgColor = spr.color;

		textMeshes = GetComponentsInChildren<TextMeshPro>();
		foreach(var textMesh in textMeshes) 
		{
			// Dictionary.Add throws on a text mesh that is already recorded, so Initialize must
			// run only once per instance.
			startTextColors.Add(textMesh, textMesh.color);
		}

		// Ensure that we've passed our current 'enabled state', from the checkbox in the prefab.
		// This applies any color and touch notifications changes we need.
		SetEnabled(isEnabled);
	}

    // Start is called before the first frame update
    void Start()
    {
		if (isEnabled)
			RegisterForTouchNotifs();
	}

    public override void OnTouchBegin()
    {

    }

    public override void OnTap()
    {
        // A tap reuses the release path, so it fires onTapEvent under the same gating.
        OnTouchEnd();
    }

    public override void OnTouchContinue()
    {
        if ((gameObject.activeInHierarchy && isEnabled && !CutsceneManager.CutsceneInProgress() && !MovieManager.MovieInProgress()) || 
            (forceInputActive)) 
        {
            onHoldEvent.Invoke();
        }
    }

    public override void OnTouchEnd()
    {
        if ((gameObject.activeInHierarchy && isEnabled && !CutsceneManager.CutsceneInProgress() && !MovieManager.MovieInProgress()) || 
            (forceInputActive)) 
        {
            onTapEvent.Invoke();
        }
    }

	public void SetEnabled(bool b) 
	{
		isEnabled = b;

		if (isEnabled) 
		{
			foreach(var pair in startTextColors)
				pair.Key.color = pair.Value;

			if (spr)
				spr.color = startImgColor;
			
			RegisterForTouchNotifs();
		} 
		else 
		{
			foreach(var pair in startTextColors)
				pair.Key.color = Color.gray;

			if (spr)
				spr.color = Color.gray;

			DeregisterFromTouchNotifs();
		}
	}
}
