using UnityEngine;

/// <summary>
/// A pressure plate that opens the trap door once enough leaves rest on it.
/// </summary>
public class TrapRelease : MonoBehaviour {						// the trap button(ground bottem) script that releases

	private int leafCount;										// current amount of leaves in the box
	public int triggerQuantity;									// the amount of leaves needed to trigger the box

	public GameObject trapDoor;									// the trap that needs to be raised when the trap button is triggered
	public GameObject trapDoorPos;								// the current position of the trap
	public GameObject doorReleasePos;							// the position the trap will be released to when triggered

	private Vector3 buttonOriginalPosition;						// the initial position of the trap button
	private Vector3 buttonOpenPosition;							// the position the trap button will be at when pressed

	private bool isOpen;										// check if the button is open (pressed)
	private bool openPlay;										// bool check for opening
	private bool closePlay;										// bool check for closing

	private AudioSource audioSource;
	public AudioClip onDoorOpen;								// sound when door is open
	public AudioClip onDoorClose;								// sound when door is close
	// Use this for initialization

	void Start () {
		buttonOriginalPosition = transform.position;
		// When pressed, the plate sits 1.5 units below its start.
		buttonOpenPosition = new Vector3 (buttonOriginalPosition.x, buttonOriginalPosition.y - 1.5f, buttonOriginalPosition.z);
		audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, so the door position and the plate height are updated continuously.
		LoadMenu ();
	}

	void LoadMenu ()					//load the door menu
	{
		if (isOpen) {
			// Moving the door uses the isOpen value from the previous frame, so the door moves one
			// frame after the count is reached.
			OpenDoor();
		}
		if (leafCount >= triggerQuantity) {							// if the leaf count is greater than or equal to set required amount of leaves
			isOpen = true;
			if(!openPlay)
			{
				audioSource.clip = onDoorOpen;
				audioSource.Play ();
				openPlay = true;
				closePlay = false;
			}
		} else {													// if not, then close the door
			isOpen = false;
		}
	
		float x = (float)leafCount;									// used to animate the pressing of the button by used of lerp
		float y = (float)triggerQuantity;
		// This is the fraction of the way to fully pressed. For example, 3 of 6 leaves gives 0.5,
		// and Lerp clamps it at 1 when there are more leaves. If triggerQuantity is 0, this
		// divides by zero.
		float z = x / y;

		transform.position = Vector3.Lerp (buttonOriginalPosition, buttonOpenPosition, z);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Leaf") 
		{
			// Each leaf adds one on entering and removes one on exiting, so the count is the
			// number of leaves on the plate right now.
			leafCount++;
		}
		if (other.tag == "Player" && !isOpen) 
		{
			isOpen = true;

			audioSource.clip = onDoorOpen;
			audioSource.Play ();
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Leaf") 
		{
			leafCount--;
		}
		// Leaving an open plate closes it, with the close sound.
		if (other.tag == "Player" && isOpen) 
		{
			isOpen = false;
			audioSource.clip = onDoorClose;
			audioSource.Play ();
		}

	}


	void OpenDoor()
	{
		// This moves the trapDoorPos object, not trapDoor.
		trapDoorPos.transform.position = new Vector3 (doorReleasePos.transform.position.x, doorReleasePos.transform.position.y, doorReleasePos.transform.position.z);
	}


}
