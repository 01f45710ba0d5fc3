using System.Collections;
using UnityEngine;

/// <summary>
/// The tutorials' pointing hand. It either hovers over a target, following it as it moves, or
/// shows a drag from one transform to another over and over, until EndBehavior. It is hidden
/// while no behavior runs. Only x and y follow the targets; the pointer keeps its own z.
/// </summary>
public class AutoPointer : MonoBehaviour
{
    /// <summary>
    /// Seconds the pointer rests at each end of a drag before moving on.
    /// </summary>
    [SerializeField]
    private float dragPauseTime = 0.4f;

    private SpriteRenderer[] sprites;
    private IEnumerator curBehavior;

    void Awake()
    {
        sprites = GetComponentsInChildren<SpriteRenderer>(true);
        SetVisible(false);
    }

    /// <summary>
    /// Replaces any running behavior.
    /// </summary>
    public void StartBehavior_Point(Transform target)
    {
        StartBehavior(Point_Coroutine(target));
    }

    /// <summary>
    /// Replaces any running behavior. The speed is in units per second.
    /// </summary>
    public void StartBehavior_OneWayDrag(Transform from, Transform to, float speed)
    {
        StartBehavior(OneWayDrag_Coroutine(from, to, speed));
    }

    public void EndBehavior()
    {
        if (curBehavior != null)
        {
            StopCoroutine(curBehavior);
            curBehavior = null;
        }
        SetVisible(false);
    }

    public bool BehaviorRunning()
    {
        return curBehavior != null;
    }

    private void StartBehavior(IEnumerator behavior)
    {
        EndBehavior();
        curBehavior = behavior;
        StartCoroutine(curBehavior);
    }

    /// <summary>
    /// If the target is destroyed the pointer stays where it last was.
    /// </summary>
    private IEnumerator Point_Coroutine(Transform target)
    {
        SetVisible(true);
        while (true)
        {
            if (target != null)
            {
                MoveTo(target.position);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Each round: appear on the start, rest, move to the end (following both if they move),
    /// rest, vanish, rest.
    /// </summary>
    private IEnumerator OneWayDrag_Coroutine(Transform from, Transform to, float speed)
    {
        while (true)
        {
            MoveTo(from.position);
            SetVisible(true);
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(dragPauseTime);

            while ((Vector2)transform.position != (Vector2)to.position)
            {
                Vector3 dest = new Vector3(to.position.x, to.position.y, transform.position.z);
                transform.position = Vector3.MoveTowards(transform.position, dest, speed * Time.deltaTime);
                yield return null;
            }

            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(dragPauseTime);
            SetVisible(false);
            yield return RALNONOTime.WaitForSeconds_FramerateIndependent(dragPauseTime);
        }
    }

    private void MoveTo(Vector2 pos)
    {
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
    }

    private void SetVisible(bool b)
    {
        foreach (SpriteRenderer sr in sprites)
        {
            sr.enabled = b;
        }
    }
}
