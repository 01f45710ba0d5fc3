using UnityEngine;

public class RigidBodyPauser : MonoBehaviour
{
    private Rigidbody2D rb;

    public RigidbodyConstraints2D defaultConstraints;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PauseRB(){
        // Does nothing before Start runs or without a Rigidbody2D here.
        if(rb){
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    public void UnpauseRB(){
        if(rb){
            // Restores the inspector value, not whatever was set before pausing.
            rb.constraints = defaultConstraints;
        }
    }


}
