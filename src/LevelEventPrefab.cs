using System.Collections;
using UnityEngine;

/// <summary>
/// Base for prefabs spawned by a level's PrefabEvents (or a cutscene's CutscenePrefabEvent); a
/// subclass only writes RunLevelEvent_Private.
/// </summary>
public abstract class LevelEventPrefab : MonoBehaviour
{
    /// <summary>
    /// The event that spawned this prefab; null when a cutscene spawned it.
    /// </summary>
    protected PrefabEvent prefabEvent;

    protected abstract IEnumerator RunLevelEvent_Private(bool isOnRestore);

    /// <summary>
    /// While a blocking event runs, the level manager processes no further level events.
    /// </summary>
    public IEnumerator RunLevelEvent(bool blockLevelManager, bool isOnRestore, LevelManager levelManager = null, PrefabEvent prefabEvent = null)
    {
        this.prefabEvent = prefabEvent;

        if (blockLevelManager)
        {
            levelManager.ModifyBlockingPrefabCount(1);
        }

        yield return RunLevelEvent_Private(isOnRestore);

        if (blockLevelManager)
        {
            levelManager.ModifyBlockingPrefabCount(-1);
        }
    }

    /// <summary>
    /// Plays the dialogue as a cutscene of its own and waits until the cutscene is over. The
    /// cutscene runs on the CutsceneManager, which pauses the level and turns touch off for it.
    /// </summary>
    protected IEnumerator RunDialogueEvent(DialogueEvent de)
    {
        CutsceneEvent csEvent = new CutsceneEvent();
        csEvent.cutsceneSubEvents = new CutsceneSubEvent[] { de };

        yield return CutsceneManager.instance.StartCoroutine(CutsceneManager.instance.ProcessCutscene(csEvent));
    }
}
