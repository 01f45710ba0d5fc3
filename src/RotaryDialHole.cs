/*
 * One finger hole of a rotary dial. It reports touches to the RotaryDialInterface found on a
 * parent and carries its digit value and home angle. A touch begins only while the dial is IDLE,
 * which lights the highlight. Continue and end events are forwarded only while this hole is the
 * dial's current touched hole.
 */
using UnityEngine;

public class RotaryDialHole : RALNONOTouchRegistree
{
    [SerializeField]
    private int numberValue = -1;

    public SpriteRenderer numHighlightSpr;
    public float maxAngleDeg;

    private RotaryDialInterface rdi;

    private float homeAngle;

    // Start is called before the first frame update
    void Start()
    {
        RegisterForTouchNotifs();
        numHighlightSpr.color = Color.clear;
        rdi = GetComponentInParent<RotaryDialInterface>();
        // The home angle lies 7.5 degrees beyond maxAngleDeg; for example, 300 gives 307.5.
        homeAngle = maxAngleDeg + 7.5f;
    }


    // Update is called once per frame
    void Update()
    {
        
    }
    public override void OnTouchBegin()
    {
        if (rdi.GetCurState() == RotaryDialState.IDLE)
        {
            numHighlightSpr.color = Color.white;
            rdi.OnHoleTouchedBegin(this);
        }
    }

    public override void OnTap()
    {
        OnTouchEnd();
    }

    public override void OnTouchContinue()
    {
        if (rdi.GetCurTouchedHole() == this)
        {
            rdi.OnHoleTouchedContinue(myTouchInput);
        }
    }


    public override void OnTouchEnd()
    {
        if (rdi.GetCurTouchedHole() == this)
        {
            numHighlightSpr.color = Color.clear;
            rdi.OnHoleTouchedEnd();
        }
    }

    public int GetNumberValue()
    {
        return numberValue;
    }

    public float GetHomeAngle()
    {
        return homeAngle;
    }
}
