/*
 * Acts as a touch button that toggles the level's pause state. It follows the LevelManager's pause
 * events, dropping touch registration when paused and registering again when unpaused.
 */
using UnityEngine;

public class PauseButton : RALNONOTouchRegistree {
  LevelManager levelManager;
  
  void Start() {
    RegisterForTouchNotifs();
    levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
    levelManager.onLevelPaused.AddListener(OnLevelPaused);
    levelManager.onLevelUnpaused.AddListener(OnLevelUnpaused);
  }

  public override void OnTouchBegin() {}
  /// <summary>
  /// A tap toggles once, through the same path as a touch that ends.
  /// </summary>
  public override void OnTap() { OnTouchEnd(); }
  public override void OnTouchContinue() {}

  public override void OnTouchEnd() {
    if (levelManager) {
      levelManager.TogglePause();
    }
  }

  void OnLevelPaused() {
    DeregisterFromTouchNotifs();
  }
  void OnLevelUnpaused() {
    RegisterForTouchNotifs();
  }
}
