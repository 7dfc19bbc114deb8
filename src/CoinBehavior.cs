using UnityEngine;

public class CoinBehavior : MonoBehaviour
{
    public GameObject scrollFX;
    bool scrollTF = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //when the collectables touches the player, score is added and object destroyed .
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Counting and the effect come before Destroy, which removes the object at the end of
            // the frame.
            ScoreManager.AddCollectables();
            Instantiate(scrollFX, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
}
