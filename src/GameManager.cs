/*
 * Keeps one GameManager alive across scene loads: the first instance is stored statically, and any
 * later copy destroys its own object. Awake also fetches a LevelManager from the same object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;

    public LevelManager lvScript;
    int level = 3;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        lvScript = GetComponent<LevelManager>();
        InitGame();//초기화

    }

    void InitGame()
    {
       

    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
