/*
 * Runs a burrowing enemy as a coroutine state machine. Each state coroutine loops while state
 * still matches; when state changes, the loop exits and NextState starts the coroutine named after
 * the new state. With a living partner in range it repeats ground smashes in place; otherwise it
 * chases the player and smashes when close. Update refreshes the player distance used by the
 * states, faces the player and tints the sprites. The SuckBox trigger drains Hp and shows a health
 * slider, and Hp below zero leads to Death, which waits out deathTimer before scoring and removing
 * the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Ginseng_Behavior : MonoBehaviour
{
    /*패턴
     * >> 지하에서 맴돌기, 땅을 찍고 퍼짐 (1회), 뛰어서 돌아다니기 (좁은사거리) ->> 사거리 안이면 공격을 우선, 그 다음 돌아다님
     * */
    public enum State
    {
        Idle,           //0
        GroundSmash,    //1
        GroundSmashEnd, //2
        Chase,          //3
        ChaseSmash,     //4
        ChaseSmashEnd,  //5
        Death           //6 
    }

    public State state = State.Idle;

    public float Hp = 5;
    float burrowTrailTimer = 0.05f;
    /// <summary>
    /// Counted down in seconds during Death; the object is removed once it passes below zero, so
    /// after about 100 seconds by default.
    /// </summary>
    float deathTimer = 100;
    float damageColorTime = 0.2f;
    public float followSpeed;
    public float detectionDistance;
    public float chaseDetectDistance;
    public float chaseAttackDistance;
    public float smashTimer;
    public float smashCooldownTimer;
    public float chaseSmashTimer;
    public float chaseSmashCooldownTimer;

    public Transform partner;
    /// <summary>
    /// Set once Hp drops below zero; afterwards the triggers stop tinting, showing the slider and
    /// draining Hp.
    /// </summary>
    public bool attacked = false;

    Transform player;
    ParticleSystem burrowTrail;

    GameObject warning;
    GameObject crater;

    public Component[] renderers;

    bool flipX;
    /// <summary>
    /// Player distance, refreshed at the top of every Update so the state coroutines read a current
    /// value.
    /// </summary>
    float checkDistance;

    /// <summary>
    /// The Default fields hold the inspector timer values captured in Start, so each timer can be
    /// restored after it runs out.
    /// </summary>
    float smashTimerDefault;
    float smashCooldownTimerDefault;

    float chaseSmashTimerDefault;
    float chaseSmashCooldownTimerDefault;
    float burrowTrailTimerDefault;
    bool isRight;
    float ginsengScaleX;


    private bool underAttack;

    Animator animator;

    private bool isDead;
    

    [SerializeField]
    private bool damageColor;

    float damageColorTimeFixed;
    GameObject heart;


    public int pointsOnDeath;

    public GameObject slider;
    Slider hpSlider;
    float hpSliderTimer;
    float defaultHp;


    AudioSource audioSource;
    public AudioClip ginsengChaseSound;
    public AudioClip ginsengDieSound;
    public AudioClip ginsengSmashSound;
    public AudioClip ginsengSlowDown;
    /// <summary>
    /// While positive, Update keeps the AudioSource disabled; it is re-enabled on the frame the
    /// countdown crosses zero.
    /// </summary>
    public float audioTimer;
    //Idle State
    IEnumerator IdleState()
    {
        // Animator State integers differ from the enum numbers: Idle and Chase use 0, both smash
        // states 1, both smash-end states 2, and Death 3.
        animator.SetInteger("State", 0);
        while (state == State.Idle)
        {
            //땅에서 찍고 나오는거 전조현상(전방향으로)
            if (checkDistance < detectionDistance && partner != null)
            {
                state = State.GroundSmash;
            }
            // Both checks can run in one pass: with a partner whose Hp is at or below zero,
            // GroundSmash is set first and then overwritten by Chase.
            if (checkDistance < detectionDistance)
            {
                if( (partner != null && partner.GetComponent<Ginseng_Behavior>().Hp <= 0) || partner == null)
                    state = State.Chase;
            }
            // The yield comes before the loop retests state, so after a change the next state's
            // coroutine starts one frame later.
            yield return 0;
        }

        NextState();
    }


    //Ground Smash State
    IEnumerator GroundSmashState()
    {
        //지하에서 올라옴, 
        animator.SetInteger("State", 1); //Idle to GroundSmash
        // Slows the rise animation to a third of normal speed, and the warning's child animator is
        // slowed to match so both stay in step.
        animator.speed = 0.333f;

        GameObject warning = Instantiate(Resources.Load("GroundPoundWarning"), transform.position, Quaternion.identity) as GameObject;
        warning.transform.GetChild(0).GetComponent<Animator>().speed = 0.333f;
        while (state == State.GroundSmash)
        {
            //전조현상(전방향으로)
            if (smashTimer > 0)
            {
                // smashTimer must be positive on entry for this countdown to run; it is not reset
                // here but at the end of GroundSmashEnd's cooldown.
                smashTimer -= Time.deltaTime;
                if (smashTimer < 0)
                {
                    state = State.GroundSmashEnd;
                    audioSource.clip = ginsengSmashSound;
                    audioSource.Play();
                }
            }

                 
            yield return 0;
        }

        NextState();
    }


    //Ground Smash End State
    IEnumerator GroundSmashEndState()
    {
        //내려가고 주변으로 지형파괴, 땅속직격타는 없음. 지형파괴된 상태에서의 모드전환 아무일 없을시 그냥 지하로 들어감.
        animator.SetInteger("State", 2); //Idle to GroundSmashEnd
        // The crater child is shown for the whole cooldown and hidden again before the next state
        // is chosen.
        crater.SetActive(true);
        while (state == State.GroundSmashEnd)
        {
            //파편진입
            if(smashCooldownTimer > 0)
            {
                smashCooldownTimer -= Time.deltaTime;
                if (smashCooldownTimer < 0)
                {
                    smashCooldownTimer = smashCooldownTimerDefault;
                    smashTimer = smashTimerDefault;
                    crater.SetActive(false);
                    // Next step by case: in range with a living partner repeats GroundSmash; in
                    // range with no partner or a dead one goes to Chase; out of range returns to
                    // Idle.
                    if (checkDistance < detectionDistance && partner != null && partner.GetComponent<Ginseng_Behavior>().Hp > 0) //다음 패턴
                    {
                        state = State.GroundSmash;
                    }
                    else
                    {
                        if (checkDistance < detectionDistance)
                        {
                          
                            if ((partner != null && partner.GetComponent<Ginseng_Behavior>().Hp <= 0) || partner == null)
                                state = State.Chase;
                        }
                        else
                        {
                            //평상시 상태로 
                            state = State.Idle;
                        }

                    }
                }
            }
            yield return 0;
        }
        NextState();
    }

    //Chase State
    IEnumerator ChaseState()
    {
        //땅속 트레일러
        animator.SetInteger("State", 0); //ground to chase state

        while (state == State.Chase)
        {
            // MoveTowards caps each step at followSpeed times the frame time, so the enemy never
            // overshoots the player.
            transform.position = Vector2.MoveTowards(transform.position, player.transform.position, followSpeed * Time.deltaTime);

            if (!audioSource.isPlaying) //사운드 중복 방지
            {
                audioSource.clip = ginsengChaseSound;
                audioSource.Play();
            }
            // Emits one trail particle each time the countdown passes zero, then rewinds it; with
            // the default 0.05 that is about twenty particles per second.
            if(burrowTrailTimer > 0)
            {
                burrowTrailTimer -= Time.deltaTime;
                if(burrowTrailTimer<0)
                {
                    burrowTrail.Emit(1);
                    burrowTrailTimer = burrowTrailTimerDefault;
                }

            }

            if(checkDistance > chaseDetectDistance)//시야 밖(멀어지면)
            {
                burrowTrail.Emit(0);
                state = State.Idle;
            }

            // This check runs after the range check, so if both hold in one frame, ChaseSmash
            // wins.
            if (checkDistance < chaseAttackDistance)
            {
                
                burrowTrail.Emit(0);
                state = State.ChaseSmash;
            }
            yield return 0;
        }
        NextState();
    }

    //Chase Smash State
    IEnumerator ChaseSmashState()
    {
        //추격하다가 멈추고 땅 찍는 모션, 1회.
        animator.SetInteger("State", 1); //Chase to GroundSmash
        animator.speed = 1;
        GameObject warning = Instantiate(Resources.Load("GroundPoundWarning"), transform.position, Quaternion.identity) as GameObject;
        warning.transform.GetChild(0).GetComponent<Animator>().speed = 1;

        while (state == State.ChaseSmash)
        {
            //전조현상(전방향으로)
            if (chaseSmashTimer > 0)
            {
                chaseSmashTimer -= Time.deltaTime;
                if(chaseSmashTimer < 0)
                {
          
                    state = State.ChaseSmashEnd;
                    // Unlike smashTimer, this timer is restored as soon as it expires, ready for
                    // the next ChaseSmash.
                    chaseSmashTimer = chaseSmashTimerDefault;
                    audioSource.clip = ginsengSlowDown;
                    audioSource.Play();
                }
            }

                     
            yield return 0;
        }

        NextState();
    }

    //Chase Smash End State
    IEnumerator ChaseSmashEndState()
    {
        //체이스에서 한번 나옴, 끝나고 Chase 상태로 감
        //내려가고 주변으로 지형파괴, 땅속직격타
        animator.SetInteger("State", 2); //Chase to GroundSmashEnd
        crater.SetActive(true);
        while (state == State.ChaseSmashEnd)
        {
            //파편진입
            if(chaseSmashCooldownTimer > 0)
            {
                chaseSmashCooldownTimer -= Time.deltaTime;
                if(chaseSmashCooldownTimer < 0)
                {
                    crater.SetActive(false);
                    chaseSmashCooldownTimer = chaseSmashCooldownTimerDefault;
                    // Picks the next state by distance, nearest band first: within attack range,
                    // smash again; within detection range, chase; otherwise go Idle.
                    if (checkDistance < chaseAttackDistance)
                    {
                        state = State.ChaseSmash;
                    }

                    else if(checkDistance <chaseDetectDistance)
                    {
                        state = State.Chase;
                    }

                    else
                    {
                        state = State.Idle;
                    }

                }
            }

            yield return 0;
        }
        NextState();
    }

    //Death State
    IEnumerator DeathState()
    {
        animator.SetInteger("State", 3); //Chase to Death

        while (state == State.Death)
        {
            isDead = true;
            deathTimer -= Time.deltaTime;
            // With deathTimer starting at 100, sound is cut after about 30 seconds of Death; until
            // then the death clip restarts whenever it stops.
            if (deathTimer< 70)
            {
                audioSource.enabled = false;
            }

            if (!audioSource.isPlaying)
            {
                audioSource.clip = ginsengDieSound;
                audioSource.Play();
            }
            if (deathTimer < 0)
            {
                if (partner == null)
                {
                    Instantiate(heart, new Vector3(transform.position.x, transform.position.y), Quaternion.identity);


                }

                ScoreManager.Addpoints(pointsOnDeath);

                Destroy(this.gameObject);
            }
            yield return 0;
        }
        NextState();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Inspector values are captured here before any state runs, giving the Hp scale for the
        // slider and the reset values for every timer.
        defaultHp = Hp;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        smashTimerDefault = smashTimer;
        chaseSmashTimerDefault = chaseSmashTimer;
        // Child indexes are fixed: child 0 holds the animator, child 1 the burrow trail and child
        // 2 the crater.
        burrowTrail = transform.gameObject.transform.GetChild(1).gameObject.GetComponent<ParticleSystem>();
        burrowTrailTimerDefault = burrowTrailTimer;
        smashCooldownTimerDefault = smashCooldownTimer;
        chaseSmashCooldownTimerDefault = chaseSmashCooldownTimer;
        ginsengScaleX = transform.position.x;
        animator = transform.GetChild(0).GetComponent<Animator>();
        renderers = this.gameObject.GetComponentsInChildren(typeof(SpriteRenderer));
        damageColorTimeFixed = damageColorTime;
        crater = transform.gameObject.transform.GetChild(2).gameObject;
        heart = Resources.Load("HeartGrp") as GameObject;

        // The first coroutine starts here, before audioSource and upgradeManager are set;
        // IdleState uses neither before its first yield, and animator is already assigned above.
        NextState();
        audioSource = GetComponent<AudioSource>();

        upgradeManager = GameObject.FindGameObjectWithTag("UpgradeScreen").GetComponent<_UpgradeManager>();

        if (slider.activeSelf)
            slider.SetActive(false);

        hpSlider = slider.GetComponent<Slider>();
    }

    private void LateUpdate()
    {
        // Once the timer has run below zero, the slider is hidden every frame until a trigger
        // contact sets the timer positive again.
        if(hpSliderTimer>0)
        {
            hpSliderTimer -= Time.deltaTime;
        }
        if (hpSliderTimer < 0)
        {
            slider.SetActive(false);           
        }


    }
    // Update is called once per frame
    void Update()
    {
        if (audioTimer > 0)
        {
            audioTimer -= Time.deltaTime;
            audioSource.enabled = false;
            if (audioTimer < 0)
            {
                audioSource.enabled = true;
            }
        }

        checkDistance = GetDistance(); //계속 호출해서 Distance 체크

        checkFlip();

        // Hit tint: red while damageColor is set and damageColorTime lasts, then white once it
        // runs out.
        if (damageColor && attacked != true)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                renderer.color = new Vector4(255f, 0f, 0f, 255f);
            }

            // OnTriggerStay2D adds time back while the SuckBox overlaps, so the red tint holds
            // during sucking and ends roughly 0.2 seconds after contact stops.
            damageColorTime -= Time.deltaTime;
            
            if (damageColorTime < 0)
            {
                damageColorTime = damageColorTimeFixed;

                damageColor = false;
            }

        }

        if (!damageColor)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                renderer.color = new Vector4(255f, 255f, 255f, 255f);
            }
        }
    }

    void NextState()
    {
        // Builds the coroutine name from the enum, so State.ChaseSmash becomes ChaseSmashState.
        // Renaming an enum member needs the matching private method renamed too, or GetMethod
        // returns null and Invoke fails.
        string methodName = state.ToString() + "State";
        System.Reflection.MethodInfo info =
            GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
        StartCoroutine((IEnumerator)info.Invoke(this, null));
    }

    public float GetDistance()
    {
        return (transform.position - player.transform.position).magnitude; //플레이어와 ginseng 사이의 distance를 구함
    }

    public void checkFlip()
    {
        // Facing flips by scale sign: a player to the right gives x of -1, and an equal x leaves
        // the scale unchanged.
        if (player.transform.position.x > transform.position.x && !isDead)
        {
            gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }

        if (player.transform.position.x < transform.position.x && !isDead)
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (attacked != true)
        {
            if (other.name == "SuckBox") //흡입
            {
                damageColor = true;
                slider.SetActive(true);
                // The slider shows Hp as a percentage of the starting value: Hp 2.5 of 5 gives 50.
                hpSlider.value = Hp*100 / defaultHp;
                hpSliderTimer = 1;
            }

            if (other.name == "BlowBox") //배출
            {
                slider.SetActive(true);
                hpSliderTimer = 1;
            }
        }

    }

    private _UpgradeManager upgradeManager;
    private void OnTriggerStay2D(Collider2D other)
    {
        if (attacked != true)
        {
            if (other.name == "SuckBox") //흡입
            {
                damageColorTime += Time.deltaTime;
                // Drain is time-based: with playerDMG 2, an Hp of 5 empties after about 2.5
                // seconds inside the SuckBox.
                Hp -= Time.deltaTime * upgradeManager.playerDMG;
                slider.SetActive(true);
                hpSlider.value = Hp * 100 / defaultHp;
                hpSliderTimer = 1;
            }
            if (other.name == "BlowBox") //배출
            {
                slider.SetActive(true);
                hpSliderTimer = 1;
            }
        }
        // Runs even after the ginseng is marked attacked; later calls only set Death again.
        checkHp();

    }

    void checkHp()
    {
        if (Hp < 0)
        {
            attacked = true;

            // Resets the sprites to white here because Update skips both tint branches while
            // damageColor is still set and attacked is true.
            foreach (SpriteRenderer renderer in renderers)
            {
                renderer.color = new Vector4(255f, 255f, 255f, 255f);
            }
            // Setting Death ends the current state's loop, which then starts DeathState itself.
            state = State.Death;

        }
    }
}
