/*
 * Moves a physics body in one fixed direction chosen by four flags and reverses it on hitting
 * anything except the player or the suck and blow boxes. Start sets the animator state and
 * computes the velocity once. Update restores that stored velocity whenever the body comes to
 * rest.
 */
using UnityEngine;

public class obstacleBehavior : MonoBehaviour {
	
    public bool horizontalUp;
    public bool horizontalDown;
    public bool MoveToVerticalLeft;
    public bool MoveToverticalRight;
    public int speed = 10;

    private Rigidbody2D rb;
    private Vector3 velocity;

	private Animator animator;
	// Use this for initialization
	void Start () {
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        animator = this.gameObject.GetComponent<Animator>();
        checkDirection();
        move();
	}
	
	// Update is called once per frame
	void Update () {

        if (rb.velocity == new Vector2(0, 0))
        {
            rb.velocity = velocity;
            
        }
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Player" || other.gameObject.tag == "SuckBox" || other.gameObject.tag == "BlowBox")
        {
        }else
        {
			// Only the body's velocity flips; the stored velocity keeps the starting direction and
			// is used again if the body stops.
			rb.velocity =rb.velocity * -1;
        }
    }

    void checkDirection()
    {
        if(horizontalDown)
        {
            animator.SetBool("direction", false);
        }else if(horizontalUp)
        {
            animator.SetBool("direction", false);
        }else if(MoveToVerticalLeft)
        {
            animator.SetBool("direction", true);
        }else if(MoveToverticalRight)
        {
            animator.SetBool("direction", true);
        }
    }

    /// <summary>
    /// With several flags set, later checks overwrite earlier ones, so right wins over left, up and
    /// down. For example, speed 10 with a 0.02 s frame gives 10 × 10 × 0.02 = 2 units per second.
    /// </summary>
    void move()
    {
        if (horizontalDown == true)
        {
            rb.velocity = Vector3.down * 10 * speed * Time.deltaTime;
        }

        if (horizontalUp == true)
        {
            rb.velocity = Vector3.up * 10 * speed * Time.deltaTime;
        }

        if (MoveToVerticalLeft == true)
        {
            rb.velocity = Vector3.left * 10 * speed * Time.deltaTime;
        }

        if (MoveToverticalRight == true)
        {
            rb.velocity = Vector3.right * 10 * speed * Time.deltaTime;
        }
        velocity = rb.velocity;
    }
}
