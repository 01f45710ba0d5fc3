using UnityEngine;

public class WireNode : MonoBehaviour {
	private HingeJoint2D myHinge;
	private Rigidbody2D connectedRB;
	private Rigidbody2D myRB;
    public Transform prevTF, nextTF;  // the next node the wire node is connected to

    public float maxDist = 0.3f;
    public float maxDistanceBetween = .01f;

    // Use this for initialization
    void Start () {
		myHinge = GetComponent<HingeJoint2D>();
		if(myHinge) {
			connectedRB = myHinge.connectedBody;
		}
		myRB = GetComponent<Rigidbody2D>();

        // Moving to the first sibling places the nodes before the wire ends in the hierarchy.
        transform.SetAsFirstSibling();

        // Reduce the size of wire nodes, so that wires all look uniform
        transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
    }

	public Transform GetPrevTF() { return prevTF; }
	public Transform GetNextTF() { return nextTF; }
}
