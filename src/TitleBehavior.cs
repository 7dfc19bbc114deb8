using UnityEngine;

/// <summary>
/// Destroys its object once destroyTimer, set in the Inspector, has counted down below zero.
/// </summary>
public class TitleBehavior : MonoBehaviour {
	public float destroyTimer;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		destroyTimer -= Time.deltaTime;

		if (destroyTimer < 0) 
		{
			Destroy (this.gameObject);
		}
	}
}
