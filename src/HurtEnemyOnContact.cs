using UnityEngine;

public class HurtEnemyOnContact : MonoBehaviour
{
    public int damageToGive;
    public float bounceOnEnemy;

    Rigidbody2D myrigidbody2D;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The parent's Rigidbody2D is re-fetched every frame; this object must have a parent with
        // one.
        myrigidbody2D = transform.parent.GetComponent<Rigidbody2D>();
    }

    //충돌 약공격일시 체력여유량 감소...

    private void OnTriggerEnter2D(Collider2D other)
    {
  
        if (other.tag == "Enemy")
        {
            other.GetComponent<EnemyHealthManager>().giveDamage(damageToGive);
            // Only vertical velocity is replaced, bouncing the parent up while keeping its
            // horizontal speed.
            myrigidbody2D.velocity = new Vector2(myrigidbody2D.velocity.x, bounceOnEnemy);
        }
    }
}
