using UnityEngine;

/// <summary>
/// Follows the target with a fixed 15 unit upward offset, easing in by moveSpeed each frame.
/// </summary>
public class CameraBossBehavior : MonoBehaviour
{
    public GameObject followTarget;
    public Vector3 targetPos;
    public float moveSpeed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        targetPos = new Vector3(followTarget.transform.position.x, followTarget.transform.position.y + 15f, this.transform.position.z); //setting the camera position offset for the transition
        // A lerp factor taken from deltaTime eases toward the target; a factor of 1 or more snaps
        // straight to it.
        this.transform.position = Vector3.Lerp(this.transform.position, targetPos, moveSpeed * Time.deltaTime); //linear interpolation
    }
}
