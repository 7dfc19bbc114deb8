using UnityEngine;

/// <summary>
/// Destroys its object on the first frame, so the object is never seen during play.
/// </summary>
public class WarningScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
