/*
 * Declares no fields or methods, so attaching it changes no behaviour.
 */
using UnityEngine;

public class DotNode : MonoBehaviour
{
}
