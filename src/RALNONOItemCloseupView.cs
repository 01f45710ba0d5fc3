/*
 * Shows an item's front and back close-up sprites over a background, with buttons to flip sides
 * and to close. One instance survives scene loads and the static methods forward to it, so it must
 * have woken before any of them is called; DisplayItem opens the view, FlipItem swaps sides and
 * CloseDisplay fades everything out.
 */
using UnityEngine;

public class RALNONOItemCloseupView : MonoBehaviour
{
    private static RALNONOItemCloseupView instance;

    [SerializeField]
    private SpriteRenderer bgSpr;

    [SerializeField]
    private SpriteRenderer frontSpr;

    [SerializeField]
    private SpriteRenderer backSpr;

    [SerializeField]
    private RALNONOButton flipButton;

    [SerializeField]
    private RALNONOButton backButton;

    /// <summary>
    /// Tracks which side FlipItem last showed; DisplayItem resets it to the front.
    /// </summary>
    private bool showingFront = true;

    void Awake()
    {
        // The first copy to wake becomes the shared instance and is kept across scene loads; any
        // later copy destroys itself.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static void DisplayItem(RALNONOItemData id)
    {
        instance.DisplayItem_Private(id);
    }

    private void DisplayItem_Private(RALNONOItemData id)
    {
        frontSpr.sprite = id.frontCloseup;
        showingFront = true;
        backButton.gameObject.SetActive(true);
        StartCoroutine(RALNONOImageUtils.ActivateThenFadeImageIn(bgSpr, 0.5f, 0.67f));
        StartCoroutine(RALNONOImageUtils.ActivateThenFadeImageIn(frontSpr, 0.5f, 1.0f));

        // The back sprite is only assigned here, not shown, and the flip button appears only when
        // there is a back side to flip to.
        if (id.backCloseup != null)
        {
            backSpr.sprite = id.backCloseup;
            flipButton.gameObject.SetActive(true);
        }
    }

    public static void CloseDisplay_Static()
    {
        instance.CloseDisplay();
    }

    public void CloseDisplay()
    {
        StartCoroutine(RALNONOImageUtils.FadeImageOutThenDeactivate(bgSpr, 0.5f, 0.67f));
        StartCoroutine(RALNONOImageUtils.FadeImageOutThenDeactivate(frontSpr, 0.5f, 1.0f));
        StartCoroutine(RALNONOImageUtils.FadeImageOutThenDeactivate(backSpr, 0.5f, 1.0f));
        flipButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
    }

    public static void FlipItem_Static()
    {
        instance.FlipItem();
    }

    public void FlipItem()
    {
        // Each call hides the side in view, activates the other and runs FadeImageAlpha on the
        // side just shown.
        if (showingFront)
        {
            showingFront = false;
            frontSpr.gameObject.SetActive(false);
            backSpr.gameObject.SetActive(true);
            StartCoroutine(RALNONOImageUtils.FadeImageAlpha(backSpr, 0.0f, 0.0f, 1.0f));
        }
        else
        {
            showingFront = true;
            backSpr.gameObject.SetActive(false);
            frontSpr.gameObject.SetActive(true);
            StartCoroutine(RALNONOImageUtils.FadeImageAlpha(frontSpr, 0.0f, 0.0f, 1.0f));
        }
    }
}
