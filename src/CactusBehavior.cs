/*
 * Drives one cactus enemy: it patrols around an anchor point, and once the player is inside its
 * sight trigger and visible by raycast it charges after a short delay, losing health while a
 * BlowBox trigger overlaps it. Trigger callbacks set shared flags (playerInCircle, damageColor,
 * attacked) and health, and Update reads them each frame to choose between chasing, patrolling,
 * fleeing and dying. When health drops below zero, OnTriggerStay2D awards points and sets
 * attacked. Update then sends the cactus along a random escape direction while the death animation
 * plays, and destroys it once deathTimer runs out. LateUpdate hides the health slider a second
 * after the last hit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CactusBehavior : MonoBehaviour
{
    /// <summary>
    /// Units per second the cactus moves toward the player during a charge, through MoveTowards.
    /// </summary>
    [Range(30,100)]
    public int chargeSpeed = 15;
    /// <summary>
    /// Seconds the cactus waits after spotting the player before it charges; Update counts it down
    /// while following and restores it from defaultCountdown whenever following stops.
    /// </summary>
    [Range(1,3)]
    public float countDown = 1f;
    /// <summary>
    /// Speed along the escape direction after defeat, written into the body's velocity every frame
    /// while attacked is set.
    /// </summary>
    public float escapeSpeed;
    Transform player;
    GameObject Torns;
    /// <summary>
    /// A raycast hit on these layers without a hit on playerMask stops the chase; a player hit
    /// without a blocking hit starts it.
    /// </summary>
    public LayerMask blockingMask;
    public LayerMask playerMask;
    /// <summary>
    /// Set once health falls below zero in OnTriggerStay2D; after that, damage, tinting, patrol and
    /// chase are skipped and Update runs only the escape movement.
    /// </summary>
    public bool attacked = false;
    /// <summary>
    /// Half-width of the horizontal patrol: the cactus turns after moving this many units either
    /// side of originalPosition.
    /// </summary>
    [Range(10,30)]
    public int horzPatrolRange = 10;
    [Range(10,30)]
    public int vertPatrolRange = 10;
    /// <summary>
    /// Units per second while patrolling on either axis.
    /// </summary>
    [Range(10,30)]
    public int patrolSpeed = 10;

    Animator animator;
    public int pointsOnDeath;
    public GameObject slider;
    public bool horizontalPatrol;
    public bool verticalPatrol;
    /// <summary>
    /// Every SpriteRenderer under the cactus, gathered in Start so the hit tint and colour reset
    /// apply to the whole sprite set.
    /// </summary>
    public Component[] renderers;
    Rigidbody2D rby2D;
    /// <summary>
    /// Patrol anchor, set in Start and reset to the current position whenever the player leaves the
    /// trigger, so patrol resumes around the spot where the chase ended.
    /// </summary>
    Vector2 originalPosition;
    Vector2 playerTargetPosition;
    float sightRadius;
    float range;
    /// <summary>
    /// Escape direction used after defeat: a random whole-number x from -60 to 60 and a y equal to
    /// the camera's orthographic size, so it points upward, tilted left or right.
    /// </summary>
    Vector2 ExitScreen;
    Vector2 patrolVector;
    /// <summary>
    /// True while the cactus should chase; only the sight check in Update changes it, and it is
    /// left as it was when both rays or neither ray hit.
    /// </summary>
    private bool followYN;
    private bool playerInCircle;
    /// <summary>
    /// True moves right or up, false moves left or down; it flips at the patrol limits and on wall
    /// collisions.
    /// </summary>
    bool patrolDirection = true;
    float startingPosX;
    float startingPosY;
    float defaultCountdown;
    bool damageColor;
    /// <summary>
    /// Seconds the red hit tint lasts; counted down in Update and restored from
    /// damageColorTimeFixed.
    /// </summary>
    float damageColorTime = 0.2f;
    float damageColorTimeFixed;
    Vector4 tempColor;
    /// <summary>
    /// Seconds the death animation runs before the object is destroyed.
    /// </summary>
    float deathTimer = 1.3f;
    bool deathAnimation;
    AudioSource audioSource;
    public AudioClip cactusChaseSound;
    public AudioClip cactusDieSound;
    bool isChasing;
    _UpgradeManager upgradeManager;



    /// <summary>
    /// Health; the cactus dies only once this goes below zero, not when it reaches zero.
    /// </summary>
    float CactusHp = 3f;
    Slider hpSlider;
    /// <summary>
    /// Seconds left before LateUpdate hides the slider; each hit sets it to 1.
    /// </summary>
    float hpSliderTimer;
    float defaultHp;
    /// <summary>
    /// Overlap time since the last thorn spawn while a BlowBox or SuckBox touches the cactus; a
    /// thorn spawns each time it passes 0.1 s.
    /// </summary>
    float TriggerTime = 0;
    float HpTime = 0;




    void Start()
    {
        defaultHp = CactusHp;
        damageColorTimeFixed = damageColorTime;

        renderers = gameObject.GetComponentsInChildren(typeof(SpriteRenderer));
        rby2D = GetComponent<Rigidbody2D>();
        // The sight raycasts use the same radius as the detection circle on the second child.
        sightRadius = gameObject.transform.GetChild(1).GetComponent<CircleCollider2D>().radius;
        originalPosition = gameObject.transform.position;
        defaultCountdown = countDown;
        ExitScreen = new Vector2(UnityEngine.Random.Range(-60, 61), Camera.main.orthographicSize);
        animator = gameObject.transform.GetChild(0).GetComponent<Animator>();
        player = GameObject.Find("Player").transform;
        Torns = Resources.Load("Torns") as GameObject;
        audioSource = GetComponent<AudioSource>();
        upgradeManager = GameObject.FindGameObjectWithTag("UpgradeScreen").GetComponent<_UpgradeManager>();


        // The health bar starts hidden and is shown only while the cactus takes hits.
        if (slider.activeSelf)
        {
            slider.SetActive(false);
        }
        hpSlider = slider.GetComponent<Slider>();
    }
    void LateUpdate()
    {
        // The timer stays negative after it expires, so the slider is hidden every frame until the
        // next hit sets the timer back to 1.
        if (hpSliderTimer > 0)
        {
            hpSliderTimer -= Time.deltaTime;
        }
        if (hpSliderTimer < 0)
        {
            slider.SetActive(false);
        }
    }


    void Update()
    {


        // Dying starts only once: the tint is cleared, the animator switches to Movement 2 and the
        // die clip plays, and deathAnimation keeps this from repeating.
        if (deathAnimation == false && CactusHp < 0)
        {
            foreach (SpriteRenderer item in renderers)
            {
                item.color = new Vector4(255, 255, 255, 255);
            }
            animator.SetInteger("Movement", 2);
            deathAnimation = true;
            audioSource.clip = cactusDieSound;
            audioSource.Play();
        }
        if (deathAnimation)
        {
            deathTimer -= Time.deltaTime;
            // The sight check below can swap the chase clip back in after the die clip ends; if
            // that happens, the audio source is switched off.
            if (audioSource.clip == cactusChaseSound)
            {
                audioSource.enabled = false;
            }

        }
        // Until deathTimer runs out, a defeated cactus falls through to the escape branch, because
        // attacked is set.
        if (deathTimer < 0)
        {
            Destroy(this.gameObject);
        }
        else if (attacked == false && deathAnimation == false)
        {
            // Movement is 0 while patrolling, 1 while chasing and 2 for death.
            animator.SetInteger("Movement", 0);
            range = Vector2.Distance(transform.position, player.position);
            //checks if the player is in the Cactus attack circle and goes towards it
            //otherwise goes back to his starting position n patrols
            if (followYN)
            {

                animator.SetInteger("Movement", 1);
                Debug.DrawLine(gameObject.transform.position, player.transform.position);
                // The countdown runs only while following, and the charge starts once it goes
                // below zero; with countDown 1, the cactus turns to face the player for one second
                // before moving.
                countDown -= Time.deltaTime;
                if (countDown < 0)
                {
                    //charges in the players direction
                    transform.position = Vector2.MoveTowards(transform.position, player.transform.position, chargeSpeed * Time.deltaTime);
                }
                // Mirrors the sprite on x so it faces the player.
                if (player.transform.position.x < gameObject.transform.position.x)
                {
                    gameObject.transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    gameObject.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else
            {
                animator.SetInteger("Movement", 0);
                // Resets the delay so each new sighting waits the full countdown again.
                countDown = defaultCountdown;
                //patrols 
                if (horizontalPatrol)
                {
                    // Signed offset from the anchor. With range 10 and patrolSpeed 10, the cactus
                    // walks right for about one second to +10, turns, then walks about two seconds
                    // to -10.
                    float distance = this.gameObject.transform.position.x - originalPosition.x;
                    if (patrolDirection)
                    {
                        if (distance < horzPatrolRange)
                        {
                            gameObject.transform.localScale = new Vector3(1, 1, 1);
                            gameObject.transform.position = new Vector3(transform.position.x + patrolSpeed * Time.deltaTime, transform.position.y, transform.position.z);
                        }
                        else
                        {
                            distance = 0;
                            SwitchDirection();
                        }
                    }
                    else
                    {
                        if (distance > -horzPatrolRange)
                        {
                            gameObject.transform.localScale = new Vector3(-1, 1, 1);
                            gameObject.transform.position = new Vector3(transform.position.x - patrolSpeed * Time.deltaTime, transform.position.y, transform.position.z);
                        }
                        else
                        {
                            distance = 0;
                            SwitchDirection();
                        }
                    }
                }
                else
                {
                    // Any cactus without horizontalPatrol patrols vertically, and the sprite is
                    // not flipped here.
                    float distance = this.gameObject.transform.position.y - originalPosition.y;

                    if (patrolDirection)
                    {
                        if (distance < vertPatrolRange)
                        {
                            gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + patrolSpeed * Time.deltaTime, transform.position.z);
                        }
                        else
                        {
                            distance = 0;
                            SwitchDirection();
                        }
                    }
                    else
                    {
                        if (distance > -vertPatrolRange)
                        {
                            gameObject.transform.position = new Vector3(transform.position.x, transform.position.y - patrolSpeed * Time.deltaTime, transform.position.z);
                        }
                        else
                        {
                            distance = 0;
                            SwitchDirection();
                        }
                    }
                }
            }



        }
        else if (attacked == true)
        {
            // Subtracting 90 degrees lines the transform's up axis with the escape vector, so the
            // velocity below points along it; the body is kinematic now and would take no force.
            var @angle = Mathf.Atan2(ExitScreen.y, ExitScreen.x) * Mathf.Rad2Deg - 90;
            transform.eulerAngles = new Vector3(0, 0, @angle);
            rby2D.velocity = gameObject.transform.up * escapeSpeed;
        }


        // Line of sight uses two rays of sightRadius length toward the player, one against
        // blocking layers and one against the player layer.
        if (playerInCircle)
        {   
            var layerHit = Physics2D.Raycast(gameObject.transform.position, (player.transform.position - gameObject.transform.position), sightRadius, blockingMask);
            var playerHit = Physics2D.Raycast(gameObject.transform.position, (player.transform.position - gameObject.transform.position), sightRadius, playerMask);
            if (layerHit && !playerHit)
            {
                followYN = false;
            }
            else if (!layerHit && playerHit)
            {
                followYN = true;
                
                // The chase sound starts only when the source is idle, so it does not restart
                // every frame.
                if(!audioSource.isPlaying)
                {
                    audioSource.clip = cactusChaseSound;
                    audioSource.Play();
                }
                
                if(!isChasing)
                {
                    isChasing = true;
                    
                }
            }
        }
        else
        {
            followYN = false;
        }
        //this sets the color back to normal after a moment
        if (damageColor && !attacked)
        {
            // The red tint is reapplied every frame while damageColor is set, because the branch
            // below resets the colours to white each frame otherwise.
            foreach (SpriteRenderer item in renderers)
            {
                item.color = new Vector4(255, 0, 0, 255);
            }
            // The tint ends after 0.2 s; a new hit sets damageColor again but does not restart
            // this timer.
            damageColorTime -= Time.deltaTime;
            if (damageColorTime < 0)
            {
                damageColorTime = damageColorTimeFixed;
                damageColor = false;
            }
        }
        else if (!attacked)
        {
            foreach (SpriteRenderer item in renderers)
            {
                item.color = new Vector4(255, 255, 255, 255);
            }
        }
    }
    void SwitchDirection()
    {
        patrolDirection = !patrolDirection;
    }
    /// <summary>
    /// Hitting a Wall-tagged collider reverses the patrol before the range limit is reached.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Wall")
        {
            SwitchDirection();
        }

    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            playerInCircle = true;
            playerTargetPosition = player.transform.position;
        }

        if (!attacked)
        {

            if (other.gameObject.name == "BlowBox")
            {
                slider.SetActive(true);
                damageColor = true;
                TriggerTime = 0;
                HpTime = 0;
                // Percent of starting health; for example, 1.5 of 3 hp gives 50.
                hpSlider.value = CactusHp * 100 / defaultHp;
                hpSliderTimer = 1;
            }
            if (other.gameObject.name == "SuckBox")
            {
                slider.SetActive(true);
                TriggerTime = 0;
                hpSliderTimer = 1;
            }
            // A poison cloud removes the cactus at once, with no points and no death animation.
            if (other.gameObject.tag == "PoisonCloud")
            {
                Destroy(this.gameObject);
            }
        }

    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            playerInCircle = true;
        }
        if (!attacked)
        {
            if (other.name == "BlowBox")
            {
                TriggerTime = TriggerTime + Time.deltaTime;
                HpTime = HpTime + Time.deltaTime;

                // Every 0.1 s of overlap with a BlowBox spawns one thorn.
                if (TriggerTime > 0.1)
                {
                    DispelTorns();
                    TriggerTime = 0;
                }
                // HpTime is zeroed each time it is checked, so this runs on every call unless one
                // step lasts 0.5 s or more. Health drops by playerDMG per second of contact: with
                // 3 hp and playerDMG 1, the cactus dies after just over three seconds.
                if (HpTime < 0.5)
                {
                    slider.SetActive(true);
                    CactusHp -= 1 * Time.deltaTime * upgradeManager.playerDMG;
                    hpSlider.value = CactusHp * 100 / defaultHp;
                    hpSliderTimer = 1;
                    HpTime = 0;
                    damageColor = true;
                }
            }

            // The SuckBox spawns thorns and keeps the slider timer topped up, but deals no damage.
            if (other.name == "SuckBox")
            {
                TriggerTime = TriggerTime + Time.deltaTime;
                hpSliderTimer = 1;

                if (TriggerTime > 0.1)
                {
                    DispelTorns();
                    TriggerTime = 0;
                }
            }
        }



        // Defeat is handled once here: attacked stops repeat scoring and hands movement to the
        // escape branch of Update, the body turns kinematic and the root circle collider is
        // disabled.
        if (CactusHp < 0 && !attacked)
        {
            ScoreManager.Addpoints(pointsOnDeath);
            slider.SetActive(false);
            attacked = true;
            rby2D.isKinematic = true;
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            playerInCircle = false;
            // Re-anchors the patrol where the player was lost.
            originalPosition = gameObject.transform.position;
        }
    }

    void DispelTorns()
    {
        // Spawns one thorn at a random point within 5 units of the cactus on x and y, at z 0.
        Instantiate(Torns, new Vector3(UnityEngine.Random.Range(transform.position.x - 5, transform.position.x + 5), UnityEngine.Random.Range(transform.position.y - 5, transform.position.y + 5)), Quaternion.identity);
    }

}
