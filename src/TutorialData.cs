/*
 * Serializable pairing of a tutorial ID with a TutorialBase script reference.
 */
using UnityEngine;

[System.Serializable]
public class TutorialData
{
    public TutorialID tutorialID;

    public TutorialBase tutorialScript;
}
