/*
 * Caches the CutsceneManager on the same GameObject and offers a TV screen event coroutine that
 * yields one frame.
 */
using System.Collections;
using UnityEngine;

public class TVScreenManager : MonoBehaviour {

    private CutsceneManager cutsceneManager;

    void Start() {
        cutsceneManager = GetComponent<CutsceneManager>();
    }

    void Update() {

    }

    public IEnumerator ExecuteTVScreenEvent(TVScreenEvent tve) {
        yield return null;
    }
}
