/*
 * Fills in the end-of-level summary from GameManager's last results, and lets the player leave for
 * the main menu. Arcade levels show only the count of completed calls and blank the deaths row.
 * Other levels show completed over attempted calls, plus the death count.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ResultsScreenManager : MonoBehaviour {
  [SerializeField]
  private TextMeshPro titleText;
  [SerializeField]
  private TextMeshPro callsRoutedText;
  [SerializeField]
  private TextMeshPro callsRoutedValue;
  [SerializeField]
  private TextMeshPro deathsText;
  [SerializeField]
  private TextMeshPro deathsValue;

  // Start is called before the first frame update
  void Start() {
    StartCoroutine(Start_Coroutine());
  }

  private IEnumerator Start_Coroutine() {
    RALNONOMusicManager.PlayMusic("OperationComplete");
    LevelResultsData levelResults = GameManager.GetLastLevelResultsData();
    LevelData levelData = GameManager.GetLastLevelData();
    // Set before the branch, so the arcade path keeps the plain count and the other path appends
    // the total to it.
    callsRoutedValue.text = levelResults.numCallsCompleted.ToString();
    if (levelResults.isArcadeLevel) {
      titleText.text = "Arcade Mode Summary";
      deathsText.text = string.Empty;
      deathsValue.text = string.Empty;
    } else {
      titleText.text = "Operation Complete";
      callsRoutedText.text = "Total Calls Routed ---";
      // The total is completed plus failed; for example, 8 completed and 2 failed reads "8/10".
      callsRoutedValue.text = callsRoutedValue.text + "/" + (levelResults.numCallsCompleted + levelResults.numCallsFailed).ToString();
      deathsValue.text = levelResults.numDeaths.ToString();
    }
    yield return null;
  }

  /// <summary>
  /// Fades the music out over 1.5 s while loading the menu scene with default load parameters.
  /// </summary>
  public void ExitToOffice() {
    RALNONOMusicManager.FadeMusicOut(1.5f);
    GameManager.EnterLevel("MainMenu2D", new LoadParameters());
  }
}
