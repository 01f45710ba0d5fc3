/*
 * Polls the keyboard each frame into public flags for other code to read: Space sets isBlinking,
 * holding T keeps isTalking true, and pressing M sets mood to "Angry" until M is released.
 */
using UnityEngine;

public class ControllingScript_Blended : MonoBehaviour {
	public string mood;
	public bool isBlinking;
	public bool isTalking;

	// Use this for initialization
	void Start () {
		mood = "Neutral";
		isBlinking = false;
		isTalking = false;
	}

	// Update is called once per frame
	void Update () {
       if (Input.GetKeyDown(KeyCode.Space))
		{
			isBlinking = true;
		}

		if (Input.GetKey(KeyCode.T)) {
			isTalking = true;
		} else {
			isTalking = false;
		}

		if (Input.GetKeyDown (KeyCode.M)) {
			mood = "Angry";
			Debug.Log ("mood = Angry");
		} else if (Input.GetKeyUp (KeyCode.M)) {
			mood = "Neutral";
			Debug.Log ("mood = Neutral");
		}
	}
}
