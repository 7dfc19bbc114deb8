/*
 * Handles the player being hit. A normal hit stops the player, pushes it away from the source and
 * sets PlayerController.knockBack. Update clears that after 0.2 s and zeroes the velocity. Every
 * hit starts a 3 s invincibility window in which the child sprites blink; a Torns-tagged source
 * gives the window without the push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerOnDamage : MonoBehaviour
{
    private Vector2 tempVector;
    private Rigidbody2D enemyRigid;
    private Rigidbody2D playerRigid;
    /// <summary>
    /// Holds every SpriteRenderer under the player, gathered once at Start. Sprites added later do
    /// not blink.
    /// </summary>
    public Component[] renderers;
    private bool startBlinking;
    private PlayerController playerController;
    private float time;
    public bool invincible;
    /// <summary>
    /// Counts down only while invincible. It is reset to 3 s when it runs out and on every new hit.
    /// </summary>
    private float invinciblePeriod = 3.0f;
    private float nextBlink;

    void Start()
    {
        playerController = gameObject.GetComponent<PlayerController>();
        renderers = gameObject.GetComponentsInChildren(typeof(SpriteRenderer));
        playerRigid = gameObject.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Knockback lasts 0.2 s from the hit; then the player stops and moves by input again.
        if(playerController.knockBack && Time.time-time > 0.2f)
        {
            playerRigid.velocity = new Vector2(0, 0);
            playerController.knockBack = false;
            time = 0;
        }
        if (invincible)
        {
            invinciblePeriod -= Time.deltaTime;
        }
        
        // When the window ends, blinking stops, so later blink calls start no new coroutine.
        if(invinciblePeriod < 0.0f)
        {
            invincible = false;
            invinciblePeriod = 3.0f;
            startBlinking = false;          
        }
        blink();
    }
    public void knockback(GameObject enemy)
    {
        playerRigid.velocity = new Vector2(0, 0);
        // Each source other than Torns sets the velocity to 100 along the unit vector from the
        // enemy to the player. For example, a player at (2,0) hit by an enemy at (0,0) moves at
        // (100,0).
        if(enemy.tag != "Torns")
        {
            playerController.knockBack = true;
            enemyRigid = enemy.GetComponent<Rigidbody2D>();
            tempVector = gameObject.transform.position - enemy.transform.position;
            tempVector.Normalize();
            playerRigid.velocity = tempVector * 100;
            print(playerRigid.velocity);
            // Update compares Time.time against this hit time to end the push 0.2 s later.
            time = Time.time;
            startBlinking = true;
            invincible = true;
            invinciblePeriod = 3.0f;
            blink();
        }
        if(enemy.tag == "Torns")
        {
            startBlinking = true;
            invincible = true;
            invinciblePeriod = 3.0f;
            blink();
        }
    }
    private void blink()
    {
        if (startBlinking == true)
        {
            // A new coroutine starts every 0.2 s while blinking, and each one hides the sprites
            // for 0.1 s.
            if (Time.time >= nextBlink)
            {
                nextBlink = Time.time + 0.2f;
                StartCoroutine(EnableRend());
            }
        }
        else if (startBlinking == false)
        {
            StopCoroutine(EnableRend());
        }
    }
    private IEnumerator EnableRend()
    {
        foreach(SpriteRenderer renderer in renderers)
        {
            // Zero alpha hides each sprite for 0.1 s before the colour is written back.
            renderer.color = new Vector4(0, 0, 0, 0);
        }
        yield return new WaitForSeconds(0.1f);
        foreach(SpriteRenderer renderer in renderers)
        {
            renderer.color = new Vector4(255, 255, 255, 255);
        }
    }
}
