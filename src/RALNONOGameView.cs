using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One view (screen) of a menu. The view's object carries the GraphicRaycaster that touch input
/// is routed to while it is shown.
/// </summary>
[RequireComponent(typeof(GraphicRaycaster))]
public class RALNONOGameView : MonoBehaviour
{
    /// <summary>
    /// Shows this view.
    /// </summary>
    public void Enter()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides this view.
    /// </summary>
    public void Exit()
    {
        gameObject.SetActive(false);
    }
}
