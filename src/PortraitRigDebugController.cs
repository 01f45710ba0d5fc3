/*
 * Test harness for a PortraitRig: in play mode, keys send inspector values to `rig`. Space blinks
 * and T talks while held. M, A and O apply mood, motion and outfit on press and reset them to
 * NEUTRAL or 0 on release. L, or the isLookAt checkbox, makes the eyes look at the player. Start
 * overwrites every inspector field, so values entered before play are lost.
 */
using UnityEngine;

public class PortraitRigDebugController : MonoBehaviour {

   public Emotion mood;
   public bool isBlinking, isLookAt, isTalking;
   public float outfit, motion;
   public PortraitRig rig;

	void Start () {
       mood = Emotion.NEUTRAL;
       isBlinking = false;
       isLookAt = false;
       isTalking = false;
       motion = 0;
       outfit = 0;

	}
	

	void Update () {
       if (Input.GetKeyDown(KeyCode.Space))
       {
           rig.Blink();
       }
       // Applied every frame; holding the L key also looks at the player.
       rig.SetLookingAtPlayer(isLookAt || Input.GetKey(KeyCode.L));

       if (Input.GetKey(KeyCode.T))
       {
           rig.SetTalking(true);
       }
       else {
           rig.SetTalking(false);
       }
       // Mood is read only on the frame of the press, so changing the field while M is held has no
       // effect until the next press.
       if (Input.GetKeyDown(KeyCode.M))
       {
           rig.SetMood(mood);
       }
       else if (Input.GetKeyUp(KeyCode.M))
       {
           rig.SetMood(Emotion.NEUTRAL);
       }
       
       if (Input.GetKeyDown(KeyCode.A))
       {
           rig.SetMotion(motion);
       }
       else if (Input.GetKeyUp(KeyCode.A))
       {
           rig.SetMotion(0);
       }
       
       if (Input.GetKeyDown(KeyCode.L))
       {
           rig.SetLookingAtPlayer(true);
       }
       else if (Input.GetKeyUp(KeyCode.L))
       {
           rig.SetLookingAtPlayer(false);
       }

       if (Input.GetKeyDown(KeyCode.O))
       {
           rig.SetOutfit(outfit);
       }
       else if (Input.GetKeyUp(KeyCode.O))
       {
           rig.SetOutfit(0);
       }
	}
}
