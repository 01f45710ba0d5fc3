/*
 * Plain data type holding a single float time for a level event.
 */
using UnityEngine;

public class LevelEvent
{
    public float eventTime;
}
