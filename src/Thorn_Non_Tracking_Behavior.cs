using UnityEngine;

/// <summary>
/// Has no behaviour of its own; a thorn with only this script just sits wherever physics and other
/// scripts put it.
/// </summary>
public class Thorn_Non_Tracking_Behavior : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
