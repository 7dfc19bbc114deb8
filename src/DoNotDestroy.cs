using UnityEngine;
using UnityEngine.SceneManagement;

public class DoNotDestroy : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
        // Once a tagged Player exists, this object removes itself; until then it stays across
        // scene loads.
        if (GameObject.FindGameObjectWithTag("Player") != null)
            {
            Destroy(this.gameObject);
        }
		DontDestroyOnLoad(this.gameObject);
	}
}
