/*
 * Each frame, stretches a line image between this transform and a connected transform at the set
 * width. The connected transform is chosen in Start: targetTF when assigned, otherwise the
 * transform of the HingeJoint2D's connected body.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StretchSpriteBetweenTransforms : MonoBehaviour
{

    private HingeJoint2D myHinge;

    #region PublicVariablesAndGets

    private Transform connectedTF;
    public Transform lineImgTF;
    public float lineWidth = 10f;
    public Transform targetTF;

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        myHinge = GetComponent<HingeJoint2D>();
        if (targetTF)
        {
            connectedTF = targetTF;
        }
        else if (myHinge)
        {
            // Reached only when targetTF is unset and a HingeJoint2D exists on this object.
            connectedTF = myHinge.connectedBody.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        RALNONOImageUtils.StretchBetweenEnds_Wire(lineImgTF, transform, connectedTF, lineWidth);
    }
}
