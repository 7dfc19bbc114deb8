/*
 * Copies the player's boost countdown onto a UI slider every frame. The Slider is fetched in Awake
 * and the tagged player's controller in Start, so Update can read both.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostManager : MonoBehaviour 
{
    //=======================//
    //  SCRIPT VAR OBJECTS   //
    //=======================//

    Slider boostBar;
    _GameManager gameManager;
    PlayerController playerController;
	

    //=======================//
    //  UNITY FUNCTIONS      //
    //=======================//
	void Awake () 
    {
        boostBar = GetComponent<Slider>();

    }
	
	void Start () 
    {
        gameManager = FindObjectOfType<_GameManager>();
        // If nothing is tagged Player, this line throws.
        playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    void Update () 
    {         
        boostBar.value = playerController.countdown;
	}
}
