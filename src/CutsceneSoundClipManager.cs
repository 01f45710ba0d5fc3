/*
 * Plays one cutscene sound clip as a coroutine: after preDelay seconds it looks up the clip by
 * name and plays it through SoundEffectPlayer, then waits postDelay before the cutscene goes on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneSoundClipManager : MonoBehaviour
{
    
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator ExecuteSoundClipEvent(SoundClipEvent sce)
    {
        yield return new WaitForSeconds(sce.preDelay);

        SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip(sce.clipName));

        yield return new WaitForSeconds(sce.postDelay);

        yield return null;
    }
}
