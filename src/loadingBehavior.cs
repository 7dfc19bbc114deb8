/*
 * In gameplay scenes, Start hides the player HUD and the pause canvas and calls pause() on the
 * parent PauseMenu. When loadTime runs out, it shows both canvases again, calls pause() a second
 * time and destroys itself. In the two menu scenes it instead loads levelToLoad once the time runs
 * out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class loadingBehavior :MonoBehaviour{
public GameObject playerHUD;
public string levelToLoad;
public float loadTime = 3;

	private float defaultTime = 0.03f;
	// Use this for initialization
	void Start () {
			if(Application.loadedLevelName != "Main_Menu" &&  Application.loadedLevelName != "Main_LevelSelect")
			{

				playerHUD.GetComponent<Canvas>().enabled = false;
				gameObject.GetComponentInParent<PauseMenu>().pause();
				GameObject.FindGameObjectWithTag("pause").GetComponent<Canvas>().enabled = false;
			}
		
	}
	
	// Update is called once per frame
	void Update () {
		// This drops by a fixed step per frame, not per second, so the default of 3 lasts 100
		// frames.
		loadTime-= defaultTime;
			if(Application.loadedLevelName != "Main_Menu" &&  Application.loadedLevelName != "Main_LevelSelect")
			{
				if(loadTime < 0)
				{
					playerHUD.GetComponent<Canvas>().enabled = true;
					gameObject.GetComponentInParent<PauseMenu>().pause();
					GameObject.FindGameObjectWithTag("pause").GetComponent<Canvas>().enabled = true;
					Destroy(gameObject);
				}
			}else
			{
				if(loadTime < 0)
				{

					if(Application.loadedLevelName == "Main_Menu" ||  Application.loadedLevelName == "Main_LevelSelect")
					{
						LoadLevel();
					}
				}
			}

	}

	void LoadLevel()
	{
		SceneManager.LoadScene(levelToLoad);
	}
}
