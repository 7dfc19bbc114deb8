/*
 * Plays animator state 0 for the first 3.5 seconds, then switches to state 1 and pushes the body
 * upward each frame until it rises above y 150 and destroys itself.
 */
using UnityEngine;

public class BossStageOne : MonoBehaviour
{
    Animator bossAnimator;
    Rigidbody2D bossRigidbody;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        bossAnimator = transform.GetChild(0).GetComponent<Animator>();
        bossRigidbody = transform.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // timer never resets, so the switch happens once per object.
        if (timer < 3.5)
        {
            bossAnimator.SetInteger("State", 0);
        } else
        {
            bossAnimator.SetInteger("State", 1);
            bossRigidbody.AddForce(Vector2.up * 500f);
            if (transform.position.y > 150f)
            {
                Destroy(gameObject);
            }
        }
       
    }
}
