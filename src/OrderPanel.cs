/*
 * An empty component: no fields, methods or behaviour of its own.
 */
using UnityEngine;

public class OrderPanel : MonoBehaviour
{
}
