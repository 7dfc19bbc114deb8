/*
 * Marks a respawn point: when the player enters its trigger, it lights the lamp and glow objects
 * and records itself as the game manager's current checkpoint.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public _GameManager gameManager;
    public GameObject glowEnter;
    public GameObject glowEnter2;
    public GameObject glowStay;
    public GameObject glowStay2;
    bool activated;
    public GameObject lampOn;
    AudioSource audioCheckpoint;

    // Use this for initialization
    void Start()
    {
        gameManager = FindObjectOfType<_GameManager>();
        audioCheckpoint = GetComponent<AudioSource>();
    }

    void Update()
    {

    }

    //when you walk into the circle collider, the spawn position changes .
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            // The chime plays only on the first visit; later entries still relight the objects and
            // refresh the checkpoint.
            if (activated == false)
            {
                audioCheckpoint.Play();
            }
            lampOn.SetActive(true);
            glowEnter.SetActive(true);
            glowEnter2.SetActive(true);
            glowStay.SetActive(true);
            glowStay2.SetActive(true);
            // The most recently entered checkpoint is the one kept.
            gameManager.currentCheckPoint = this.gameObject;
            activated = true;
        }

    }
}
