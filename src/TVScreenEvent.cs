/*
 * Cutscene sub-event that declares no fields or members of its own.
 */
using UnityEngine;

public class TVScreenEvent : CutsceneSubEvent
{
}
