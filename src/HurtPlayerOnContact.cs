/*
 * Deals damage and knockback to the object named Player when this object touches it, either by
 * collision or by trigger, unless the player is invincible or this enemy is already defeated.
 * Start finds the player and caches its PlayerOnDamage. Each contact callback re-reads the
 * invincible flag and picks the defeated state from the InfectedBehavior, CactusBehavior or
 * Ginseng_Behavior component, chosen by this object's name or tag. Exit callbacks clear that
 * state.
 */
using UnityEngine;

public class HurtPlayerOnContact : MonoBehaviour
{
    /// <summary>
    /// Passed to HealthManager.HurtPlayer on each qualifying hit; the stay callbacks can apply it
    /// every physics step.
    /// </summary>
    public int damageToGive;
    private GameObject player;
    /// <summary>
    /// Defeated state of this enemy, copied on enter and reused by OnCollisionStay2D until an exit
    /// clears it.
    /// </summary>
    private bool attackedRef;
    private bool invincible;
    private PlayerOnDamage playerOnDMG;
    
    // Start is called before the first frame update
    void Start()
    {
        // Find matches by exact name, so Start throws on the next line if no object is named
        // Player.
        player = GameObject.Find("Player");
        playerOnDMG = player.GetComponent<PlayerOnDamage>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        invincible = player.GetComponent<PlayerOnDamage>().invincible;

        // Matches the touching object's name, not its tag.
        if (other.transform.name == "Player")
        {
            // Infected is matched by object name and the others by tag; an object that matches
            // none keeps attackedRef from its previous contact.
            if (this.gameObject.name == "Infected")
            {
                attackedRef = this.gameObject.GetComponent<InfectedBehavior>().attacked;
            }
            else if(this.gameObject.tag == "Cactus")
            {
                attackedRef = this.gameObject.GetComponent<CactusBehavior>().attacked;
            }
            else if(this.gameObject.tag == "ThornObstacles")
            {
                attackedRef = false;
            }

            if (!attackedRef && !invincible)
            {
                HealthManager.HurtPlayer(damageToGive);
                playerOnDMG.knockback(this.gameObject);
            }

        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        invincible = player.GetComponent<PlayerOnDamage>().invincible;

        if (other.transform.name == "Player")
        {
            if(this.gameObject.tag == "Ginseng")
            {
                attackedRef = this.gameObject.GetComponent<Ginseng_Behavior>().attacked;
                if (!attackedRef && !invincible)
                {
                    HealthManager.HurtPlayer(damageToGive);
                    playerOnDMG.knockback(this.gameObject);
                }
            }
            if (this.gameObject.tag == "PoisonCloud")
            {
                attackedRef = false;
                if (!attackedRef && !invincible)
                {
                    HealthManager.HurtPlayer(damageToGive);
                    playerOnDMG.knockback(this.gameObject);
                }
            }
            if (this.gameObject.tag == "GinsengCrater")
            {
                attackedRef = false;
                if (!attackedRef && !invincible)
                {
                    HealthManager.HurtPlayer(damageToGive);
                    playerOnDMG.knockback(this.gameObject);
                }
            }

        }
    }

     /// <summary>
     /// Runs every physics step while overlapping, so a live Ginseng or crater keeps hurting the
     /// player until PlayerOnDamage reports invincible.
     /// </summary>
     void OnTriggerStay2D(Collider2D other)
    {
        invincible = player.GetComponent<PlayerOnDamage>().invincible;

        if (other.transform.name == "Player")
        {
            if (this.gameObject.tag == "Ginseng")
            {
                attackedRef = this.gameObject.GetComponent<Ginseng_Behavior>().attacked;
                if (!attackedRef && !invincible)
                {
                    HealthManager.HurtPlayer(damageToGive);
                    playerOnDMG.knockback(this.gameObject);
                }
            }
            // Tests the object name here, while OnTriggerEnter2D tests the tag GinsengCrater.
            if (this.gameObject.name == "GinsengCrater")
            {
                attackedRef = false;
                if (!attackedRef && !invincible)
                {
                    HealthManager.HurtPlayer(damageToGive);
                    playerOnDMG.knockback(this.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Does not re-read any behaviour component; it relies on the attackedRef stored by the last
    /// enter.
    /// </summary>
    private void OnCollisionStay2D(Collision2D other)
    {
        if (other.transform.name == "Player")
        {
            invincible = player.GetComponent<PlayerOnDamage>().invincible;

            if (!attackedRef && !invincible)
            {
                HealthManager.HurtPlayer(damageToGive);
                playerOnDMG.knockback(this.gameObject);
            }
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        attackedRef = false;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        attackedRef = false;
    }

}
