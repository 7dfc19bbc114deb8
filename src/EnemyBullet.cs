/*
 * Moves an enemy shot diagonally toward the side of the player it started on, spinning as it goes,
 * and hurts the player on contact.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    
    public float Hspeed;
    public float Vspeed;
    public PlayerController player;
    public GameObject enemyDeathFX;
    public GameObject shotImpact;
    public int pointsKill;
    public int damageToGive;
    Rigidbody2D myrigidbody2D;
    public float rotationSpeed;

    // Use this for initialization
    void Start()
    {
        myrigidbody2D = GetComponent<Rigidbody2D>();
        player = FindObjectOfType<PlayerController>();

        if (player.transform.position.x < transform.position.x)
        {
            Hspeed = -Hspeed;
            rotationSpeed = -rotationSpeed;
        }

        // Each axis flip also flips the spin, so when both axes flip, the spin keeps its original
        // sign.
        if (player.transform.position.y < transform.position.y)
        {
            Vspeed = -Vspeed;
            rotationSpeed = -rotationSpeed;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity and spin are rewritten every frame, which holds them at the values chosen in
        // Start.
        myrigidbody2D.velocity = new Vector2(Hspeed, Vspeed);
        myrigidbody2D.angularVelocity = rotationSpeed;

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            HealthManager.HurtPlayer(damageToGive);
        }

            // Any trigger contact, not only the player, leaves an impact effect and removes the
            // bullet.
            Instantiate(shotImpact, transform.position, other.transform.rotation);
        Destroy(this.gameObject);
    }

}
