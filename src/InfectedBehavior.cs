/*
 * An enemy that patrols around a home point, chases the player when it can see them, and loses
 * health while the player's SuckBox or BlowBox overlaps it. Line of sight needs the player inside
 * its trigger circle plus a raycast check in Update. When hp falls below zero, SmokeBreak marks it
 * attacked, awards points, scatters leaves, hides its sprites and spawns one of two NPC prefabs.
 * Update then destroys the object once particleTime runs out. A health slider appears after each
 * hit and LateUpdate hides it about a second later. HurtPlayerOnContact reads the public attacked
 * flag so a defeated enemy no longer hurts the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfectedBehavior : MonoBehaviour
{
    public float minDistance = 1f;
    public float speed;
    /// <summary>
    /// Half-width of the horizontal patrol: the enemy walks between originalPosition.x minus and
    /// plus this value.
    /// </summary>
    [Range(10, 30)]
    public int horzPatrolRange = 10;
    [Range(10, 30)]
    public int vertPatrolRange = 10;
    [Range(1, 30)]
    public int patrolSpeed = 10;
    private Transform player;
    public LayerMask blockingMask;
    public LayerMask playerMask;
    private float horzVel;
    private float vertVel;
    float particleTime = 3f;
    public ParticleSystem particles;
    public bool attacked;
    public GameObject slider;
    private Rigidbody2D rby2D;
    public bool horizontalPatrol;
    public bool verticalPatrol;
    /// <summary>
    /// True moves right or up and false moves left or down; it flips at the range limits and on
    /// hitting a Wall.
    /// </summary>
    private bool patrolDirection = true;
    /// <summary>
    /// Centre of the patrol. It is reset to the current position when the player leaves the sight
    /// circle, so patrol resumes where the chase ended.
    /// </summary>
    private Vector2 originalPosition;
    private float sightRadius;
    private float range;
    private Vector2 patrolVector;
    private bool followYN;
    private bool playerInCircle;
    private float startingPosX;
    private float startingPosY;
    private GameObject npc1;
    private GameObject npc2;
    private int npcRandom;
    /// <summary>
    /// Starts at 1 and drops by deltaTime times playerDMG on each overlap frame. For example, with
    /// playerDMG 2 at 60 fps each frame removes about 0.033, so defeat takes about 30 frames, half
    /// a second.
    /// </summary>
    float hp = 1f;
    private Component[] renderers;
    private int numOfLeaf;
    /// <summary>
    /// Seconds of overlap since the last leaf spawned; it is reset after each spawn.
    /// </summary>
    private float LeafsOnTriggerStay;
    private GameObject Leaf;
    public int pointsOnDeath;
    private _UpgradeManager upgradeManager;
    private Slider hpSlider;
    private float hpSliderTimer;



    // Start is called before the first frame update
    void Start()
    {
        rby2D = GetComponent<Rigidbody2D>();
        // Requires the second child to carry the sight CircleCollider2D; its radius becomes the
        // raycast length.
        sightRadius = this.gameObject.transform.GetChild(1).GetComponent<CircleCollider2D>().radius;
        originalPosition = this.gameObject.transform.position;
        renderers = this.gameObject.GetComponentsInChildren(typeof(SpriteRenderer));
        npc1 = Resources.Load("NPC_Evnetix") as GameObject;
        npc2 = Resources.Load("NPC_RalvaTo") as GameObject;
        particles.Pause();
        player = GameObject.Find("Player").transform;
        Leaf = Resources.Load("Leaf") as GameObject;
        upgradeManager = GameObject.FindGameObjectWithTag("UpgradeScreen").GetComponent<_UpgradeManager>();
        // The health slider starts hidden and is shown only by hits.
        if (slider.activeSelf)
        {
            slider.SetActive(false);
        }
        hpSlider = slider.GetComponent<Slider>();
    }

    void LateUpdate()
    {
        if (hpSliderTimer > 0)
        {
            hpSliderTimer -= Time.deltaTime;
        }
        // After the timer passes zero it stays negative, so the slider is hidden again each frame
        // until a hit sets the timer back to 1.
        if (hpSliderTimer < 0)
        {
            slider.SetActive(false);
        }
    }

    void Update()
    {
        // Once defeated, the enemy lingers invisible with its collider off for particleTime
        // seconds (3 by default) before Destroy.
        if (attacked)
        {
            particleTime -= Time.deltaTime;
            if (particleTime < 0)
            {
                Destroy(this.gameObject);
            }
        }

        if (!attacked)
        {
            range = Vector2.Distance(transform.position, player.position);
            if (followYN)
            {
                // The chase moves the transform directly toward the player; localScale x is 1 when
                // the player is to the left and -1 when to the right.
                transform.position = Vector2.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
                if (player.transform.position.x < this.gameObject.transform.position.x)
                {
                    this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    this.gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
                }
            }
            else
            {
                if (horizontalPatrol)
                {
                    // Offset from the patrol centre. With range 10, moving right continues until
                    // the offset reaches 10, then the direction flips and the enemy walks left
                    // until the offset reaches -10.
                    float differenceInX = this.gameObject.transform.position.x - originalPosition.x;
                    if (patrolDirection)
                    {
                        if (differenceInX < horzPatrolRange)
                        {
                            this.gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
                            this.gameObject.transform.position = new Vector3(this.transform.position.x + patrolSpeed * Time.deltaTime, this.transform.position.y, this.transform.position.z);
                        }
                        else
                        {
                            differenceInX = 0;
                            SwitchDirection();
                        }
                    }
                    else
                    {
                        if (differenceInX > -horzPatrolRange)
                        {
                            this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                            this.gameObject.transform.position = new Vector3(this.transform.position.x - patrolSpeed * Time.deltaTime, this.transform.position.y, this.transform.position.z);
                        }
                        else
                        {
                            differenceInX = 0;
                            SwitchDirection();
                        }
                    }
                }
                else
                {
                    // The vertical patrol runs whenever horizontalPatrol is false; verticalPatrol
                    // is not consulted here.
                    float differenceInY = this.gameObject.transform.position.y - originalPosition.y;
                    if (patrolDirection)
                    {
                        if (differenceInY < vertPatrolRange)
                        {
                            this.gameObject.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + patrolSpeed * Time.deltaTime, this.transform.position.z);
                        }
                        else
                        {
                            differenceInY = 0;
                            SwitchDirection();
                        }
                    }
                    else
                    {
                        if (differenceInY > -vertPatrolRange)
                        {
                            this.gameObject.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - patrolSpeed * Time.deltaTime, this.transform.position.z);
                        }
                        else
                        {
                            differenceInY = 0;
                            SwitchDirection();
                        }
                    }
                }
            }

        }

        // Only a value below zero, not zero itself, triggers defeat; the attacked check makes
        // SmokeBreak run once.
        if (hp < 0 && !attacked)
        {
            SmokeBreak();
        }

        // Casts two rays toward the player, each as long as sightRadius: one against blockingMask
        // and one against playerMask. The chase starts only when the player is hit and no blocker
        // is, and it stops only when a blocker is hit and the player is not. In the other two
        // cases followYN keeps its value.
        if (playerInCircle)
        {
            RaycastHit2D ray = Physics2D.Raycast(this.gameObject.transform.position, player.transform.position - this.gameObject.transform.position, sightRadius, blockingMask);
            RaycastHit2D rayy = Physics2D.Raycast(this.gameObject.transform.position, player.transform.position - this.gameObject.transform.position, sightRadius, playerMask);

            if (ray && !rayy)
            {
                followYN = false;

            }
            else if (!ray && rayy)
            {
                followYN = true;
            }
        }
        else
        {
            followYN = false;
        }

    }

    private void SwitchDirection()
    {
        patrolDirection = !patrolDirection;
    }



    /// <summary>
    /// Bouncing off walls applies to patrol only while the enemy is alive.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (!attacked && other.gameObject.tag == "Wall")
        {
            SwitchDirection();
        }
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            // Any trigger overlap with the player marks them inside the sight circle.
            playerInCircle = true;
        }

        if (!attacked)
        {

            if (other.gameObject.name == "SuckBox")
            {   
                slider.SetActive(true);
                // The first overlap frame already costs health and shows the slider for one
                // second.
                hp -= Time.deltaTime * upgradeManager.playerDMG;
                hpSlider.value = hp * 100;
                hpSliderTimer = 1f; 
            }
            if (other.gameObject.name == "BlowBox")
            {
                slider.SetActive(true);
                hp -= Time.deltaTime * upgradeManager.playerDMG;
                hpSlider.value = hp * 100;
                hpSliderTimer = 1f;
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Continuous damage while the suck or blow box overlaps. A leaf spawns whenever more than
        // 0.1 s of overlap has built up, and only then is the slider timer refreshed.
        if (!attacked && (other.gameObject.name == "BlowBox" || other.gameObject.name == "SuckBox"))
        {
                slider.SetActive(true);
                hp -= Time.deltaTime * upgradeManager.playerDMG;
                                LeafsOnTriggerStay += Time.deltaTime;
                if (LeafsOnTriggerStay > 0.1)
                {
                    GameObject.Instantiate(Leaf, new Vector3(Random.Range(transform.position.x - 3, transform.position.x + 3), Random.Range(transform.position.y - 4, transform.position.y + 4)), Quaternion.identity);
                    LeafsOnTriggerStay = 0;
                    hpSliderTimer = 1;
                }
            hpSlider.value = hp * 100;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            playerInCircle = false;
            // Patrol restarts around the point where the player was lost.
            originalPosition = this.gameObject.transform.position;
        }
    }


    private void SmokeBreak()
    {
        slider.SetActive(false);
        // Set first so the Update and trigger code stop acting on this enemy from this point on.
        attacked = true;
        ScoreManager.Addpoints(pointsOnDeath);
        dropLeafsOnDeath();
        SpriteRenderer colour;
        // Disables the first CircleCollider2D on this object only; children keep theirs.
        this.gameObject.GetComponent<CircleCollider2D>().enabled = false;

        foreach (SpriteRenderer item in renderers)
        {
            colour = item;
            // Sets alpha to zero so the sprites vanish while the object lingers until its destroy
            // timer runs out.
            colour.color = new Vector4(0, 0, 0, 0);
        }
        // The integer overload returns 0 or 1, so each NPC prefab has an even chance.
        npcRandom = Random.Range(0, 2);
        if (npcRandom == 1)
        {
            Instantiate(npc1, new Vector3(this.transform.position.x, this.transform.position.y), Quaternion.identity);
        }
        else
        {
            Instantiate(npc2, new Vector3(this.transform.position.x, this.transform.position.y), Quaternion.identity);
        }
    }


    private void dropLeafsOnDeath()
    {
        // The integer overload yields 40 to 49. The do-while decrements before each spawn and
        // stops at 0, so a roll of 40 spawns exactly 40 leaves within ±3 x and ±4 y.
        numOfLeaf = Random.Range(40, 50);
        do
        {
            numOfLeaf -= 1;
            GameObject.Instantiate(Leaf, new Vector3(Random.Range(transform.position.x - 3, transform.position.x + 3), Random.Range(transform.position.y - 4, transform.position.y + 4)), Quaternion.identity);
        } while (numOfLeaf > 0);
    }





}
