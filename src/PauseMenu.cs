/*
 * Toggles a paused flag from the Pause input or pause(), and each frame makes the game match it.
 * While paused it shows pausedUI, sets Time.timeScale to 0, selects the resume button once if a
 * joystick is connected, and clears checkPlayer on the Fire held by the upgrade manager. While
 * unpaused it hides the menu and restores timeScale 1. If a Fire is referenced, it does so only
 * when that Fire's checkPlayer is false, and then also closes the upgrade screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public GameObject pausedUI;
    private bool paused;    //false by default
    private GameObject fire;
    private Button resumeButton;
    private Button restartButton;
    private GameObject upgradeScreen;
    private GameObject pauseRbutton;
    /// <summary>
    /// Stops the resume button from being re-selected every paused frame.
    /// </summary>
    private bool selected;
    // Use this for initialization
    void Start()
    {
        fire = GameObject.FindGameObjectWithTag("Fire");
        // Assumes the first two children of pausedUI are the resume and restart buttons.
        resumeButton = pausedUI.transform.GetChild(0).GetComponent<Button>();
        restartButton = pausedUI.transform.GetChild(1).GetComponent<Button>();
        upgradeScreen = GameObject.FindGameObjectWithTag("UpgradeScreen");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Pause"))
        {
            //Custom button name
            paused = !paused;
        }

        if (paused)
        {
            pausedUI.SetActive(true);
            Time.timeScale = 0f;

            if (!selected)
            {
                if (Input.GetJoystickNames().Length > 0)
                {
                    resumeButton.Select();
                    selected = true;
                }
            }

            // Clearing checkPlayer while paused lets the unpaused check below pass after resuming,
            // unless something sets it again first.
            if (upgradeScreen.GetComponent<_UpgradeManager>().fireCheckplayer != null)
                upgradeScreen.GetComponent<_UpgradeManager>().fireCheckplayer.GetComponent<Fire>().checkPlayer = false;
        }

        if (!paused)
        {
            if (upgradeScreen.GetComponent<_UpgradeManager>().fireCheckplayer != null)
            {
                if (!upgradeScreen.GetComponent<_UpgradeManager>().fireCheckplayer.GetComponent<Fire>().checkPlayer)
                {
                    upgradeScreen.GetComponent<_UpgradeManager>().unpause();
                    upgradeScreen.GetComponent<_UpgradeManager>().isUpgradeOn = false;
                    selected = false;
                    if (Input.GetJoystickNames().Length > 0)
                    {
                        restartButton.Select();
                    }
                    pausedUI.SetActive(false);
                    Time.timeScale = 1f;
                }
            }


            // With no Fire referenced, the menu is hidden and timeScale reset every unpaused
            // frame.
            if (upgradeScreen.GetComponent<_UpgradeManager>().fireCheckplayer == null)
            {
                selected = false;
                if (Input.GetJoystickNames().Length > 0)
                {
                    restartButton.Select();
                }
                pausedUI.SetActive(false);
                Time.timeScale = 1f;
            }
        }
    }

    public void Resume() //resume game
    {
        paused = false;
        selected = false;
    }

    public void Restart() //restart game from beginning
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void MainMenu() //go to main menu
    {
        // timeScale carries over between scenes, so it is reset before loading the menu.
        Time.timeScale = 1f;
        SceneManager.LoadScene("Main_Menu");
    }
    public void Quit() //quit game to desktop
    {
        Application.Quit();
    }

    /// <summary>
    /// Flips the paused flag just as the Pause button does; Update applies the change on the next
    /// frame.
    /// </summary>
    public void pause()
    {
        if (paused == true)
        {
            paused = false;
        }
        else if (paused == false)
        {
            paused = true;
        }
    }
}
