/*
 * Fires a four-way volley (right, left, up and down) from four shoot points every
 * delayBetweenShots seconds. Update compares the clock against the next firing time held in
 * gettime.
 */
using UnityEngine;

public class EnemyShootInRange : MonoBehaviour
{
    public GameObject bulletR;
    public GameObject bulletL;
    public GameObject bulletUp;
    public GameObject bulletDown;

    public PlayerController player;

     public Transform shootPointR;
     public Transform shootPointL;
     public Transform shootPointUp;
     public Transform shootPointDown;
     public float delayBetweenShots;

     private float shotCounter;
     private float gettime;
     // Start is called before the first frame update
     void Start()
    {
        // gettime starts at zero, so this puts the first volley one delay after Start: with a
        // delay of 2 and Start at 5 s, shots fire after 7 s, then every 2 s.
        gettime += Time.time + delayBetweenShots;
        player = FindObjectOfType<PlayerController>();
        shotCounter = delayBetweenShots;
        
    }

    private void Update()
    {
        float t = Time.time;
        if (t > gettime)
        {
            Instantiate(bulletR, shootPointR.position, shootPointR.rotation);
            Instantiate(bulletL, shootPointL.position, shootPointL.rotation);
            Instantiate(bulletUp, shootPointUp.position, shootPointUp.rotation);
            Instantiate(bulletDown, shootPointDown.position, shootPointDown.rotation);
            gettime = Time.time + delayBetweenShots;
        }
    }

}
