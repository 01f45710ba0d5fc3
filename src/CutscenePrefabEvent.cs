using UnityEngine;

/// <summary>
/// Spawns and runs the level event prefab of this name inside a cutscene.
/// </summary>
public class CutscenePrefabEvent : CutsceneSubEvent
{
    public string prefabName;
}
