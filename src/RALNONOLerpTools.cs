using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton that runs movement, scale and colour lerps. Movement and scale go at a
/// speed in units per second, colours over a duration in seconds, and every lerp finishes exactly
/// on its end value (a speed or duration of 0 or less puts it there at once). A lerp stops early
/// if its target is destroyed.
/// </summary>
public class RALNONOLerpTools : MonoBehaviour
{
    public static RALNONOLerpTools instance;

    void Awake()
    {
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

    // Starters: each runs its lerp on the singleton, so the lerp outlives the caller's coroutines.

    public static void Lerp_RT(RectTransform rt, Vector3 start, Vector3 end, float speed)
    {
        instance.StartCoroutine(instance.Lerp_Coroutine_Local(rt, start, end, speed));
    }

    public static void LerpColor(Image img, Color start, Color end, float duration)
    {
        instance.StartCoroutine(instance.LerpColor_Coroutine(img, start, end, duration));
    }

    public static void LerpColor(SpriteRenderer spr, Color start, Color end, float duration)
    {
        instance.StartCoroutine(instance.LerpColor_Coroutine(spr, start, end, duration));
    }

    public static void LerpScale(Transform t, Vector3 start, Vector3 end, float speed)
    {
        instance.StartCoroutine(instance.LerpScale_Coroutine(t, start, end, speed, 0f));
    }

    public static void LerpScale_Global(Transform t, Vector3 start, Vector3 end, float speed)
    {
        instance.StartCoroutine(instance.LerpScale_Global_Coroutine(t, start, end, speed));
    }

    // Coroutines.

    public IEnumerator Lerp_Coroutine_Local(Transform t, Vector3 start, Vector3 end, float speed)
    {
        yield return MoveThrough(t, new Vector3[] { start, end }, speed, v => t.localPosition = v);
    }

    public IEnumerator Lerp_Coroutine_World(Transform t, Vector3 start, Vector3 end, float speed)
    {
        yield return MoveThrough(t, new Vector3[] { start, end }, speed, v => t.position = v);
    }

    /// <summary>
    /// Local position: first backs away from the end by bounceAmount times the distance, then
    /// moves to the end.
    /// </summary>
    public IEnumerator Lerp_BounceAtBeginning_Coroutine(Transform t, Vector3 start, Vector3 end, float speed, float bounceAmount)
    {
        Vector3 backPoint = start - (end - start) * bounceAmount;
        yield return MoveThrough(t, new Vector3[] { start, backPoint, end }, speed, v => t.localPosition = v);
    }

    /// <summary>
    /// Local position: overshoots the end by bounceAmount times the distance, then comes back to
    /// it.
    /// </summary>
    public IEnumerator Lerp_BounceAtEnd_Coroutine(Transform t, Vector3 start, Vector3 end, float speed, float bounceAmount)
    {
        yield return MoveThrough(t, OvershootPath(start, end, bounceAmount), speed, v => t.localPosition = v);
    }

    /// <summary>
    /// Local scale; like Lerp_BounceAtEnd_Coroutine it overshoots by bounceAmount times the change
    /// (0 for none) before settling on the end.
    /// </summary>
    public IEnumerator LerpScale_Coroutine(Transform t, Vector3 start, Vector3 end, float speed, float bounceAmount)
    {
        yield return MoveThrough(t, OvershootPath(start, end, bounceAmount), speed, v => t.localScale = v);
    }

    /// <summary>
    /// World scale: the local scale is set so that the scale after the parents' scales is the
    /// value.
    /// </summary>
    public IEnumerator LerpScale_Global_Coroutine(Transform t, Vector3 start, Vector3 end, float speed)
    {
        yield return MoveThrough(t, new Vector3[] { start, end }, speed, v => SetGlobalScale(t, v));
    }

    public IEnumerator LerpColor_Coroutine(Image img, Color start, Color end, float duration)
    {
        yield return ColorOverTime(img, start, end, duration, c => img.color = c);
    }

    public IEnumerator LerpColor_Coroutine(SpriteRenderer spr, Color start, Color end, float duration)
    {
        yield return ColorOverTime(spr, start, end, duration, c => spr.color = c);
    }

    // Shared steps.

    private static Vector3[] OvershootPath(Vector3 start, Vector3 end, float bounceAmount)
    {
        if (bounceAmount == 0f)
        {
            return new Vector3[] { start, end };
        }
        return new Vector3[] { start, end + (end - start) * bounceAmount, end };
    }

    /// <summary>
    /// Starts at points[0] and goes through each following point in turn at speed units per second,
    /// applying the value every frame and landing on the last point.
    /// </summary>
    private IEnumerator MoveThrough(Object target, Vector3[] points, float speed, System.Action<Vector3> apply)
    {
        if (!target)
        {
            yield break;
        }

        Vector3 cur = points[0];
        apply(cur);

        for (int i = 1; i < points.Length; i++)
        {
            while (speed > 0f && cur != points[i])
            {
                yield return null;
                if (!target)
                {
                    yield break;
                }
                cur = Vector3.MoveTowards(cur, points[i], speed * Time.deltaTime);
                apply(cur);
            }
            cur = points[i];
        }

        apply(cur);
    }

    private IEnumerator ColorOverTime(Object target, Color start, Color end, float duration, System.Action<Color> apply)
    {
        for (float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
        {
            if (!target)
            {
                yield break;
            }
            apply(Color.Lerp(start, end, elapsed / duration));
            yield return null;
        }

        if (target)
        {
            apply(end);
        }
    }

    private static void SetGlobalScale(Transform t, Vector3 globalScale)
    {
        if (t.parent == null)
        {
            t.localScale = globalScale;
        }
        else
        {
            Vector3 parentScale = t.parent.lossyScale;
            t.localScale = new Vector3(globalScale.x / parentScale.x, globalScale.y / parentScale.y, globalScale.z / parentScale.z);
        }
    }
}
