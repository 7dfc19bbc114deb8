/*
 * Drives a spinning enemy bullet that travels vertically toward the player and is destroyed on its
 * first trigger contact, leaving an impact effect. Start fixes the direction once, and Update
 * reapplies the speed and spin every frame.
 */
using UnityEngine;

public class EnemyBulletVertical : MonoBehaviour
{
    public float speed;
    public PlayerController player;

    public GameObject enemyDeathFX;
    public GameObject shotImpact;

    public int pointsKill;
    public int damageToGive;

    public float rotationSpeed;

    Rigidbody2D myrigidbody2D;

    // Start is called before the first frame update
    void Start()
    {
        myrigidbody2D = GetComponent<Rigidbody2D>();

        player = FindObjectOfType<PlayerController>();

        // A player below flips both speed and spin, so a positive inspector speed means upward
        // travel.
        if(player.transform.position.y < transform.position.y)
        {
            speed = -speed;
            rotationSpeed = -rotationSpeed;
        }

    }

    // Update is called once per frame
    void Update()
    {
        myrigidbody2D.velocity = new Vector2(myrigidbody2D.velocity.x, speed);
        myrigidbody2D.angularVelocity = rotationSpeed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            HealthManager.HurtPlayer(damageToGive);
        }
        Instantiate(shotImpact, transform.position, other.transform.rotation);
        Destroy(gameObject);
    }
}
