using UnityEngine;

public class RotateZ : MonoBehaviour {
  public float rotateSpeed;

  // Update is called once per frame
  void Update() {
    if (GameManager.IsLevelPaused()) {
      return;
    }
    // Turns by rotateSpeed degrees each frame, so speed follows frame rate.
    transform.Rotate(0, 0, rotateSpeed);
  }
}
