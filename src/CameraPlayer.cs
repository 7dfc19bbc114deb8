using System;
using UnityEngine;

//this script allows the camera to follow the player
//with a slight delay
public class CameraPlayer : MonoBehaviour
{
    public GameObject followTarget;
    private Vector3 targetPos; //where the player is
    public float moveSpeed; // how fast it follows
    public float offSetY; // the Y offset on the camera
    public bool isOffetSetY;

    //camera shake
    public float shakePower;
    public float shakeDuration;


    // Use this for initialization
    void Start()
    {
        // Forces the offset on at start, whatever value the inspector holds.
        isOffetSetY = true;
    }

    // Update is called once per frame
    void Update()
    {
        offSetCheck();
        // Eased follow; the shake is added on top afterwards, so it offsets the smoothed position.
        this.transform.position = Vector3.Lerp(this.transform.position, targetPos, moveSpeed * Time.deltaTime);

        //SHAKE EFFECT
        if (shakeDuration >= 0)
        {
            // Each frame moves a random distance up to shakePower, until shakeDuration drops below
            // zero.
            Vector2 cameraShake = UnityEngine.Random.insideUnitCircle * shakePower;

            this.transform.position = new Vector3(this.transform.position.x + cameraShake.x, this.transform.position.y + cameraShake.y, this.transform.position.z);
            shakeDuration -= Time.deltaTime;
        }

        // Holding Right Shift restarts a 1 second shake of strength 0.5 every frame.
        if (Input.GetKey(KeyCode.RightShift))
        {
            ShakeCamera(.5f, 1f);
        }


    }

    void offSetCheck()
    {
        if (isOffetSetY)
        {
            targetPos = new Vector3(followTarget.transform.position.x, followTarget.transform.position.y + offSetY, this.transform.position.z); //setting the camera position offset
        }
        else if (!isOffetSetY)
        {
            targetPos = new Vector3(followTarget.transform.position.x, followTarget.transform.position.y, this.transform.position.z); //setting the camera position offset
        }



    }

    /// <summary>
    /// Replaces any shake in progress rather than adding to it.
    /// </summary>
    public void ShakeCamera(float m_shakePower, float m_shakeDuration)
    {
        shakePower = m_shakePower;
        shakeDuration = m_shakeDuration;
    }


}
