/*
 * Runs a pressure plate that opens a linked door when enough Leaf-tagged objects rest on it or
 * while the player stands on it. Trigger callbacks keep leafCount and the player flag current, and
 * Update decides isOpen and plays the open or close sound. OpenDoor or CloseDoor then slide the
 * door along x by moving a shared lerp timer up or down.
 */
using UnityEngine;

public class DoorTriggerBehavior : MonoBehaviour
{
    int leafCount;
    public int triggerQuantity;
    public GameObject doorInit;
    public float moveDistance;
    public float openSpeed;
    Vector3 doorOriginalPosition;
    Vector3 doorOpenPosition;

    Vector3 buttonOriginalPosition;
    Vector3 buttonOpenPosition;
    bool isOpen;
    public float openLerpTime;
    /// <summary>
    /// Seconds of opening progress, kept between 0 and openLerpTime. Both directions share it, so a
    /// door closed halfway reverses from where it is: with openLerpTime 2 and 1 s of opening, it
    /// closes in 1 s.
    /// </summary>
    float currentLerpTime;

    AudioSource audioSource;
    /// <summary>
    /// openPlay remembers that the leaf-driven open sound has played, so the open and close sounds
    /// each play once per change.
    /// </summary>
    bool openPlay;
    bool closePlay;
    public AudioClip onDoorOpen;
    public AudioClip onDoorClose;
    bool playerOnButton;
    // Use this for initialization
    void Start()
    {

        doorOriginalPosition = doorInit.transform.position;
        doorOpenPosition = new Vector3(doorOriginalPosition.x + moveDistance, doorOriginalPosition.y, doorOriginalPosition.z);

        buttonOriginalPosition = this.transform.position;
        buttonOpenPosition = new Vector3(buttonOriginalPosition.x, buttonOriginalPosition.y - 1.5f, buttonOriginalPosition.z);
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        // The door moves by the previous frame's isOpen; the checks below update it for the next
        // frame.
        if (isOpen)
        {
            OpenDoor();
        }

        else if (!isOpen)
        {
            CloseDoor();
        }

        // Enough leaves on the plate open the door; the open sound plays once until the leaves
        // close it again. Below that, a player on the plate keeps it open.
        if (leafCount >= triggerQuantity)
        {
            isOpen = true;
            if (openPlay == false)
            {
                audioSource.clip = onDoorOpen;
                audioSource.Play();
                openPlay = true;
                closePlay = false;
            }

        }
        else if (!playerOnButton)
        {
            isOpen = false;
            if (openPlay == true)
            {
                audioSource.clip = onDoorClose;
                audioSource.Play();
                openPlay = false;
            }
        }
        if (!playerOnButton)
        {
            float currentLeafCount = leafCount;
            float totalLeafCount = triggerQuantity;
            // The button sinks in proportion to the leaves present: 2 of 4 leaves puts it halfway,
            // 0.75 units down. Vector3.Lerp clamps, so extra leaves keep it at the bottom.
            float lerpTime = currentLeafCount / totalLeafCount;
            this.transform.position = Vector3.Lerp(buttonOriginalPosition, buttonOpenPosition, lerpTime);
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Leaf")
        {
            leafCount++;
        }

        // This runs only when the door was closed; if leaves already hold it open, playerOnButton
        // stays false.
        if (other.tag == "Player" & isOpen == false)
        {
            isOpen = true;
            playerOnButton = true;
            this.transform.position = buttonOpenPosition;
            audioSource.clip = onDoorOpen;
            audioSource.Play();
        }


    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Leaf")
        {
            leafCount--;
        }

        if (other.tag == "Player" & isOpen == true)
        {
            isOpen = false;
            playerOnButton = false;
            this.transform.position = buttonOriginalPosition;
            audioSource.clip = onDoorClose;
            audioSource.Play();

        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            isOpen = true;
        }
    }

    void OpenDoor()
    {

        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > openLerpTime)
        {
            currentLerpTime = openLerpTime;
        }

        float perc = currentLerpTime / openLerpTime;
        doorInit.transform.position = Vector3.Lerp(doorOriginalPosition, doorOpenPosition, perc);


    }

    void CloseDoor()
    {

        currentLerpTime -= Time.deltaTime;
        if (currentLerpTime < 0)
        {
            currentLerpTime = 0;
        }

        float perc = currentLerpTime / openLerpTime;
        doorInit.transform.position = Vector3.Lerp(doorOriginalPosition, doorOpenPosition, perc);

    }
}
