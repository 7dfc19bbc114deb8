using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelOneToTwo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Matches the player by tag rather than by name; the target scene name is fixed here.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            SceneManager.LoadScene("Beta_02");
        }
    }


}
