/*
 * Sets up the title screen: a black cover is removed after half a second, and the first title
 * startup with playIntro set plays the opening movie, while any other start opens level select,
 * starts the title music and shows a thank-you message. The thank-you and credits messages each
 * stay up until a fresh tap or key press.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class StartScreenManager : MonoBehaviour
{
    [System.Serializable]
    public struct StringButtonPair
    {
        public string levelName;
        public Button button;
    }

    public GameObject levelSelectPanel;
    public GameObject demoThankYou;
    public GameObject creditsMessage;
    public GameObject blackScreen;
    public bool playIntro = true;

    // Start is called before the first frame update
    void Start()
    {
        blackScreen.SetActive(true);
        StartCoroutine(WaitThenRemoveBlackScreen());

        if (GameManager.IsInitialTitleStartup() && playIntro)
        {
            MovieManager.PlayMovie("OpeningTitlesMovieData");
        }
        else
        {
            OpenLevelSelect();
            RALNONOMusicManager.PlayMusic("TitleScreen", true, 1f, 0f, false);
            StartCoroutine(ShowThankYouMessage());
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OpenLevelSelect()
    {
        levelSelectPanel.SetActive(true);
    }

    public void CloseLevelSelect()
    {
        levelSelectPanel.SetActive(false);
    }

    private IEnumerator WaitThenRemoveBlackScreen()
    {
        yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.5f);
        blackScreen.SetActive(false);
        yield return null;
    }

    private IEnumerator ShowThankYouMessage()
    {
        // The first loop waits until every touch is lifted and no key went down this frame, so the
        // press that opened the message cannot close it; the second waits for a new touch in its
        // Began phase or a key press.
        demoThankYou.SetActive(true);

        while (Input.touchCount > 0 || Input.anyKeyDown) yield return null;
        while ((Input.touchCount < 1 || Input.touches[0].phase != TouchPhase.Began) && !Input.anyKeyDown) yield return null;

        demoThankYou.SetActive(false);

        yield return null;
    }

    public void ShowCredits()
    {
        StartCoroutine(ShowCredits_Coroutine());
    }

    private IEnumerator ShowCredits_Coroutine()
    {
        creditsMessage.SetActive(true);

        while (Input.touchCount > 0 || Input.anyKeyDown) yield return null;
        while ((Input.touchCount < 1 || Input.touches[0].phase != TouchPhase.Began) && !Input.anyKeyDown) yield return null;

        creditsMessage.SetActive(false);

        yield return null;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
