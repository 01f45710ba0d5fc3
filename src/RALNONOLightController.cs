/*
 * Drives a group of lights with one shared intensity, clamped to a configured min/max range, and
 * also caches that intensity as a 0–1 fraction of the range. Percentage setters map back to an
 * absolute intensity and go through SetIntensity, so clamping and the cached fraction stay in
 * step. A coroutine can ramp the fraction over time, and helpers forward animator enabling and
 * triggers to the lights on active objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RALNONOLightController : MonoBehaviour
{
    [SerializeField]
    private List<Light> lights = new List<Light>();
    [SerializeField]
    private float startIntensity = 1.0f;
    [SerializeField]
    private Vector2 intensityLimits = new Vector2(0.0f, 1.0f);

    private float curIntensity = 0;
    private float curIntensityPercent = 0;

    // Start is called before the first frame update
    void Start()
    {
        curIntensity = startIntensity;
        // Start only seeds the cached values and leaves the lights untouched; e.g. limits (0, 2)
        // and a start of 1 give a fraction of 0.5.
        curIntensityPercent = (curIntensity - intensityLimits.x) / (intensityLimits.y - intensityLimits.x);
    }

    public void SetIntensity(float inIntensity) 
    {
        inIntensity = Mathf.Clamp(inIntensity, intensityLimits.x, intensityLimits.y);

        curIntensity = inIntensity;
        curIntensityPercent = (curIntensity - intensityLimits.x) / (intensityLimits.y - intensityLimits.x);

        foreach (var light in lights)
            light.intensity = inIntensity;
    }

    public void SetIntensityPercentage(float inPercentage) 
    {
        // The fraction isn't clamped here, but the resulting intensity is clamped in SetIntensity,
        // so with limits (0, 1) a fraction of 1.5 ends at 1 and the cache reads 1.
        SetIntensity(intensityLimits.x + inPercentage * (intensityLimits.y - intensityLimits.x));
    }

    public float GetIntensity() 
    {
        return curIntensity;
    }

    public float GetIntensityPercentage() 
    {
        return curIntensityPercent;
    }

    /// <summary>
    /// Increments the LightController's intensity percentage by the given variable.
    /// </summary>
    public void AddIntensityPercentage(float inPercentAdd) 
    {
        SetIntensityPercentage(curIntensityPercent + inPercentAdd);
    }

    public void SetAnimatorsActive(bool b) 
    {
        foreach (var light in lights) 
        {
            if (light.gameObject.activeInHierarchy) 
            {
                var lightAnim = light.GetComponent<Animator>();

                if (lightAnim)
                    lightAnim.enabled = b;
            }
        }
    }

    public void SetAnimationTrigger(string triggerName) 
    {
        foreach (var light in lights) 
        {
            if (light.gameObject.activeInHierarchy) 
            {
                var lightAnim = light.GetComponent<Animator>();

                if (lightAnim)
                    lightAnim.SetTrigger(triggerName);
            }
        }
    }

    public void LerpIntensityPercentage(float start, float end, float speed) 
    {
        StartCoroutine(LerpIntensityPercentage_Coroutine(start, end, speed));
    }

    public IEnumerator LerpIntensityPercentage_Coroutine(float start, float end, float speed) 
    {
        var startTime = Time.time;
        var journeyLength = Mathf.Abs(end - start);
        float distCovered = 0.0f;
        float fracJourney = 0.0f;

        while (fracJourney < 0.999f) 
        {
            SetIntensityPercentage(Mathf.Lerp(start, end, fracJourney));
            // speed is in fraction units per second of play time; ramping 0 to 1 at speed 0.5
            // takes about two seconds. When start equals end, the division leaves fracJourney
            // non-finite or NaN, so the loop exits after one step and end is applied.
            distCovered += Time.deltaTime * speed;
            fracJourney = distCovered / journeyLength;
            yield return null;
        }

        SetIntensityPercentage(end);
        yield return null;
    }

    public List<Light> GetLights() 
    {
        return lights;
    }
}
