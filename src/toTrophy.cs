using UnityEngine;

public class toTrophy : MonoBehaviour {

	private GameObject trophy;

	// Use this for initialization
	void Start () {
	
		trophy = GameObject.Find("Trophy");
	}
	
	// Update is called once per frame
	void Update () {

		// Moves 8 units per second and is removed once it reaches the trophy exactly.
		transform.position = Vector3.MoveTowards( transform.position, trophy.transform.position , 8 * Time.deltaTime );
		if(transform.position == trophy.transform.position)
		{
			Destroy(gameObject);
		}
	}
}
