/*
 * Creates the Music resource at this position only when no music-tagged object exists yet.
 */
using UnityEngine;

public class spawnMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (GameObject.FindGameObjectWithTag("music") == null)
		{
			Instantiate(Resources.Load("Music"), this.transform.position, Quaternion.identity);
				
		}

	}
	
	void Awake () {

	}

	void Update()
	{
	}
}
