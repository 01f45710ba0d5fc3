/*
 * Plays a cutscene music change as a coroutine: it waits preDelay seconds, starts the named track
 * at the event's volume through RALNONOMusicManager, then waits postDelay so the cutscene holds
 * before its next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneMusicManager : MonoBehaviour
{
    
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator ExecuteMusicEvent(SetMusicEvent sme)
    {
        yield return new WaitForSeconds(sme.preDelay);

        RALNONOMusicManager.PlayMusic(sme.musicName, true, sme.volume, 0f, false);

        yield return new WaitForSeconds(sme.postDelay);

        yield return null;
    }
}
