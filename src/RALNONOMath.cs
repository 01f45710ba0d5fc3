using System;
using UnityEngine;

public static class RALNONOMath
{
    /// <summary>
    /// Scales by the inner bounds' longer x/y axis only, so the other axis can still overflow.
    /// Example: inner extents (2,1), outer (4,3) gives ratio 2. Zero inner extents divide by zero.
    /// </summary>
    public static Vector3 GetScaleToFit(Bounds outerWorldBounds, Bounds innerWorldBounds, Vector3 innerWorldScale)
    {
        float ratio;
        float innerBoundsLongestAxis;
        //Figure out which axis (x/y) is initially the longest one
        if (innerWorldBounds.extents.x > innerWorldBounds.extents.y)
        {
            //Figure out how much we are going to need to scale the inner bounds by to fit the same axis as the outer bounds
            innerBoundsLongestAxis = innerWorldBounds.extents.x;
            ratio = (outerWorldBounds.extents.x / innerBoundsLongestAxis);
        }
        else
        {
            //Figure out how much we are going to need to scale the inner bounds by to fit the same axis as the outer bounds
            innerBoundsLongestAxis = innerWorldBounds.extents.y;
            ratio = (outerWorldBounds.extents.y / innerBoundsLongestAxis);
        }

        return innerWorldScale * ratio;
    }

    /// <summary>
    /// Bounds are in world space, so the size is divided by the lossy scale to get local collider
    /// units; a zero scale axis divides by zero.
    /// </summary>
    public static void ScaleColliderAroundSprite(BoxCollider2D bc, SpriteRenderer spr)
    {
        bc.offset = Vector2.zero;
        bc.size = new Vector2(spr.bounds.size.x / bc.transform.lossyScale.x,
            spr.bounds.size.y / bc.transform.lossyScale.y);
    }

    public static void SetGlobalScale(Transform t, Vector3 gScale)
    {
        Transform tParent = t.parent;
        // Detaching first makes localScale equal world scale; reparenting with worldPositionStays
        // keeps it by adjusting localScale.
        t.parent = null;
        t.localScale = gScale;
        if (tParent)
        {
            t.SetParent(tParent, true);
        }
    }

    public static Vector3 Midpoint(Vector3 pA, Vector3 pB)
    {
        return new Vector3((pA.x + pB.x) / 2f, (pA.y + pB.y) / 2f, (pA.z + pB.z) / 2f);
    }

    public static Vector2 Midpoint(Vector2 pA, Vector2 pB)
    {
        return new Vector2((pA.x + pB.x) / 2f, (pA.y + pB.y) / 2f);
    }

    //Converts a screen point into a local position within the parent of the given rect transform.
    public static Vector2 WorldToCanvasPosition(RectTransform myRectTransform, Vector2 worldPos, Camera camera)
    {
        Vector2 localPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)myRectTransform.parent, worldPos, camera, out localPosition);

        return localPosition;
    }

    /// <summary>
    /// Throws when min exceeds max; min equal to max returns that value.
    /// </summary>
    public static float Clamp(float f, float min, float max)
    {
        if (min > max)
        {
            throw new Exception("Clamp min and max are not in the right order!");
        }
            
        if (f < min)
        {
            f = min;
        }
        else if (f > max)
        {
            f = max;
        }

        return f;
    }
}
