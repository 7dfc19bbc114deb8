using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{

    public Animator animator;

	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	    // Only the horizontal movement keys reset Direction; other keys leave it unchanged.
	    if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            animator.SetInteger("Direction", 0);
        }
	}
}
