using UnityEngine;
using UnityEngine.Rendering;

public class EnemyHealthManager : MonoBehaviour
{
   public int enemyHealth;

   public GameObject deathEffect;

   public int pointsOnDeath;

   AudioSource audioSource;
   
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Death is checked each frame rather than inside giveDamage, so points and the death
        // effect are granted at most one frame after health reaches zero or below.
        if(enemyHealth <= 0)
        {
            Instantiate(deathEffect, transform.position, transform.rotation);
            ScoreManager.Addpoints(pointsOnDeath);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Requires an AudioSource on this object; the hurt sound restarts on every hit.
    /// </summary>
    public void giveDamage(int damageToGive)
    {
        enemyHealth -= damageToGive;

        audioSource.Play();
    }
}
