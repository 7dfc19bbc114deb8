using UnityEngine;
using UnityEngine.SceneManagement;

public class GoalBehavior : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {              
            // Entering the goal loads the boss scene by name; the scene must be in the build list.
            SceneManager.LoadScene("Beta_Boss_Stage 1"); // 보스방 씬으로 로드.

        }
    }
}
