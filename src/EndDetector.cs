using UnityEngine;

public class EndDetector : MonoBehaviour
{
    /// <summary>
    /// Set from outside, such as in the Inspector; no shown code reads it here.
    /// </summary>
    public DotDest dotDest;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
