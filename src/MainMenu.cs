/*
 * Button handlers that either load the scene at build index loadLevel or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    SceneManager sceneManager;
    public int loadLevel;

    public void OnPressButton()
    {
        SceneManager.LoadScene(loadLevel);
    }

    public void OnPressQuit()
    {
        Application.Quit();
    }
}
