using UnityEngine;

public class IgnoreRotation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Reset every frame so the object stays upright whatever rotation its parent or physics
        // applies.
        transform.rotation = Quaternion.identity;
    }
}
