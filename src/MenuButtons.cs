using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Leaf-weighted button: sinks in proportion to the leaves on it. Once triggerQuantity is reached
/// it counts down loadTime and loads loadScene.
/// </summary>
public class MenuButtons : MonoBehaviour
{
    private int leafCount;
    public int triggerQuantity; //The amount of leaves to move the Door
    private Vector3 buttonOriginalPosition; //The Original Local Position of the Door
    private Vector3 buttonOpenPosition; //The open Local Position of the Door
    private bool isOpen; //Is the Door Open?
    public string loadScene; //For Loading Screen
    public float loadTime; //Timer for Switching Scene
    private bool openPlay;
    private bool closePlay;
    private AudioSource audioSource;
    public AudioClip onDoorOpen;
    public AudioClip onDoorClose;

    void Start()
    {
        buttonOriginalPosition = transform.position;
        // The fully pressed position is 1.5 units below the start.
        buttonOpenPosition = new Vector3(buttonOriginalPosition.x, buttonOriginalPosition.y - 1.5f, buttonOriginalPosition.z);
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        LoadMenu();
    }

    private void LoadMenu()
    {
        // Runs before this frame's count check, so the countdown uses last frame's isOpen.
        if (isOpen)
        {
            OpenDoor();
        }
        if (leafCount >= triggerQuantity) //Door Opens
        {
            isOpen = true;
            if (!openPlay)
            {
                audioSource.clip = onDoorOpen;
                audioSource.Play();
                openPlay = true;
                closePlay = false;
            }
        }
        else
        {
            // Below the quota isOpen is cleared every frame, even if the player set it. The
            // countdown pauses, but loadTime is not restored.
            isOpen = false; //Door Closes
        }
        //Door Lerps Back and Forwards
        float currentLeafs = leafCount;
        float leafsNecessary = triggerQuantity;
        // Fraction of the quota; 3 of 6 leaves gives 0.5, putting the button 0.75 units down. Lerp
        // clamps above 1, so extra leaves stop at 1.5. triggerQuantity must be positive.
        float calc = currentLeafs / leafsNecessary;
        transform.position = Vector3.Lerp(buttonOriginalPosition, buttonOpenPosition, calc);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Leaf") //For detecting the amount of leaves on the Button
        {
            leafCount += 1;
        }

        if (other.tag == "Player" && isOpen == false)
        {
            isOpen = true;
            audioSource.clip = onDoorOpen;
            audioSource.Play();
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Leaf") //For detecting the amount of leaves on the Button
        {
            leafCount -= 1;
        }
        if (other.tag == "Player" && isOpen == true)
        {
            isOpen = false;
            audioSource.clip = onDoorClose;
            audioSource.Play();
        }
    }

    void OpenDoor() //Function to switch Scene when door open.
    {
        loadTime -= Time.deltaTime;
        {
            if (loadTime < 0)
            {
                SceneManager.LoadScene(loadScene);
            }
        }
    }
}
