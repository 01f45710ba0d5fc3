using UnityEngine;

/// <summary>
/// The "GameOver" scene's buttons: back to the office, or retry the level from its last checkpoint.
/// </summary>
public class GameOverScreenManager : MonoBehaviour {
  public void ExitToOffice() {
    GameManager.instance.EnterLevel("MainMenu2D");
  }

  /// <summary>
  /// Keeps the checkpoints, so the level restarts from the restore data its last checkpoint stored.
  /// </summary>
  public void RetryFromCheckpoint() {
    GameManager.EnterLevel(GameManager.GetCurrentLevelFilename(), new LoadParameters(), GameManager.GetCurrentLevelScriptFilename(), false);
  }
}
