/*
 * Maps a level choice from a UI button to a scene name and a level script filename, then asks
 * GameManager to load it.
 */
using UnityEngine;

public class LevelSelectManager : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Takes an int so it can be wired from UI events; the value is cast straight to LevelID.
    /// </summary>
    public void EnterLevel(int levelID)
    {
        EnterLevel_Private((LevelID)levelID);
    }

    void EnterLevel_Private(LevelID id)
    {
        string sceneName = "MainLevel2D";
        // Any LevelID not in the switch keeps these defaults: the main 2D scene with an empty
        // script filename.
        string scriptFilename = string.Empty;

        switch (id)
        {
            case LevelID.W2_1:
                sceneName = "MainLevel2D";
                scriptFilename = "World2Level1";
                break;
            case LevelID.W2_2:
                sceneName = "MainLevel2D";
                scriptFilename = "World2Level2";
                break;
            case LevelID.W2_3:
                sceneName = "MainLevel2D";
                scriptFilename = "World2Level3";
                break;
            case LevelID.W2_4:
                sceneName = "MainLevel2D";
                scriptFilename = "World2Level4";
                break;
            case LevelID.W2_E:
                sceneName = "MainLevel2D";
                scriptFilename = "World2Endless";
                break;
        }

        GameManager.EnterLevel(sceneName, new LoadParameters(true, 1.5f), scriptFilename, true);
    }
}
