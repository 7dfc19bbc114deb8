/*
 * Plays the attached animation in bursts while a BlowBox or SuckBox object touches it. Contact
 * sets the animator speed to 3 and raises a flag, and Update turns the flag into a timer reset to
 * 1.
 */
using UnityEngine;

public class directionGrass : MonoBehaviour {

	public float timer;
	private Animator animator;
	private bool triggered;
	private float timerDefault = 1;


	// Use this for initialization
	void Start () {
		animator = this.gameObject.GetComponent<Animator>();
		animator.speed = 0;
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;

		if(triggered)
		{
			timer = timerDefault;
			triggered = false;
		}
		if(timer < 0)
		{
			animator.speed = 1;
		}
		// After the last contact, the speed stays 3 for about 1 second, runs at 1 for about 2 more
		// seconds, then stops.
		if(timer < -2)
		{
			animator.speed = 0;
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.name == "BlowBox" || other.gameObject.name == "SuckBox")
		{
			animator.speed = 3;
			triggered = true;
		}
	}
	void OnTriggerStay2D(Collider2D other)
	{
		if(other.gameObject.name == "BlowBox" || other.gameObject.name == "SuckBox")
		{
			animator.speed = 3;
			triggered = true;
		}
	}


}
