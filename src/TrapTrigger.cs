using UnityEngine;

/// <summary>
/// When the player walks in, it turns on both the trap door and its release plate.
/// </summary>
public class TrapTrigger : MonoBehaviour {

	public GameObject trapDoor;									// the trap that needs to be raised when the trap button is triggered
	public GameObject trapRelease;

	// Use this for initialization

	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D (Collider2D other)			// when the player enters, activate the trap and its release
	{
		
		if (other.tag == "Player") 
		{
			trapDoor.SetActive (true);
			trapRelease.SetActive (true);										
		} 

	}


}
