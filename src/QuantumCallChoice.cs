using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// One side of a quantum call. The teaser line and the cutscenes played are picked by how often
/// each side was chosen before, so both lists must cover every count a save can reach.
/// </summary>
public class QuantumCallChoice
{
    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum character;
    public string[] teaserLines;
    public CutsceneEvent[] cutscenes;
}
