using UnityEngine;

public class Crater_Behavior : MonoBehaviour
{
    public float destroyTimer;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Removes itself once destroyTimer seconds have passed; a value of zero or less removes it
        // on the first frame.
        destroyTimer -= Time.deltaTime;
        if (destroyTimer < 0)
        {
            Destroy(this.gameObject);
        }
    }
}
