/*
 * Quits the application when Escape is pressed. It also offers a button handler that waits 2
 * seconds, measured with WaitForSeconds in scaled time, and then loads the scene whose name was
 * passed in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    { 

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

    }

    public void NewGameBtn(string newGameLevel)
    {
        Debug.Log("adsfasfasfd");
        // The scene name comes from the button's event argument, and the 2 is the delay in
        // seconds.
        StartCoroutine(WaitThenLoadScene(2, newGameLevel));

    }
    private IEnumerator WaitThenLoadScene(float time, string newGameLevel)
    {
        Debug.Log("corotu");
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(newGameLevel);
    }



}
