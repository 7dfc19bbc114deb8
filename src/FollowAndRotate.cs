using UnityEngine;

public class FollowAndRotate : MonoBehaviour
{
    // Start is called before the first frame update
    GameObject player;

    void Start()
    {
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // Mouse aiming is used whenever no joystick name is reported.
        if (Input.GetJoystickNames().Length < 1)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.rotation = Quaternion.LookRotation(Vector3.forward, (mousePos - transform.position));
        }
        else
        {
            // 스틱 벡터의 크기가 일정 이상 넘었을경우만 움직이도록 코딩 ->> 데드존 적용

            float y = Input.GetAxisRaw("RightH");
            // These raw values are read but not used; the aim below uses the smoothed axes.
            float x = Input.GetAxisRaw("RightV");

            float DeadZone = 0.6f; //데드존 지정 수치 
            Vector2 direction = new Vector2(Input.GetAxis("RightH"), Input.GetAxis("RightV")); // 2차원 벡터형성
            if (direction.magnitude < DeadZone) //스틱의 크기가 데드존수치 미만일 경우
                direction = Vector2.zero; // 위치 변화 X
            else
            {
                // Rescales the stick past the dead zone to 0..1, e.g. magnitude 0.8 gives
                // (0.8-0.6)/0.4 = 0.5.
                direction = direction.normalized * ((direction.magnitude - DeadZone) / (1 - DeadZone));
                float angle = Mathf.Atan2(direction.y, direction.x); // 아크탄젠트 구해옴 -pi -> pi
                // Subtracting 90 degrees makes the object's up axis, not its right axis, point
                // along the stick.
                trackedRotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * angle - 90f); // x, y로의 벡터값을 보냄 
                transform.rotation = trackedRotation; // 조준키 삽입
            }

        }
        // Position is copied after rotating, so the aim pivot sits on the player every frame
        // whether or not the stick moved.
        transform.position = player.transform.position;
    }

    Quaternion trackedRotation;
}
