/*
 * Holds the menu button handlers. The level buttons show two loading children, then enable the
 * loadingBehavior on the object tagged loadScreen and give it a scene name. The other buttons load
 * a scene directly or quit. Update forces Time.timeScale back to 1, so a game left while paused
 * runs normally here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public GameObject[] loadingChild;
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }
    }

    public void start()
    {
        // loadingChild needs at least two entries, or this indexing throws.
        loadingChild[0].SetActive(true);
        loadingChild[1].SetActive(true);
        // Both lookups must find an object tagged loadScreen that has loadingBehavior; the name is
        // assigned right after enabling, within the same call.
        GameObject.FindGameObjectWithTag("loadScreen").GetComponent<loadingBehavior>().enabled = true;
        GameObject.FindGameObjectWithTag("loadScreen").GetComponent<loadingBehavior>().levelToLoad = "Beta_01";
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void levelSelect()
    {
         SceneManager.LoadScene("Main_LevelSelect");
    }

    public void Credits()
    {
        SceneManager.LoadScene("Credits");
		
    }



    public void Lv01() {
        loadingChild[0].SetActive(true);
        loadingChild[1].SetActive(true);
        GameObject.FindGameObjectWithTag("loadScreen").GetComponent<loadingBehavior>().enabled = true;
        GameObject.FindGameObjectWithTag("loadScreen").GetComponent<loadingBehavior>().levelToLoad = "Beta_01";
    }

    public void Lv02() {
        loadingChild[0].SetActive(true);
        loadingChild[1].SetActive(true);
        GameObject.FindGameObjectWithTag("loadScreen").GetComponent<loadingBehavior>().enabled = true;
        GameObject.FindGameObjectWithTag("loadScreen").GetComponent<loadingBehavior>().levelToLoad = "Beta_02";
    }



    public void Boss() {
        loadingChild[0].SetActive(true);
        loadingChild[1].SetActive(true);
        GameObject.FindGameObjectWithTag("loadScreen").GetComponent<loadingBehavior>().enabled = true;
        // The scene name includes a space and must match the build settings exactly.
        GameObject.FindGameObjectWithTag("loadScreen").GetComponent<loadingBehavior>().levelToLoad = "Beta_Boss_Stage 1";
    }
    public void Back() {
         SceneManager.LoadScene("Main_Menu");
    }

}
