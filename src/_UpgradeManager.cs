/*
 * A persistent pause-menu shop that spends score on three upgrades: dash time (index 0), max
 * health (1) and damage (2). Pressing Access Upgrade while the registered fire's Fire.checkPlayer
 * is set freezes time and shows the canvas. Pressing it again, Resume or unpause hides the canvas,
 * clears that flag and restores time. A purchase deducts the cost, grows its stat by a fifth,
 * doubles the cost, refreshes the labels and re-evaluates the buttons through checkBtn.
 */
using UnityEngine;
using UnityEngine.UI;

public class _UpgradeManager : MonoBehaviour {
	/// <summary>
	/// Public, but Start replaces it with three entries of 1000, so Inspector values are not kept.
	/// </summary>
	public int[] upgradeCost;
	private Button[] upgradeButton;
	private GameObject player;
	public GameObject upgradeCanvas;
	public bool isUpgradeOn;
	private Button resumeButton;
	private Button HPButton;
	private HealthManager healthManager;
	private PlayerController playerMovement;
	private bool resumeSelected;
	public float playerHP = 100.0f ;
	public float playerDMG = 1.0f ;
	/// <summary>
	/// Copied into PlayerController.boostTime on each dash purchase, giving 1, then 1.2, then 1.44.
	/// </summary>
	public float playerDash = 1.0f;
	public GameObject fireCheckplayer;
	public Text dashText;
	public Text hpText;
	public Text dmgText;
	// Use this for initialization
	void Awake () {
		// Persists across scene loads; a later copy that finds an earlier one destroys itself.
		DontDestroyOnLoad(transform.gameObject);
		
		if (FindObjectsOfType<_UpgradeManager> ().Length > 1) {
			Destroy (gameObject);
		}
	}

	void Start () {
		player = GameObject.Find ("Player");
		upgradeButton = new Button[3];
		upgradeCost = new int[3];
		healthManager = GameObject.Find("Slider").GetComponent<HealthManager>();
		player = GameObject.Find ("Player");
		playerMovement = player.GetComponent<PlayerController> ();
		// The shop depends on child order: under child 0, index 0 is Resume and 1 to 3 are the
		// dash, health and damage buttons, so HPButton and upgradeButton[1] are the same child.
		resumeButton = transform.GetChild (0).GetChild (0).GetComponent<Button> ();
		HPButton = transform.GetChild (0).GetChild (2).GetComponent<Button> ();
		isUpgradeOn = false;
		for (int i = 0; i < upgradeCost.Length; i++)
		{
			upgradeCost[i] = 1000;
		}
		UpdateText ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpgradeCanvasCheck ();
		// Buttons are fetched the first frame all three slots are still null, after Start has
		// created the empty array.
		if (upgradeButton [0] == null && upgradeButton [1] == null &&upgradeButton [2] == null) {
			upgradeButton [0] = transform.GetChild (0).GetChild (1).GetComponent<Button> ();
			upgradeButton [1] = transform.GetChild (0).GetChild (2).GetComponent<Button> ();
			upgradeButton [2] = transform.GetChild (0).GetChild (3).GetComponent<Button> ();
		}
	}

	public void UpgradeCanvasCheck()
	{
		// Update keeps running at timeScale 0, so the same key can close the menu. It opens only
		// after checkPlayerBool has supplied a fire whose checkPlayer is true.
		if (Input.GetButtonDown ("Access Upgrade")&& isUpgradeOn == false ) {
			if (fireCheckplayer != null) {
				if (fireCheckplayer.GetComponent<Fire> ().checkPlayer == true) {
					isUpgradeOn = true;
					Time.timeScale = 0;						
					upgradeCanvas.SetActive (true);
					checkBtn ();
					if (!resumeSelected) {
						// Resume gets focus once per opening, and only when a joystick name is
						// reported.
						if (Input.GetJoystickNames().Length > 0) {
							resumeButton.Select ();
							resumeSelected = true;
						}
					}
				}
			}


		} else if (Input.GetButtonDown ("Access Upgrade") && isUpgradeOn == true ){
			isUpgradeOn = false;
			// With the flag cleared, the menu can reopen only after the fire sets it again.
			fireCheckplayer.GetComponent<Fire> ().checkPlayer = false;
			if (Input.GetJoystickNames().Length > 0) {
				HPButton.Select ();
			}
			resumeSelected = false;
			Time.timeScale = 1;						
			upgradeCanvas.SetActive (false);
		}
	}



	public void Boost()
	{
		if (ScoreManager.score >= upgradeCost[0]) 
		{									// if the player has enough score to buy the boost item, then allow its purchase
			ScoreManager.Deductpoints(upgradeCost[0]);	//deduct the already "purchased item" from the player
			player = GameObject.FindGameObjectWithTag ("Player");		//find the player's data in the game
			playerDash+= (playerDash * 2) / 10;
			player.transform.GetComponent<PlayerController>().boostTime = playerDash;// multiple playerDash by two then divide by ten to set a new playerDash length
			Debug.Log ("Upgraded!!");
			Debug.Log ("Next Upgrade available!!");
			// Costs double per purchase from 1000: 1000, 2000, 4000 and so on.
			upgradeCost [0] *= 2;										//cost of the item will be doubled on every upgrade
			UpdateText();												//update the amount needed to buy the item
		} 
		else if (ScoreManager.score < upgradeCost[0])
		{
			Debug.Log("Not enough POINT!!");
		}
		// Runs after success and failure alike, so buttons the deduction made unaffordable are
		// dimmed at once.
		checkBtn ();
	}

	public void HP()
	{
		if (ScoreManager.score >= upgradeCost[1]) //item logic is the same as boost items. MAIN replacing the boosting stats with its relative stat
		{
			ScoreManager.Deductpoints(upgradeCost[1]);
			// Max health grows by a fifth, then FullHealth refills to the new maximum.
			healthManager.maxPlayerHealth += (healthManager.maxPlayerHealth * 2) / 10;
			healthManager.FullHealth();
			Debug.Log ("Upgraded!!");
			Debug.Log ("Next Upgrade available!!");
			upgradeCost [1] *= 2;
			UpdateText();
		} 
		else if (ScoreManager.score < upgradeCost[1])
		{
			Debug.Log("Not enough POINT!!");
		}
		checkBtn ();
	}

	public void Damage()
	{
		if (ScoreManager.score >= upgradeCost[2]) 
		{
			ScoreManager.Deductpoints(upgradeCost[2]);
			playerDMG += (playerDMG * 2) / 10;
			Debug.Log ("Upgraded!!");
			Debug.Log ("Next Upgrade available!!");
			upgradeCost [2] *= 2;
			UpdateText();
		} 
		else if (ScoreManager.score < upgradeCost[2])
		{
			Debug.Log("Not enough POINT!!");
		}
		checkBtn ();
	}


	/// <summary>
	/// Closes the shop and, as unpause does, sets timeScale back to 1.
	/// </summary>
	public void Resume()
	{
		// Unlike unpause, this also clears resumeSelected, so the next opening focuses Resume
		// again.
		isUpgradeOn = false;
		resumeSelected = false;
		fireCheckplayer.GetComponent<Fire>().checkPlayer = false;
		Time.timeScale = 1;
		upgradeCanvas.SetActive (false);
	}

	void UpdateText()
	{
		player = GameObject.FindGameObjectWithTag ("Player");	
		// Produces text such as "Dash\n1.2 secs\n2000¥".
		dashText.text = "Dash\n" + player.transform.GetComponent<PlayerController>().boostTime + " secs\n" + upgradeCost[0]  + "¥";
		hpText.text = "Health\n" + healthManager.maxPlayerHealth + " Max HP\n" + upgradeCost[1]  + "¥";
		dmgText.text = "Damage\n" + playerDMG + " damage\n" + upgradeCost[2] + " ¥";
	}

	void checkBtn()
	{
		// A button whose cost the score covers is enabled at full alpha; otherwise it is disabled
		// at 0.4 alpha, and joystick focus moves to Resume.
		if (ScoreManager.score >= upgradeCost[0]) 
		{
			upgradeButton [0].interactable = true;
			upgradeButton [0].GetComponent<Button>().enabled =true;
			upgradeButton [0].GetComponent<Image> ().color = new Vector4 (255f, 255f, 255f, 1.0f);
		} 
		else if (ScoreManager.score < upgradeCost[0])
		{
			upgradeButton [0].interactable = false;
			upgradeButton [0].GetComponent<Button>().enabled =false;
			upgradeButton [0].GetComponent<Image> ().color = new Vector4 (255f, 255f, 255f, 0.4f);
			if (Input.GetJoystickNames().Length > 0) {
				resumeButton.Select ();
			}
		}

		if (ScoreManager.score >= upgradeCost[1]) 
		{
			upgradeButton [1].interactable = true;
			upgradeButton [1].GetComponent<Button>().enabled =true;
			upgradeButton [1].GetComponent<Image> ().color = new Vector4 (255f, 255f, 255f, 1.0f);
		} 
		else if (ScoreManager.score < upgradeCost[1])
		{
			upgradeButton [1].interactable = false;
			upgradeButton [1].GetComponent<Button>().enabled =false;
			upgradeButton [1].GetComponent<Image> ().color = new Vector4 (255f, 255f, 255f, 0.4f);
			if (Input.GetJoystickNames().Length > 0) {
				resumeButton.Select ();
			}
		}

		if (ScoreManager.score >= upgradeCost[2]) 
		{
			upgradeButton [2].interactable = true;
			upgradeButton [2].GetComponent<Button>().enabled =true;
			upgradeButton [2].GetComponent<Image> ().color = new Vector4 (255f, 255f, 255f, 1.0f);
		} 
		else if (ScoreManager.score < upgradeCost[2])
		{
			upgradeButton [2].interactable = false;
			upgradeButton [2].GetComponent<Button>().enabled =false;
			upgradeButton [2].GetComponent<Image> ().color = new Vector4 (255f, 255f, 255f, 0.4f);
			if (Input.GetJoystickNames().Length > 0) {
				resumeButton.Select ();
			}
		}
	}


	public void checkPlayerBool(GameObject fire)
	{
		// Sets the fire that UpgradeCanvasCheck and the closing methods read; until this runs the
		// menu cannot open.
		fireCheckplayer = fire;
	}

	public void unpause()
	{
		// Closes the shop like the toggle key but leaves resumeSelected unchanged.
		isUpgradeOn = false;
		fireCheckplayer.GetComponent<Fire> ().checkPlayer = false;
		Time.timeScale = 1;						
		upgradeCanvas.SetActive (false);
	}
}
