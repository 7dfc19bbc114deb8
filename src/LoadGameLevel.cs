using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadGameLevel : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Loads the scene named Main_Menu, which must be in the build.
    /// </summary>
    public void MainMenu()
    {
        SceneManager.LoadScene("Main_Menu");
    }
}
