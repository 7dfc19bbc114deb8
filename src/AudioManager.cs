/*
 * Empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour 
{
	//=====================//
	//  UNITY FUNCTIONS    //
    //=====================//
	
	void Start () {

	}
	void Update () 
    {
		
	}
}
