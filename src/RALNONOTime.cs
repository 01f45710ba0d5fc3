using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RALNONOTime : MonoBehaviour
{
    public static RALNONOTime instance;

    void Awake()
    {
        // Keeps the first instance across scene loads and destroys later duplicates.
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
    
    //Waits for the specified amount of time
    public static IEnumerator WaitForSeconds_FramerateIndependent(float s, bool willPause = false, bool scaleGameSpeed = false)
    {
        float curTime = Time.time;
        float endTime = curTime + s;

        //End logic when the time has elapsed
        while(curTime <= endTime)
        {
            //If the game level is paused, do nothing and wait for the level to be resumed
            while (willPause && GameManager.IsLevelPaused())
            {
                yield return null;
            }
            
            //Increase current passed time by delta time
            if (scaleGameSpeed)
            {
                curTime += Time.deltaTime * GlobalGameSettings.gameSpeedMultiplier;
            }
            else
            {
                curTime += Time.deltaTime;
            }
            yield return null;
        }
        yield return null;
    }
}
