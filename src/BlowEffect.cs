using UnityEngine;

public class BlowEffect : MonoBehaviour
{
    GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //For Projectiles and Blow Back
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Anything entering the blow trigger except the boss liquid is pushed straight away from
        // the player, so every such collider needs a Rigidbody2D.
        if (other.name != "BossLiquid")
        {
            // Vector points from the target toward the player, so the negative multiplier pushes
            // the target away.
            Vector2 direction = player.transform.position - other.transform.position;
            direction.Normalize();
            other.GetComponent<Rigidbody2D>().AddForce(direction * -2500f);
        }

        // Boss liquid gets a weaker push of 900 instead of 2500, along the same away-from-player
        // direction.
        if (other.name == "BossLiquid")
        {
            Vector2 direction = player.transform.position - other.transform.position;
            direction.Normalize();
            other.GetComponent<Rigidbody2D>().AddForce(direction * -900f);
        }

    }
}
