using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Fades three logos in and out one after another on a fixed timeline, then loads Main_Menu. Any
/// key skips straight to Main_Menu.
/// </summary>
public class _ScreenIntroduction : MonoBehaviour {

	/// <summary>
	/// This array needs at least three entries, in order; fewer throw in Start.
	/// </summary>
	public GameObject[] logos;

	SpriteRenderer MirerelLogo;
	SpriteRenderer TeamLogo;
	SpriteRenderer ControllerLogo;
	private float fadeIn;
	private float timer;
	private float timerOut;
	float fadeOut = 1;

	private bool teamlogo;
	private bool controllerLogo;
	void Start () {
		MirerelLogo = logos [0].GetComponent<SpriteRenderer> ();
		TeamLogo = logos [1].GetComponent<SpriteRenderer> ();
		ControllerLogo = logos [2].GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime; // load the timer for Intro screen, Mirerel logo
		Skip ();
		LogosFade ();
	}

	public void LogosFade()
	{
		if (timer >= 2 && !teamlogo && !controllerLogo) { // fade in for logo 1
			// Alpha changes by 0.1 per frame, so how long a fade takes depends on the frame rate.
			fadeIn+= 0.1f;				
			MirerelLogo.color = new Color(255.0f, 255.0f, 255.0f, fadeIn);
		}
		// From 4 seconds on, the fade-in and fade-out both write the colour, and the fade-out is
		// written last, so it wins.
		if (timer >= 4 && !teamlogo && !controllerLogo) { // fade out for logo 1
			fadeOut-= 0.1f;				
			MirerelLogo.color = new Color(255.0f, 255.0f, 255.0f, fadeOut);
		}
		// This runs while the timer is between 6 and 12 seconds, but the flag set here makes it
		// happen only once.
		if (timer >= 6 && timer <= 12 && !teamlogo && !controllerLogo) { //disable logo 1, then load logo 2, so we fade in logo 2 afterwards
			Reset ();
			logos[0].SetActive(false);
			teamlogo = true;
		}
		if (timer >= 6 && !controllerLogo) { // fade in for logo 2
			fadeIn+= 0.1f;				
			TeamLogo.color = new Color(255.0f, 255.0f, 255.0f, fadeIn);
		}
		if (timer >= 9 && !controllerLogo) { // fade out for logo 2
			fadeOut-= 0.1f;				
			TeamLogo.color = new Color(255.0f, 255.0f, 255.0f, fadeOut);
		}
		// The same one-time switch happens for the second logo, between 12 and 18 seconds.
		if (timer >= 12 && timer <= 18 && !controllerLogo) { //disable logo 2, then load logo 3, so we fade in logo 3 afterwards
			Reset ();
			logos[1].SetActive(false);
			controllerLogo = true;
		}
		if (timer >= 12) { // fade in for logo 3
			fadeIn+= 0.1f;				
			ControllerLogo.color = new Color(255.0f, 255.0f, 255.0f, fadeIn);
		}
		if (timer >= 15) { // fade out for logo 3
			fadeOut-= 0.1f;				
			ControllerLogo.color = new Color(255.0f, 255.0f, 255.0f, fadeOut);
		}
		// This keeps calling LoadScene every frame until the scene actually changes.
		if (timer >= 18) { //load Main_Menu
			SceneManager.LoadScene("Main_Menu");
		}
	}

	public void Skip()			// skip the intro
	{
		if(Input.anyKeyDown)
		{
			SceneManager.LoadScene("Main_Menu");
		}
	}

	public void Reset()			// reset the fade in and out count for fading effect of logos
	{
		fadeIn = 0;
		fadeOut = 1;
	}
}
