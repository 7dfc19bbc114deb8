/*
 * Lets the object collide only until colliderTimer runs out, then disables its circle collider and
 * zeroes its velocity every frame; hitting a Wall-tagged object before then destroys it.
 */
using UnityEngine;

public class liquid_Behavior : MonoBehaviour {

	public float colliderTimer;
	private CircleCollider2D collider;
	// Use this for initialization
	void Start () {
		collider = this.gameObject.GetComponent<CircleCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
		colliderTimer -= Time.deltaTime;
		if(colliderTimer < 0 )
		{
			collider.enabled = false;
			this.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0,0,0);
		}
	}
	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.tag == "Wall")
			Destroy(this.gameObject);
	}
}
