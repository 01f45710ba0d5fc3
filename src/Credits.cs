/*
 * Toggles the credits panel and the instructions panel on and off. Each panel has its own bool
 * that tracks its state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour
{

    public GameObject credits;
    public GameObject instructions;

    /// <summary>
    /// Both flags start false, so the first call to each toggle turns its panel on. Each later call
    /// flips the panel to the other state.
    /// </summary>
    private bool creditsOn;
    private bool instructionsOn;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ToggleCredits(string LoadCredits)
    {
        if (!creditsOn)
        {
            credits.SetActive(true);
            creditsOn = true;
        }
        else
        {
            credits.SetActive(false);
            creditsOn = false;
        }
    }

    public void ToggleInstructions()
    {
        if (!instructionsOn)
        {
            instructions.SetActive(true);
            instructionsOn = true;
        }
        else
        {
            instructions.SetActive(false);
            instructionsOn = false;
        }
    }
}
