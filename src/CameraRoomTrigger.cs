using UnityEngine;

public class CameraRoomTrigger : MonoBehaviour
{
    public Camera mainCamera;
    public float CameraZoomOut;
    public CameraTransition m_camTrans;
    // Use this for initialization
    void Start()
    {
        m_camTrans = FindObjectOfType<CameraTransition>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //this script activates the lerp transition when the player is inside a specified area

    //turns off script1 allows the camera transition script to operate
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Runs every frame while the player is inside, so the room target and zoom keep being
            // set again.
            m_camTrans.targetTwo = this.transform;
            mainCamera.GetComponent<CameraPlayer>().enabled = false;
            mainCamera.GetComponent<CameraTransition>().enabled = true;
            // Leaving always restores a size of 36, not the value the camera had before.
            mainCamera.orthographicSize = CameraZoomOut;
        }
    }

    //turns off script2 and allows the camera to follow the player
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            m_camTrans.targetTwo = null;
            mainCamera.GetComponent<CameraPlayer>().enabled = true;
            mainCamera.GetComponent<CameraTransition>().enabled = false;
            mainCamera.orthographicSize = 36; //original out
        }
    }
}
