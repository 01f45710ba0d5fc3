using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// When a touch ends or taps, plays an optional sound, then turns on and off the listed objects; other
/// touch events do nothing.
/// </summary>
public class PuzzleElement : RALNONOTouchRegistree
{
    [SerializeField]
    private GameObject[] activateOnClick;
    [SerializeField]
    private GameObject[] deactivateOnClick;
    [SerializeField]
    private AudioClip playOnClick;

    private Image img;

    [SerializeField]
    private string invItemID = string.Empty;

    void Awake()
    {
        img = GetComponent<Image>();
    }

    void Start()
    {
        RegisterForTouchNotifs();
    }

    void Update()
    {

    }

    public override void OnTouchBegin()
    {

    }

    public override void OnTap()
    {
        OnTouchEnd();
    }

    public override void OnTouchContinue()
    {

    }

    public override void OnTouchEnd()
    {
        if (playOnClick)
        {
            SoundEffectPlayer.PlaySound(playOnClick);
        }

        // Activation runs before deactivation, so an object in both lists ends up inactive.
        foreach (GameObject go in activateOnClick)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in deactivateOnClick)
        {
            go.SetActive(false);
        }
    }
}
