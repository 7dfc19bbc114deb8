using UnityEngine;

public class FollowMouse : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // LookRotation with forward fixed on z turns the object's up axis toward the cursor.
        transform.rotation = Quaternion.LookRotation(Vector3.forward, (mousePos - transform.position));
    }
}
