/*
 * Handles death and respawn. RespawnPlayer starts a coroutine that shows a death effect, hides the
 * player and takes the point penalty, then waits respawnDelay. After that it moves the player to
 * the current checkpoint, restores camera, visibility and health, and plays the respawn effect and
 * sound.
 */
using UnityEngine;
using System.Collections;

public class _GameManager : MonoBehaviour {

	public GameObject currentCheckPoint;
	public GameObject player;
	public Camera mainCamera;
	public HealthManager healthManager;
	public int pointPenaltyOnDeath;
	public float respawnDelay;
	public GameObject deathParticle;
	public GameObject respawnParticle;

	private AudioSource audioRespawn;

	void Awake()
	{
		// Replaces any Inspector assignment with the scene's HealthManager before any Start runs.
		healthManager = FindObjectOfType<HealthManager> ();
	}

	// Use this for initialization
	void Start () {
		audioRespawn = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void RespawnPlayer()
	{			
		StartCoroutine ("RespawnPlayerCo");
	}

	public IEnumerator RespawnPlayerCo()
	{
		Instantiate (deathParticle, player.transform.position, player.transform.rotation);
		player.SetActive (false);
		player.GetComponent<Renderer> ().enabled = false;
		ScoreManager.Addpoints (-pointPenaltyOnDeath);
		// WaitForSeconds counts scaled time, so this delay stretches or stalls if Time.timeScale
		// is changed.
		yield return new WaitForSeconds (respawnDelay);
		player.transform.position = currentCheckPoint.transform.position;
		player.SetActive (true);
		mainCamera.GetComponent<CameraPlayer> ().enabled = true;
		mainCamera.GetComponent<CameraTransition> ().enabled = false;
		player.GetComponent<Renderer> ().enabled = true;
		healthManager.FullHealth ();
		healthManager.isDead = false;
		Instantiate (respawnParticle, currentCheckPoint.transform.position, currentCheckPoint.transform.rotation);
		audioRespawn.Play ();

	}
}
