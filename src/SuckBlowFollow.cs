using UnityEngine;

public class SuckBlowFollow : MonoBehaviour {
	private GameObject player;

	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 difference = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Rotates toward the cursor using the position from the previous frame, then snaps onto
		// the player; the aim is measured from where the object was before this move.
		transform.rotation = Quaternion.LookRotation(Vector3.forward, difference - transform.position);
		// Copies the player's position every frame, so the effect never lags behind or drifts away
		// from the player.
		transform.position = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
	}
}
