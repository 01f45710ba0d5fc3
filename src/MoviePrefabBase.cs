using System.Collections;
using UnityEngine;

/// <summary>
/// Base for scripted cutscene prefabs; a subclass only writes RunMovie, and the base handles input
/// locking, the cutscene canvas, reporting done, and destroying itself.
/// </summary>
public abstract class MoviePrefabBase : MonoBehaviour
{
    protected DialogueEvent[] dialogueEvents;

    private GameObject cutsceneCanvasParent;
    private GameObject cutsceneCanvasObj;

    protected abstract IEnumerator RunMovie();

    public void StartMovie()
    {
        StartCoroutine(RunMovieBehavior());
    }

    private IEnumerator RunMovieBehavior()
    {
        // Turn off input so that you can't press anything mid-animation
        RALNONOTouchProxy.SetTouchControlsEnabled(false);

        // Looked up before RunMovie because RunDialogueEvent uses both objects.
        cutsceneCanvasParent = GameObject.Find("CutsceneCanvasParent");
        cutsceneCanvasObj = GameObject.Find("CutsceneCanvas");

        // Do whatever the specific prefab child class is supposed to do
        yield return RunMovie();

        // Puts the canvas back in case the last dialogue kept its line onscreen while still
        // parented here, since this object is destroyed below.
        cutsceneCanvasObj.transform.SetParent(cutsceneCanvasParent.transform);
        yield return CutsceneManager.instance.MoveDialoguePanelOffscreen();

        // Touch controls are turned back on only after the manager is told the prefab is done.
        MovieManager.SetPrefabBehaviorDone();

        RALNONOTouchProxy.SetTouchControlsEnabled(true);

        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Ends the movie at once when it is skipped: the canvas goes back, the dialogue panel leaves,
    /// the manager is told the prefab is done, and this object is destroyed.
    /// </summary>
    public void EndMovie()
    {
        cutsceneCanvasObj.transform.SetParent(cutsceneCanvasParent.transform);
        CutsceneManager.instance.StartCoroutine(CutsceneManager.instance.MoveDialoguePanelOffscreen());
        MovieManager.SetPrefabBehaviorDone();
        Destroy(gameObject);
    }

    public void SetDialogueEvents(DialogueEvent[] de)
    {
        dialogueEvents = de;
    }

    /// <summary>
    /// A null event is skipped. The canvas is moved under this prefab while the dialogue plays so
    /// it draws with the scene, and it stays here if keepLastLineOnscreen is set.
    /// </summary>
    public IEnumerator RunDialogueEvent(DialogueEvent de)
    {
        if (de != null)
        {
            cutsceneCanvasObj.transform.SetParent(transform);
            DialogueManager dialogueManager = cutsceneCanvasParent.GetComponent<DialogueManager>();
            yield return dialogueManager.ExecuteDialogueEvent(de);

            if (!de.keepLastLineOnscreen)
                cutsceneCanvasObj.transform.SetParent(cutsceneCanvasParent.transform);
        }
        yield return null;
    }
}
