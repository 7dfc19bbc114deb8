/*
 * Pulls anything entering this trigger toward the player with a one-off force, which is weaker for
 * the object named BossLiquid.
 */
using UnityEngine;

public class SuckEffect : MonoBehaviour {
	GameObject player;  // playerObject

	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The direction is normalized, so the push is 2500 or 900 whatever the distance; the other
	/// object needs a Rigidbody2D.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if (other.name != "BossLiquid") {
			Vector2 direction = player.transform.position - other.transform.position;
			direction.Normalize ();
			other.GetComponent<Rigidbody2D> ().AddForce (direction * 2500);
		}
		if (other.name == "BossLiquid") {
			Vector2 direction = player.transform.position - other.transform.position;
			direction.Normalize ();
			other.GetComponent<Rigidbody2D> ().AddForce (direction * 900);
		}
	}
}
