/*
 * Turns this object about Z toward the aim, which is the mouse in world space when no joystick is
 * reported and the right stick otherwise. It also sets the X scale of the object named Player to 1
 * or -1 according to the aim's side. On the left side the Z angle is replaced by 180 minus it
 * while the player is flipped. Nothing runs while timeScale is 0, so aim and facing hold during a
 * pause.
 */
using UnityEngine;

public class PlayerFollowMouse : MonoBehaviour
{

    private Quaternion trackedRotation;
    private GameObject torsoFront;
    private GameObject torsoSide;
    private GameObject torsoBack;
    private GameObject handQ3;
    private GameObject handQ4;
    private GameObject player;


    // Use this for initialization
    void Awake()
    {
        handQ3 = GameObject.Find("c_leftLowerArmQ3");
        handQ4 = GameObject.Find("c_leftLowerArmQ4");
        // The lookup is by name in Awake, so an object named Player must exist when this component
        // loads.
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale != 0)
        {
            if (Input.GetJoystickNames().Length < 1)
            {
                Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 rotation = worldMousePos - transform.position;
                // Atan2 returns radians from the +X axis, in the range -π to π. A cursor straight
                // above gives 90°, for example.
                float zRot = Mathf.Atan2(rotation.y, rotation.x);
                transform.rotation = Quaternion.Euler(0, 0, zRot * Mathf.Rad2Deg);

                // The nested checks pick a quadrant relative to the player. A cursor exactly level
                // with the player on either axis matches none of them, so the facing stays as it
                // was and the plain angle from above remains.
                if (worldMousePos.x > player.transform.position.x)
                {
                    if (worldMousePos.y > player.transform.position.y)
                    {
                        player.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
                else
                {
                    if (worldMousePos.x < player.transform.position.x)
                    {
                        if (worldMousePos.y > player.transform.position.y)
                        {
                            // Left and above: the angle is mirrored and the player is flipped. A
                            // cursor up-left at 135° gives a rotation of 45°.
                            transform.rotation = Quaternion.Euler(0, 0, 180 - zRot * Mathf.Rad2Deg);
                            player.transform.localScale = new Vector3(-1, 1, 1);
                        }
                    }
                }

                if (worldMousePos.x < player.transform.position.x)
                {
                    if (worldMousePos.y < player.transform.position.y)
                    {
                        // Left and below: for example, -135° becomes 315°.
                        transform.rotation = Quaternion.Euler(0, 0, 180 - zRot * Mathf.Rad2Deg);
                        player.transform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else
                {
                    if (worldMousePos.x > player.transform.position.x)
                    {
                        if (worldMousePos.y < player.transform.position.y)
                        {
                            player.transform.localScale = new Vector3(1, 1, 1);
                        }

                    }
                }
            }


            else

            {
                float horizontalRight = Input.GetAxisRaw("RightH");
                float verticalRight = Input.GetAxisRaw("RightV");
                // Stick input under 0.6 magnitude is treated as zero, and the rest is rescaled to
                // the range 0 to 1. A magnitude of 0.8 becomes (0.8 - 0.6) / 0.4 = 0.5.
                float deadZone = 0.6f;

                Vector2 rightStick = new Vector2(Input.GetAxis("RightH"), Input.GetAxis("RightV"));
                // Inside the dead zone neither rotation nor facing is touched, so the last aim
                // stays in place.
                if (rightStick.magnitude < deadZone)
                {
                    rightStick = Vector2.zero;
                }
                else
                {
                    rightStick = rightStick.normalized * ((rightStick.magnitude - deadZone) / (1 - deadZone));
                    float aimAngle = Mathf.Atan2(rightStick.y, rightStick.x);
                    transform.rotation = Quaternion.Euler(0, 0, aimAngle * Mathf.Rad2Deg);


                    // Facing comes from the raw axes, and the first matching branch wins when a
                    // component is zero. Straight up faces right, while straight left and straight
                    // down both flip the player.
                    if (horizontalRight >= 0.0f && verticalRight >= 0.0f)
                    {
                        player.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else if (horizontalRight <= 0.0f && verticalRight >= 0.0f)
                    {
                        trackedRotation = Quaternion.Euler(0, 0, 180 - aimAngle * Mathf.Rad2Deg);
                        transform.rotation = trackedRotation;
                        player.transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else if (horizontalRight <= 0.0f && verticalRight <= 0.0f)
                    {
                        trackedRotation = Quaternion.Euler(0, 0, 180 - aimAngle * Mathf.Rad2Deg);
                        transform.rotation = trackedRotation;
                        player.transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else if (horizontalRight >= 0.0f && verticalRight <= 0.0f)
                    {
                        player.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
            }
        }
    }
}
