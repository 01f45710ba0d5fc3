/*
 * Lets a LevelManager pause this object's animation: the object registers with the manager found
 * by tag on Start, deregisters on destroy, and pausing switches the Animator off.
 */
using UnityEngine;

public class RALNONOAnimPauser : MonoBehaviour
{
    private Animator anim;
    private LevelManager levelManager;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void Start()
    {
        RegisterForPause();
    }

    public void RegisterForPause()
    {
        bool prevState = gameObject.activeInHierarchy;
        gameObject.SetActive(true);
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
        // Puts the object back to the active state it had before the lookup.
        gameObject.SetActive(prevState);

        levelManager.RegisterAnimToPause(this);
    }

    private void OnDestroy()
    {
        levelManager.DeregisterAnimToPause(this);
    }

    public void SetPaused(bool b)
    {
        // Passing true disables the Animator and passing false enables it again.
        anim.enabled = !b;
    }
}
