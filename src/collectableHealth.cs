using UnityEngine;

/// <summary>
/// A healing pickup that heals if the player is hurt; otherwise it plays a sound. It is used up
/// either way.
/// </summary>
public class collectableHealth : MonoBehaviour {
	private GameObject slider;
	private float Maxhp;
	public int hpToGive;
	// Use this for initialization
	void Start () 
	{
		slider = GameObject.Find ("Slider");
		// The maximum health is read once at Start, so later max health upgrades are not seen by
		// this pickup.
		Maxhp = slider.GetComponent<HealthManager> ().maxPlayerHealth;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnTriggerEnter2D(Collider2D other) {					// when player enter the triggerzone
		if (other.tag == "Player") {							// if player triggers it
			if(HealthManager.playerHealth < Maxhp)				// if the player's HP is lower than the allowed amount that the player can be healed
			{
				HealthManager.HealPlayer (hpToGive);			// give the player healing
				Instantiate (Resources.Load ("HeartFX"), transform.position, Quaternion.identity);// play a healing effect on the player
				Destroy (this.gameObject);						// destroy this item
			}
			else if(HealthManager.playerHealth >= Maxhp)		// if the player's HP is greater than the allowed amount that can be healed			
			{
				HealthManager.PlayHealthSound ();				// play noticed on player that player cannot be healed
				Destroy (this.gameObject);						// destroy this item whenever triggered
			}
		}
	}
}
