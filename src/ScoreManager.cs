/*
 * Keeps score and collectable counts in static fields shared by all instances and kept across
 * scene loads. Objects named ScoreCounter or CollectionCounter show them in their Text. score and
 * Collectables describe the current level, while totalScore and totalCollected keep growing; the
 * scene named Goal shows the totals. Deductpoints and Reset change only score, and Update clamps
 * it at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreManager : MonoBehaviour {

    public static int Collectables;
    public static int CollectablesInScene;
    public static int totalCollectables;
    public static int totalCollected;
    public static int totalScore;
    public static int score = 0;

    private Text text;

    //Text collectable
    private Text CollectableText;

    //AUDIO
    private static AudioSource audioSource;

	// Use this for initialization
	void Start () {
        // Each instance's Start clears the level's collectable count.
        Collectables = 0;
        text = GetComponent<Text>();
        if(gameObject.name == "CollectionCounter") {
            checkScene();
        }
        // AddCollectables plays through this static source, which comes from whichever instance
        // ran Start last.
        audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()

    {
        // A deduction can drive score below zero for the rest of a frame. It is clamped here on
        // the next Update.
        if (score < 0)
        {
            score = 0;
        }
        if (gameObject.name == "ScoreCounter")
        {
            if (SceneManager.GetActiveScene().name == "Goal")
            {
                if (text)
                {
                    text.text = "" + totalScore;
                }
            }
            else if(text)
            { 
                    text.text = "" + score;   
            }                              

        }

        else if (gameObject.name == "CollectionCounter")
        {
            if (text)
            {
                if (SceneManager.GetActiveScene().name != "Goal")
                {
                    text.text = "" + Collectables + "/" + CollectablesInScene;
                }

                if (SceneManager.GetActiveScene().name == "Goal")
                {
                    text.text = "" + totalCollected + "/" + totalCollectables;
                }
            }
        }
    }

    public static void Addpoints(int pointsToAdd) 
    {
        score += pointsToAdd;
        totalScore += pointsToAdd;
    }

    public static void Deductpoints(int pointsToDeduct)
    {
        score -= pointsToDeduct;
    }

    public static void AddCollectables()
    {
        audioSource.Play();
        Collectables++;
        totalCollected++;
    }

    public static void Reset()
    {
        score = 0;
    }

    public void checkScene()
    {
        GameObject[] lGOs = GameObject.FindGameObjectsWithTag("Letters");
        
        // The loop leaves CollectablesInScene equal to the number of Letters-tagged objects. With
        // 3 objects, i runs from 0 to 3 and the last value written is 3. The running total then
        // grows by that amount each time a CollectionCounter starts.
        for(int i = 0; i < lGOs.Length+1; i++)
        {
            CollectablesInScene = i;
        }
        totalCollectables += CollectablesInScene;
    }
}
