using UnityEngine;


/// <summary>
/// Moves the object up and left at a fixed amount per frame, so the speed depends on frame rate.
/// </summary>
public class MoveUpLeft : MonoBehaviour
{
    private Vector3 vec;

    // Start is called before the first frame update
    void Start()
    {
        vec = new Vector3(-0.1f, 0.1f, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.IsLevelPaused())
        {
            return;
        }

        transform.position += vec;
    }
}
