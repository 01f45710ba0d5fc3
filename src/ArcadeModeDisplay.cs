using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArcadeModeDisplay : MonoBehaviour
{
    /// <summary>
    /// The label set in the scene becomes the prefix put in front of the score.
    /// </summary>
    [SerializeField]
    private TextMeshPro scoreText;
    private string startingScoreText;

	void Awake()
    {
        startingScoreText = scoreText.text;
    }

    /// <summary>
    /// Sets the points display in the menu
    /// </summary>
    public void Refresh(int newScore)
    {
        // For example, a prefix of "Score: " with 42 shows "Score: 42".
        scoreText.text = startingScoreText + newScore;
    }
}
