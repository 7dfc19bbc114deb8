/*
 * Counts leaves that hit the bin. Each leaf is destroyed while a rising money sign spawns, the
 * score sound plays and points are added, then the animator's fill level is set from the running
 * count.
 */
using UnityEngine;

public class ThrashBin : MonoBehaviour {

	private int MaxLeaves = 750;
	int currentLeaves;
	Animator animator;
	Vector3 leafDestroyPos;
	public int pointsToAdd;
	public float risingSpeed;
	private AudioSource audioSource;
	public AudioClip scoreSound;


	// Use this for initialization
	void Start () {
		animator = gameObject.GetComponent<Animator> ();
		audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D (Collision2D other)
	{
		if (other.gameObject.tag == "Leaf") 
		{
			// The sign appears 5 units above the leaf; the loaded Money_Sign prefab needs a
			// Rigidbody2D for the upward velocity.
			leafDestroyPos = new Vector3 (other.transform.position.x, other.transform.position.y + 5, other.transform.position.z);
			GameObject scoreRising = Instantiate(Resources.Load("Money_Sign"), leafDestroyPos, Quaternion.identity) as GameObject;
			scoreRising.GetComponent<Rigidbody2D>().velocity = Vector2.up * risingSpeed;
			audioSource.clip = scoreSound;
			audioSource.Play ();	
			currentLeaves += 1;
			Destroy (other.gameObject);
			checkHP ();
			ScoreManager.Addpoints (pointsToAdd);
		}
	}

	void checkHP() 
	{
		// With MaxLeaves 750, integer math gives thresholds of 500 and 250: above 500 sets full to
		// 2, 1 to 249 sets 1, and counts from 250 to 500 keep the previous value.
		if ((currentLeaves > (MaxLeaves * 2 / 3))) {
			animator.SetInteger ("full", 2);
		} 
		if ((currentLeaves < (MaxLeaves * 1 / 3))&&(currentLeaves > 0)) {
			animator.SetInteger ("full", 1);
		}
		if (currentLeaves <= 0) {
			animator.SetInteger ("full", 0);
	
		}
	}
}
