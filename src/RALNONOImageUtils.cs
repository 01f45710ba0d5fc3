using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// Utils for formatting image sizes and more.
public static class RALNONOImageUtils
{
    public static void FitBoxColliderToSprite(BoxCollider2D box, Sprite spr)
    {
        // bounds.size is in sprite units before transform scale. The collider is also scaled by
        // the transform, so both stay matched.
        box.size = spr.bounds.size;
    }


    // Stretch img between points A and B, where the pivot of the image must be at one end, and the pivot be "LocalPos (0,0)" of the staple.
    public static void StretchBetweenEnds(Transform sprTF, Transform pointA, Transform pointB, float imgWidth)
    {
        // Local positions are only comparable if pointA and pointB share a parent.
        Vector3 distVec = pointB.localPosition - pointA.localPosition;

        // Scale the length and the width.
        sprTF.localScale = new Vector3(distVec.magnitude, imgWidth, sprTF.localScale.z);


        // Assumes image's pivot has X at .5 and Y at 0 . (y = 0)
        sprTF.position = pointA.position;

        // Calc and set rotation of sprite to face closest ball.
        float rotationDegrees = Mathf.Atan2(distVec.y, distVec.x) * Mathf.Rad2Deg;
        sprTF.localRotation = Quaternion.Euler(0,0,rotationDegrees);
    }

    // Same as above, but uses Rect Transforms.
    public static void StretchBetweenEnds(RectTransform imgRT, RectTransform pointA, RectTransform pointB, float imgWidth)
    {
        // Local-position difference, so pointA and pointB must share a parent for the length to be
        // right.
        Vector3 distVec = pointB.localPosition - pointA.localPosition;


        imgRT.sizeDelta = new Vector2(distVec.magnitude, imgWidth);

        // Left-middle pivot: placing it at pointA makes the image extend toward pointB.
        imgRT.pivot = new Vector2(0, 0.5f);

        // Assumes image's pivot has X at .5 and Y at 0 . (y = 0)
        imgRT.position = pointA.position;

        // Calc and set rotation of sprite to face closest ball.
        float rotationDegrees = Mathf.Atan2(distVec.y, distVec.x) * Mathf.Rad2Deg;
        imgRT.localRotation = Quaternion.Euler(0,0,rotationDegrees);
    }


    // Like Its Alive, but proportional regardless of Hierarchy. (Center between midpoints) (Note: assumes spr pivot is center)
    public static void StretchBetweenEnds_Wire(Transform imgTF, Transform pointA, Transform pointB, float imgWidth)
    {


        // The world distance is multiplied by this factor to get the x scale. For example, a
        // distance of 2 gives an x scale of 5.
        float lengthScaleFactor = 2.5f;

        Vector2 distVecWorldSpace = pointB.position - pointA.position;

        imgTF.position = RALNONOMath.Midpoint(pointA.position, pointB.position);

        // Setting Scale (in terms of Length).
        imgTF.localScale = new Vector3((distVecWorldSpace.magnitude * lengthScaleFactor), imgTF.localScale.y, imgTF.localScale.z);


        // Calc and set rotation of sprite to face closest ball.
        float rotationDegrees = Mathf.Atan2(distVecWorldSpace.y, distVecWorldSpace.x) * Mathf.Rad2Deg; // Local Space (ignore hierarchy)
        // The angle comes from world positions, so it is set as a world rotation, independent of
        // parent rotation.
        imgTF.rotation = Quaternion.Euler(0, 0, rotationDegrees);
    }


    // Stretch Sprite Between two points, Regardless of Hierarchy.
    public static void StretchBetweenEnds_Wire(RectTransform imgRT, RectTransform pointA, RectTransform pointB, float imgWidth)
    {
        Vector3 distVec = pointB.localPosition - pointA.localPosition;

        imgRT.sizeDelta = new Vector2(distVec.magnitude, imgWidth);
        imgRT.pivot = new Vector2(0, 0.5f);

        // Set image position to point A on the screen (where canvas is)
        imgRT.position = pointA.position;

        // Calc and set rotation of sprite to face closest ball.
        float rotationDegrees = Mathf.Atan2(distVec.y, distVec.x) * Mathf.Rad2Deg;
        // Angle from local positions but applied as world rotation.
        imgRT.rotation = Quaternion.Euler(0, 0, rotationDegrees);
    }


    // Stretch Object between points, ignoring Hierarchy of objects. (Center between midpoints)
    public static void StretchBetweenEnds_World(Transform imgTF, Transform pointA, Transform pointB, float imgWidth = 1)
    {
        Vector3 distVec = pointB.position - pointA.position;
        // Converts the world offset into the parent's space so both the length and the angle match
        // the parent's scale and rotation.
        distVec = imgTF.parent.InverseTransformVector(distVec); // basically forces it into local space. OR    imgTF.parent.localToWorldMatrix
        // Drops z so depth differences add nothing to the length.
        distVec = (Vector2)distVec;

        // Place img in between the nodes.
        imgTF.position = RALNONOMath.Midpoint(pointA.position, pointB.position);

        // SpriteRenderer.size is in the sprite's local units, so dividing by lossyScale keeps the
        // world length equal to the distance. For example, a distance of 4 with lossyScale.x = 2
        // gives a size of 2. This only changes the drawing when the renderer uses sliced or tiled
        // draw mode.
        imgTF.GetComponent<SpriteRenderer>().size = new Vector2(distVec.magnitude / imgTF.lossyScale.x, imgWidth / imgTF.lossyScale.y);

        // Calc and set rotation of sprite to face closest ball.
        float rotationDegrees = Mathf.Atan2(distVec.y, distVec.x) * Mathf.Rad2Deg; // Local Space (ignore hierarchy)
        // The angle is measured in parent space, so it is set as a local rotation.
        imgTF.localRotation = Quaternion.Euler(0, 0, rotationDegrees);
    }

    // Same as above, except for Rect Transform.
    public static void StretchBetweenEnds_World(RectTransform imgRT, RectTransform pointA, RectTransform pointB, float imgWidth)
    {
        Vector3 distVec = pointB.position - pointA.position;

        // World offset taken into the parent's space, so sizeDelta is in the same units as the
        // parent's layout.
        distVec = imgRT.parent.InverseTransformVector(distVec); // basically forces it into local space. OR    imgTF.parent.localToWorldMatrix

        imgRT.sizeDelta = new Vector2(distVec.magnitude, imgWidth);
        imgRT.pivot = new Vector2(0, 0.5f);

        // Set image position to point A on the screen (where canvas is)
        imgRT.position = pointA.position;

        // Calc and set rotation of sprite to face closest ball.
        float rotationDegrees = Mathf.Atan2(distVec.y, distVec.x) * Mathf.Rad2Deg;
        // Local rotation, matching the parent-space angle above.
        imgRT.localRotation = Quaternion.Euler(0, 0, rotationDegrees);
    }


    public static IEnumerator FadeImageAlpha(SpriteRenderer spr, float time, float startAlpha, float endAlpha)
    {
        Color endColor = new Color(1,1,1, endAlpha);

        // A zero time applies the end colour at once rather than dividing by zero in the loop
        // step.
        if(time == 0 && spr != null)
        {
            spr.color = endColor;
        }
        else
        {
            Color startColor = new Color(1, 1, 1, startAlpha);
            // Progress advances by deltaTime/time each frame. For example, time = 0.5 at 60 fps
            // gives a step of about 0.033, so roughly 30 frames. RGB is forced to white, so any
            // tint on the renderer is replaced, not kept.
            for (float i = 0; i <= 1f; i += Time.deltaTime / time)
            {
                if (spr != null)
                {
                    // Snap to 1 once past .99 so the last lerp lands on the end colour. Otherwise
                    // float steps could jump from below 1 to above it and leave the loop without
                    // reaching endAlpha.
                    if (i > .99f) { i = 1f; }
                    spr.color = Color.Lerp(startColor, endColor, i);

                    yield return null;
                }
            }
            if (spr != null)
                spr.color = endColor;
        }
    }

    // Same as above, except for Images.
    public static IEnumerator FadeImageAlpha(UnityEngine.UI.Image img, float time, float startAlpha, float endAlpha)
    {
        Color startColor = new Color(1, 1, 1, startAlpha);
        Color endColor = new Color(1, 1, 1, endAlpha);

        // With time = 0 the step becomes infinity, so the start colour shows for one frame and the
        // end colour is set after the loop.
        for (float i = 0; i <= 1f; i += Time.deltaTime / time)
        {
            if (img != null)
            {
                if (i > .99f) { i = 1f; }
                img.color = Color.Lerp(startColor, endColor, i);

                yield return null;
            }
        }
        if (img != null)
            img.color = endColor;
    }

    // Fade Out, and then set inactive.
    public static IEnumerator FadeImageOutThenDeactivate(SpriteRenderer img, float time, float startAlpha)
    {
        // Unity runs the nested fade to completion before continuing, so deactivation happens
        // after the alpha reaches 0.
        yield return FadeImageAlpha(img, time, startAlpha, 0);
        img.gameObject.SetActive(false);
    }
    // Same as above, but for Image.
    public static IEnumerator FadeImageOutThenDeactivate(UnityEngine.UI.Image img, float time, float startAlpha)
    {
        yield return FadeImageAlpha(img, time, startAlpha, 0);
        img.gameObject.SetActive(false);
    }

    // Same as above, but reverse.
    public static IEnumerator ActivateThenFadeImageIn(SpriteRenderer img, float time, float endAlpha)
    {
        // Activated first so the fade from 0 is visible as it runs.
        img.gameObject.SetActive(true);
        yield return FadeImageAlpha(img, time, 0, endAlpha);
    }
    // Same as above, but for Image.
    public static IEnumerator ActivateThenFadeImageIn(UnityEngine.UI.Image img, float time, float endAlpha)
    {
        img.gameObject.SetActive(true);
        yield return FadeImageAlpha(img, time, 0, endAlpha);
    }

    public static IEnumerator FadeTextAlpha(Text txt, float time, float startAlpha, float endAlpha)
    {
        Color startColor = new Color(1, 1, 1, startAlpha);
        Color endColor = new Color(1,1,1, endAlpha);
        for (float i = 0; i <= 1f; i += Time.deltaTime / time)
        {
            if (i > .99f) { i = 1f; }
            txt.color = Color.Lerp(startColor, endColor, i);
            yield return null;
        }
        // Set again after the loop so the final colour is exact even if the last step overshot 1.
        txt.color = endColor;
    }

    // Same as above, but for TMP.
    public static IEnumerator FadeTextAlpha(TextMeshProUGUI txt, float time, float startAlpha, float endAlpha)
    {
        Color startColor = new Color(1, 1, 1, startAlpha);
        Color endColor = new Color(1, 1, 1, endAlpha);
        for (float i = 0; i <= 1f; i += Time.deltaTime / time)
        {
            if (i > .99f) { i = 1f; }
            txt.color = Color.Lerp(startColor, endColor, i);
            yield return null;
        }
        txt.color = endColor;
    }
    // Same as above, but for TMP.
    public static IEnumerator FadeTextAlpha(TextMeshPro txt, float time, float startAlpha, float endAlpha)
    {
        Color startColor = new Color(1, 1, 1, startAlpha);
        Color endColor = new Color(1, 1, 1, endAlpha);
        for (float i = 0; i <= 1f; i += Time.deltaTime / time)
        {
            if (i > .99f) { i = 1f; }
            txt.color = Color.Lerp(startColor, endColor, i);
            yield return null;
        }
        txt.color = endColor;
    }
}
