using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An endless level's settings: each call draws a random caller and recipient from the pools, and
/// the waves run in list order.
/// </summary>
[CreateAssetMenu(fileName = "ArcadeModeData", menuName = "ScriptableObjects/Arcade Mode Data", order = 2)]
public class ArcadeModeData : ScriptableObject
{
    public List<CharacterEnum> callerPool = new List<CharacterEnum>();
    public List<CharacterEnum> recipPool = new List<CharacterEnum>();
    public List<ArcadeModeWave> waveList = new List<ArcadeModeWave>();

    /// <summary>
    /// The waves still to come in this run; filled by Initialize, not saved with the asset.
    /// </summary>
    [System.NonSerialized]
    public Queue<ArcadeModeWave> waves;

    /// <summary>
    /// Refills the queue from the list, so each run starts from the first wave.
    /// </summary>
    public void Initialize()
    {
        waves = new Queue<ArcadeModeWave>(waveList);
    }
}
