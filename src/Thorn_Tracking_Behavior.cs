using UnityEngine;

/// <summary>
/// Homes in on the player until followTime drops to followTimeStop (6 seconds), then fires once
/// toward the last tracked spot, and is destroyed when followTime runs out.
/// </summary>
public class Thorn_Tracking_Behavior : MonoBehaviour {
	public float followTime;
	public float trackingSpeed;

	private float followTimeStop; // when this timer stops, the thorns accelerate tward its last known location 
	//and when reaches, it has a knock back effect
	private Transform Player;
	private Vector3 trackedPosition;
	private Vector3 direction;
	private Quaternion lookRotation;
	private Rigidbody2D rigidBody;
	private bool appliedPush;
	// Use this for initialization
	void Start () 
	{
		Player = GameObject.FindGameObjectWithTag ("Player").transform;
		followTimeStop = 6.0f;
		rigidBody = transform.GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (followTime > 0) 
		{
			followTime -= Time.deltaTime;
			// Homing only runs while more than 6 seconds remain, so followTime must start above 6
			// or the thorn never homes.
			if (followTime > followTimeStop)
			{
				Vector2 knuckleBoardedMOVE = transform.position;
				Vector2 lookAt = Player.transform.position;
				Vector2 EnemyPos = lookAt - knuckleBoardedMOVE;
				float angle = Mathf.Atan2 (EnemyPos.y, EnemyPos.x) * Mathf.Rad2Deg;
				transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
				transform.position = Vector3.MoveTowards (transform.position, Player.transform.position, trackingSpeed * Time.deltaTime);
				// The player is found again every frame so that a respawned or replaced player
				// object is still followed.
				Player = GameObject.FindGameObjectWithTag ("Player").transform; 
				trackedPosition = Player.position;
			} else if (followTime < 0) 
			{
				Destroy (this.gameObject);
			} else if (followTime < followTimeStop) 
		    {
				// The velocity is set only once, so after that the thorn flies straight and does
				// not home anymore.
				if ( !appliedPush )
				{
					Vector3 bullettarget = (trackedPosition - transform.position).normalized;
					rigidBody.velocity = (bullettarget * 10);
					appliedPush = true;
				}			
			}
			
		}
	}

}
