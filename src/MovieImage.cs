/*
 * One reusable on-screen image for a movie. MovieManager hands it an event only while its state
 * reads FREE. ProcessEvent starts a coroutine that marks it OCCUPIED, fetches the sprite by name
 * from MovieManager, scales it and places it at the start point. The coroutine then starts a move
 * toward the end point, fades in, holds and fades out before marking it FREE again. EndImage cuts
 * a running event short by stopping that coroutine and hiding the image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class MovieImage : MonoBehaviour
{
    private Image img;

    /// <summary>
    /// FREE is the first enum member, so a new instance starts FREE and can be picked at once.
    /// </summary>
    private AvailabilityState curState;
    private IEnumerator curCoroutine;

    private void Awake()
    {
        img = GetComponent<Image>();
        // Keeps the image from catching touches or clicks while it is shown.
        img.raycastTarget = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ProcessEvent(MovieImageEvent imgEvent)
    {
        curCoroutine = ProcessEvent_Coroutine(imgEvent);
        StartCoroutine(curCoroutine);
    }

    private IEnumerator ProcessEvent_Coroutine(MovieImageEvent imgEvent)
    {
        curState = AvailabilityState.OCCUPIED;

        transform.SetAsLastSibling();

        img.sprite = MovieManager.GetMovieSprite(imgEvent.imageName);
        RectTransform imgRT = img.GetComponent<RectTransform>();
        imgRT.localScale = new Vector3(1.0f, 1.0f, 1.0f) * imgEvent.scale;
        img.preserveAspect = true;

        Vector2 startPoint = new Vector2(imgEvent.startPointX, imgEvent.startPointY);
        Vector2 endPoint = new Vector2(imgEvent.endPointX, imgEvent.endPointY);

        imgRT.localPosition = startPoint;

        // This is not awaited, so the movement runs alongside the fades.
        RALNONOLerpTools.Lerp_RT(imgRT, startPoint, endPoint, imgEvent.movementSpeed);

        //Fade in
        yield return RALNONOImageUtils.FadeImageAlpha(img, imgEvent.fadeInTime, 0.0f, 1.0f);

        //wait
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(imgEvent.totalDuration - imgEvent.fadeInTime - imgEvent.fadeOutTime);

        //Fade out
        yield return RALNONOImageUtils.FadeImageAlpha(img, imgEvent.fadeOutTime, 1.0f, 0.0f);

        curState = AvailabilityState.FREE;
        yield return null;
    }

    public AvailabilityState GetAvailabilityState()
    {
        return curState;
    }

    public void EndImage()
    {
        // Does nothing when the image is already FREE, so ending an idle image is harmless.
        if (curState == AvailabilityState.OCCUPIED)
        {
            if (curCoroutine != null)
            {
                StopCoroutine(curCoroutine);
            }
            curCoroutine = null;

            img.color = RALNONOColors.transparent;
            curState = AvailabilityState.FREE;
        }
    }

}
