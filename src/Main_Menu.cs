/*
 * Button handlers that load the scenes named in the inspector fields or quit, using
 * Application.LoadLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main_Menu : MonoBehaviour
{
    public string startLevel;
    public string levelSelect;
    public string creditLevel;

    public void NewGame() {
        Application.LoadLevel(startLevel);
    }

    public void LevelSelect() {
        Application.LoadLevel(levelSelect);
    }

    public void Exit() {
        Application.Quit();
    }
}
