/*
 * Destroys its object once the first clip of its Animator controller has played through once. The
 * clip length is read in Awake, so the controller needs at least one clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayAnimationOnce : MonoBehaviour
{
    private Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
		
        float length = anim.runtimeAnimatorController.animationClips[0].length;

        StartCoroutine(WaitThenDie(length));
    }

    IEnumerator WaitThenDie(float duration)
    {
        // WaitForSeconds uses scaled time, so the wait stretches or shrinks with the time scale.
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
