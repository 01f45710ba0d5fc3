/*
 * An empty component: it adds no data or behaviour to its object.
 */
using UnityEngine;

public class DotDest : MonoBehaviour
{
}
