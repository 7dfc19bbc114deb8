using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads levelToLoad as soon as the object named "Player" is inside the trigger, with no key press.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    private bool playerInZone;
    public string levelToLoad;

    // Start is called before the first frame update
    void Start()
    {
        playerInZone = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (playerInZone)
        {
            // Called every frame while the player stays inside, until the scene changes.
            Application.LoadLevel(levelToLoad);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            playerInZone = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            playerInZone = false;
        }
    }
}
