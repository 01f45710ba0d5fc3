/*
 * Drives a rotary dial as a state machine; Update calls whichever behavior delegate SetState
 * chose. Touching a hole starts a drag, touch moves turn the dial only further negative up to the
 * hole's limit, and release records the hole's number if the dial ended within 8 degrees of that
 * limit. The dial then turns back each frame, or snaps home if it never moved, and the registered
 * callback gets the number or an empty string. OnHoleTouchedBegin must come before the continue
 * and end calls, which read the touched hole.
 */
using UnityEngine;

public class RotaryDialInterface : MonoBehaviour{
    private delegate void RotaryDialBehavior();

    public delegate void RotaryDialInputCallback(string inNum);
    public AudioClip returnBegin;
    public AudioClip returnEnd;
    private AudioSource aud;

    private string returningInputNum = string.Empty;
    public float returnSpeed;
    private float returnMargin;//inaccuracy allowed when returning so that it doesn't stop at 90.0001 or w/e

    private float curMaxRealAngle;

    //rotary dial state
    private RotaryDialState curState;
    private RotaryDialInputCallback onInputCallback;

    private float turnStartAngle;
    private float curAngleDelta;
    private float lastAngleDelta;
    private float lastAngleDeg;

    private RotaryDialBehavior curBehavior;

    private RotaryDialHole curTouchedHole;

    // Start is called before the first frame update
    void Start()
    {
        this.aud = GetComponent<AudioSource>();
        this.curBehavior = IdleBehavior;
        // The stop window spans 1.2 times returnSpeed, wider than one per-frame step, so the
        // return cannot step past it; for example returnSpeed 5 gives a margin of 3 and a window
        // from 357 to 3 degrees.
        this.returnMargin = this.returnSpeed * 0.6f;
    }

    // Update is called once per frame
    void Update()
    {
        curBehavior();
    }

    /// <summary>
    /// Disabling resets the dial to home and idle without invoking the callback, discarding any
    /// pending number.
    /// </summary>
    void OnDisable()
    {
        aud.Stop();

        this.curAngleDelta = 0;
        this.lastAngleDelta = 0;
        this.lastAngleDeg = 0;
        returningInputNum = string.Empty;
        Debug.Log("Instant return reset");

        transform.localRotation=Quaternion.Euler(0,0,0);
        SetState(RotaryDialState.IDLE);
    }

    private void IdleBehavior()
    {

    }

    private void BeingDraggedBehavior()
    {

    }

    public void RegisterInputCallback(RotaryDialInputCallback rdic)
    {
        // Only one callback is kept; a later registration replaces the earlier one.
        this.onInputCallback = rdic;
    }

    private void ReturningBehavior()
    {
        //we spun past zero
        if(curAngleDelta >= 0)
        {
            // Taken when the drag never turned the dial, as curAngleDelta stays 0; the dial snaps
            // home at once and the end clip is not played.
            aud.Stop();

            this.curAngleDelta = 0;
            this.lastAngleDelta = 0;
            this.lastAngleDeg = 0;
            Debug.Log("Instant return reset");

            transform.localRotation=Quaternion.Euler(0,0,0);
            if(onInputCallback != null)
            {
                onInputCallback(this.returningInputNum);
            }
            returningInputNum = string.Empty;
            SetState(RotaryDialState.IDLE);
        }
        else
        {
            Vector3 curAngle = transform.localEulerAngles;
            if(curAngle.z < returnMargin || curAngle.z > 360-returnMargin)
            {
                this.curAngleDelta = 0;
                this.lastAngleDelta = 0;
                this.lastAngleDeg = 0;

                this.transform.localRotation = Quaternion.Euler(0,0,0);
                SetState(RotaryDialState.IDLE);

                aud.Stop();
                aud.clip = returnEnd;
                aud.Play();

                if(onInputCallback != null)
                {
                    onInputCallback(this.returningInputNum);
                }
                returningInputNum = string.Empty;
            }
            else
            {
                transform.Rotate(0,0,returnSpeed,Space.Self);
            }

                
        }
            
    }

    public void OnHoleTouchedBegin(RotaryDialHole h)
    {
        curTouchedHole = h;
        SetState(RotaryDialState.BEING_DRAGGED);
        turnStartAngle = transform.localRotation.z;
    }

    public void OnHoleTouchedContinue(Touch touchInfo)
    {
        Debug.Log("CurAngleDelta: "+this.curAngleDelta);
        Vector3 pos = Camera.main.ScreenToWorldPoint(touchInfo.position);

        //vector from center dial to point we touched
        Vector2 diff = pos - transform.position;
        

        
        float angleDeg = Vector3.Angle(transform.parent.right, diff);

        // Vector3.Angle gives only 0 to 180, so touches with a negative y offset map to 360 minus
        // the angle, e.g. 90 becomes 270.
        if(diff.y < 0)
        {
            angleDeg = -angleDeg + 360;
        }

        angleDeg += curTouchedHole.GetHomeAngle();
        lastAngleDeg = angleDeg;

        Debug.Log("AngleDeg: "+angleDeg);

        
        //there are asymptotes at 0 and 360
        //0 degrees: the dial is home
        //360 degrees: the dial is back home - need to check different stuff
        //Where's the asymptote - 360 (negative at 1st quadrant)
        //360 - 0 -> 360
        //0 - 360 -> -360

        float delta = angleDeg - this.turnStartAngle;
        
        // Keeps delta at or below 0, e.g. 30 becomes -330.
        if(delta > 0)
        {
            delta -= 360;
        }

        // A move is applied only within the hole's limit and further than the last accepted delta,
        // so with lastAngleDelta -40 a delta of -50 turns the dial and -35 is ignored; after a
        // reset the first move must be below 0.
        if(delta > curTouchedHole.maxAngleDeg && delta <= 0.01f && delta < this.lastAngleDelta)
        {
            transform.localRotation=Quaternion.Euler(0,0,angleDeg);
            this.curAngleDelta = delta;
            this.lastAngleDelta = curAngleDelta;
        }
        
        

    }

    public void OnHoleTouchedEnd()
    {
        // With a limit of -300, any release strictly between -308 and -292 records the number;
        // otherwise returningInputNum stays empty.
        if(this.curAngleDelta > curTouchedHole.maxAngleDeg-8 && this.curAngleDelta < curTouchedHole.maxAngleDeg+8)
        {
            returningInputNum = this.curTouchedHole.GetNumberValue().ToString();
        }
        
        
        curTouchedHole = null;

        SetState(RotaryDialState.RETURNING);
    }

    public void SetMaxAngle(float a)
    {
        this.curMaxRealAngle = a;
    }

    public RotaryDialState GetCurState()
    {
        return curState;
    }

    public RotaryDialHole GetCurTouchedHole()
    {
        return curTouchedHole;
    }

    private void SetState(RotaryDialState s)
    {
        this.curState = s;


        switch(s)
        {
            case RotaryDialState.BEING_DRAGGED:
                curBehavior = BeingDraggedBehavior;
                
                break;
            case RotaryDialState.IDLE:
                curBehavior = IdleBehavior;
                break;
            case RotaryDialState.RETURNING:
                curBehavior = ReturningBehavior;
                aud.clip = returnBegin;
                aud.Play();
                break;
        }
    }
}
