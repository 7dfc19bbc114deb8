using UnityEngine;

public class DoorRoomTrigger : MonoBehaviour
{
    public Camera mainCamera;
    public float CameraZoomOut;
    public CameraTransition m_camTrans;
    public GameObject doorTrap;
    public Transform doorClosePos;
    public float doorTimer;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    //this script activates the lerp transition when the player is inside a specified area

    //moves the door trap into its closed position once the timer runs out
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            doorTimer -= Time.deltaTime;
            m_camTrans.targetTwo = this.transform;
            mainCamera.orthographicSize = CameraZoomOut;
            if (doorTimer <= 0)
            {
                // Reuses CameraTransition to move the door itself toward its closed spot.
                doorTrap.GetComponent<CameraTransition>().targetTwo = doorClosePos;
                doorTrap.GetComponent<CameraTransition>().enabled = true;
            }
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
        }
    }


}
