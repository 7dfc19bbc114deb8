using UnityEngine;
using System.Collections;

/// <summary>
/// Damages and knocks back the player on contact, unless the player is invincible, and then removes
/// itself.
/// </summary>
public class ThornsBehavior : MonoBehaviour {
	public int damageToGive;
	private PlayerOnDamage playerOnDMG;
	private GameObject player;                            // finding the playerController AS WELL AS the script
	private bool invincible;                              // checking invincibility from playerController

	// Use this for initialization
	void Start () 
	{
		// Thorns named "FlowerThorns" are never destroyed by the timer; they only go away when
		// they hit the player.
		if (gameObject.name != "FlowerThorns") {               // if it is not thorns from the flowers
			StartCoroutine (destroyThorns ());                 // then just destroy after 3 secs
		}
		player = GameObject.Find ("Player");
		playerOnDMG = player.GetComponent<PlayerOnDamage> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	IEnumerator destroyThorns()
	{
		yield return new WaitForSeconds(3);                   // just destroy after 3 sec for general thorns
		Destroy(this.gameObject);                             // 3 seconds is enought to pass and hit the player. Just destroy
	}

	void OnCollisionEnter2D (Collision2D other)               // to handle when thorns hit and collide with its body
	{
		if (other.gameObject.name == "Player") {              // if the object it hits is the player
			// Invincibility is read again at impact, so a hit during the invincibility window
			// leaves the thorn alive.
			invincible = player.GetComponent<PlayerOnDamage> ().invincible;
			if(!invincible)
			{
				// Damage is applied before the knockback, and the thorn is destroyed last so that
				// knockback can still read its position.
				HealthManager.HurtPlayer (damageToGive);          // then hurt the player with the given damage of thorns
				playerOnDMG.knockback(this.gameObject);           // then knock the player back with this function
				Destroy (this.gameObject);                        // destroy this gameObject
			}
		} 
	} 

	void OnTriggerEnter2D (Collider2D other)                  // same function as OnCollisionEnter2D, but this is for Trigger
	{
		if (other.gameObject.name == "Player") {
			invincible = player.GetComponent<PlayerOnDamage> ().invincible;
			if(!invincible)
			{
				HealthManager.HurtPlayer (damageToGive);
				playerOnDMG.knockback(this.gameObject);
				Destroy (this.gameObject);
			}
		}
	}

}
