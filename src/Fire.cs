/*
 * Handles the player standing in this trigger and leaves hitting the body. While the player is
 * inside, it reports to the upgrade manager and shows a keyboard or gamepad prompt sprite. Leaf
 * collisions score points. The prompts are the parent's fifth and sixth children, found by index
 * in Start.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        upgradeManager = GameObject.FindGameObjectWithTag("UpgradeScreen").GetComponent<_UpgradeManager>();
        audioSource = GetComponent<AudioSource>();
        mkUpgradeQ = transform.parent.GetChild(4);
        mkUpgradeX = transform.parent.GetChild(5);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool checkPlayer;
    _UpgradeManager upgradeManager;

    Transform mkUpgradeQ;
    Transform mkUpgradeX;

    AudioSource audioSource;

    public int pointsToAdd = 1;

    void OnTriggerStay2D(Collider2D other)   //충돌하면
    {
        if (other.gameObject.tag == "Player")    //태그가 Player인 object와 일치할 경우
        {
            checkPlayer = true;
            upgradeManager.checkPlayerBool(gameObject);
            // No joystick names means keyboard and mouse, so the Q prompt shows; otherwise the X
            // prompt shows.
            if(Input.GetJoystickNames().Length < 1)
                mkUpgradeQ.GetComponent<SpriteRenderer>().enabled = true;
            else 
                mkUpgradeX.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            checkPlayer = false;
            upgradeManager.checkPlayerBool(gameObject);
            if (Input.GetJoystickNames().Length < 1)
                mkUpgradeQ.GetComponent<SpriteRenderer>().enabled = false;
            else
                mkUpgradeX.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    void OnCollisionEnter2D(Collision2D other) {    //닿았을 경우
        if (other.gameObject.tag == "Leaf")
        {


            // A leaf only starts the sound when none is playing, so quick pickups don't restart
            // it; any other collision stops it.
            if (audioSource.isPlaying)
            {

            }
            else if (!audioSource.isPlaying)
            {
                audioSource.Play(); //잎을먹었을 경우 사운드 

            }

            ScoreManager.Addpoints(pointsToAdd);
            Destroy(other.gameObject);  //오브젝트 삭제

        }
        else
        {
            audioSource.Stop();

        }
    }
}
