/*
 * Serializable record of an effect type, when it applies, and its strength.
 */
using UnityEngine;


[System.Serializable]
public class GadgetEffectData
{
    public GadgetEffectType type;
    public GadgetEffectScope scope;
    public float value;
}
