/*
 * Links two wire ends and keeps the Call Dots on it, so the wire can destroy them all at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wire : MonoBehaviour {

    public WireEnd end1;
    public WireEnd end2;

    public float wireWidth;

    private Transform wireImgTF;

    private Transform end1TF;
    private Transform end2TF;

    public List<CallDot> myDots = new List<CallDot>();

    // Use this for initialization
    void Start() {
        // Both ends and the wire's own RectTransform are cached once at start.
        end1TF = end1.GetComponent<RectTransform>();
        end2TF = end2.GetComponent<RectTransform>();

        wireImgTF = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Calls Die on each dot in the list, in list order.
    /// </summary>
    public void KillMyDots() {
        foreach (CallDot dot in myDots) {
            dot.Die();
        }

    }

}
