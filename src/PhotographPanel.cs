using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a photograph in a cutscene, sliding vertically between the offscreen and onscreen Y
/// positions while keeping its current X.
/// </summary>
public class PhotographPanel : MonoBehaviour
{
    public Image photoImg;
    public float offscreenYPos, onscreenYPos, lerpSpeed;

    private RectTransform rt;
    private OnscreenOffscreenState curState = OnscreenOffscreenState.OFFSCREEN;
    private IEnumerator curSlide;

    void Awake()
    {
        rt = GetComponent<RectTransform>();
    }

    public OnscreenOffscreenState GetState()
    {
        return curState;
    }

    /// <summary>
    /// The state is recorded at once, while the slide is still running. A new slide replaces one
    /// still running, so an exit followed at once by an enter ends onscreen.
    /// </summary>
    public void SetState(OnscreenOffscreenState s)
    {
        if (curSlide != null)
        {
            StopCoroutine(curSlide);
        }

        float destY = (s == OnscreenOffscreenState.ONSCREEN) ? onscreenYPos : offscreenYPos;
        curSlide = SlideToY(destY);
        StartCoroutine(curSlide);

        curState = s;
    }

    public void SetImage(Sprite photo)
    {
        photoImg.sprite = photo;
    }

    /// <summary>
    /// Moves at lerpSpeed units per second and lands exactly on the destination.
    /// </summary>
    private IEnumerator SlideToY(float destY)
    {
        Vector3 dest = new Vector3(rt.localPosition.x, destY, rt.localPosition.z);
        while (rt.localPosition != dest)
        {
            rt.localPosition = Vector3.MoveTowards(rt.localPosition, dest, lerpSpeed * Time.deltaTime);
            yield return null;
        }

        curSlide = null;
    }
}
