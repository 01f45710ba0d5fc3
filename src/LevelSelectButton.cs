using UnityEngine;
using UnityEngine.UI;

public class LevelSelectButton : MonoBehaviour
{
    //A level filename is required per level
    public string levelFilename;

    Button button;

    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnButtonPress()
    {
        // Loads the scene named by levelFilename with no level file name.
        GameManager.EnterLevel(levelFilename, new LoadParameters(true, 1.5f), string.Empty, true);
    }
}
