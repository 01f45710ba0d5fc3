/*
 * A level event that holds one call's order.
 */
using UnityEngine;

public class CallEvent : LevelEvent
{
    public Order callOrder;
}
