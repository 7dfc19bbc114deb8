/*
 * Runs a two-phase boss fight as a state machine. Each State value names a private coroutine
 * (value plus State) that NextState finds by reflection and starts; that coroutine loops once per
 * frame until state changes, then calls NextState again. The cocoon states shoot thorns, summon
 * cacti when the player is near, and grow poison flowers after enough damage, until hp under 5
 * starts a jump into the naked states. Those follow, dash and melee, retreat to summon a ginseng
 * pair, then land on the player. OnTriggerStay2D feeds hp and the phase counters; Update handles
 * death, tint and facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BossBehavior : MonoBehaviour
{
    /// <summary>
    /// Each member name plus the suffix State must match a private instance coroutine in this
    /// class, because NextState looks the method up by that string; renaming only one side leaves
    /// the lookup empty.
    /// </summary>
    public enum State
    {
        Cocoon_Thorn_Shoot,
        Cocoon_AOE,
        Cocoon_Summon_Minions,
        Cocoon_To_Naked,
        Naked_Follow,
        Naked_Melee,
        Naked_Jump_To_Stage,
        Naked_Jump_To_Player,
        Naked_Summon_Ginseng,
        Naked_To_Dead,
    }
    /// <summary>
    /// Written by the coroutines and by Update; the running coroutine only sees a change at its
    /// next loop check, and its start value picks the first state.
    /// </summary>
    public State state;
    GameObject player;
    GameObject bossWeb;
    /// <summary>
    /// Starts at 100; the health bar copies it each frame, and any value below 0 sends the boss
    /// into Naked_To_Dead.
    /// </summary>
    public float bossHp = 100f;
    /// <summary>
    /// Damage per second of contact, scaled by Time.deltaTime in OnTriggerStay2D, so 5 drains 100
    /// hp in 20 seconds of contact.
    /// </summary>
    float damage = 5f;
    
    //Global Timers
    public float shootTime;
    /// <summary>
    /// Smoke delay before a summon; both the cactus and ginseng summons count it down and restore
    /// it from its default after spawning.
    /// </summary>
    public float spawnSmokeTime;
    public float summonTime;
    /// <summary>
    /// Distance that decides between thorn shooting and cactus summoning in the cocoon phase.
    /// </summary>
    public float summonTriggerRange;
    /// <summary>
    /// Length of one AOE round in seconds.
    /// </summary>
    public float AOETime;

    //Jump 
    public float jumpTime;
    /// <summary>
    /// Time spent in the rising half of a jump; zeroed once the landing half starts so the next
    /// jump begins from 0.
    /// </summary>
    float jumpTimeRef;
    public float landTime;
    /// <summary>
    /// Time spent in the landing half; pinned at landTime while landCoolDown runs, then zeroed on
    /// leaving.
    /// </summary>
    float landTimeRef;
    /// <summary>
    /// Seconds the boss waits after landing before switching state; in Cocoon_To_Naked it also
    /// drives the hp refill.
    /// </summary>
    public float landCoolDown;
    float landCoolDownDefault;

    //Follow
    public float followSpeed;
    public float dashSpeed;
    public float dashRange;
    public float dashDuration;
    public float meleeRange;
    /// <summary>
    /// Length of one melee swing; the hidden crater spawns once less than 0.8 s remains.
    /// </summary>
    float meleeTime = 2f;

    //Global Timer Defaults
    float AOETimeDefault;
    float spawnSmokeTimeDefault;
    float shootTimeDefault;
    float summonTimeDefault;
    float dashDurationDefault;
    float spawnThornWallTimeDefault;
    /// <summary>
    /// Interval between liquid shots while the naked boss is being hit.
    /// </summary>
    float shootLiquidTime = 0.1f;
    float shootLiquidTimeDefault;
    float meleeTimeDefault;
    public float spawnThornWallTime;

    //BooleanTF
    bool nakedTF = false;
    /// <summary>
    /// Limits each landing or swing to one crater; cleared when the state that spawned it ends.
    /// </summary>
    bool crackTF = false;
    /// <summary>
    /// Limits smoke to one pair per summon cycle.
    /// </summary>
    bool smokeTF = false;
    /// <summary>
    /// Limits poison flowers to one set per AOE round.
    /// </summary>
    bool flowersTF = false;
    /// <summary>
    /// While set, OnTriggerStay2D ignores all contact, so no hp or counters change.
    /// </summary>
    bool invincible = false;
    bool summonFirstWall = false;
    bool summonSecondWall = false;
    /// <summary>
    /// Keeps the ginseng spawn points and offset fixed for a whole summon cycle.
    /// </summary>
    bool randomizeGinseng = false;
    /// <summary>
    /// Lets the jump, retreat and taunt sounds start once per state; shared, so each state that
    /// sets it clears it before leaving.
    /// </summary>
    bool jumpSoundTF = false;

    //Trigger
    public bool damaged = false;
    /// <summary>
    /// False while only following; true once a dash target has been locked into trackedPosition.
    /// </summary>
    bool checkedPosition = false;
    /// <summary>
    /// Grows only while nakedTF is false, at the same rate hp falls, so about 5 seconds of contact
    /// passes 25.
    /// </summary>
    float AOEDamageTrigger = 0; //If over 25, trigger AOE phase
    /// <summary>
    /// Grows only after the naked transition; at 5 per second, 4 seconds of contact passes 20.
    /// </summary>
    public float thornWallDamageTrigger; //If over 20, trigger immune phase

    //Spawn Position
    public GameObject[] ginsengSpawnPos;
    GameObject spawnPos1;
    GameObject spawnPos2;
    GameObject spawnPos3;
    GameObject spawnPos4;
    GameObject projSpawnPos1;
    GameObject projSpawnPos2;
    GameObject projSpawnPos3;
    GameObject flowerSpawnPos1;
    GameObject flowerSpawnPos2;
    GameObject flowerSpawnPos3;
    GameObject flowerSpawnPos4;
    GameObject defaultLandSpot;
    GameObject spawnWallSpot;
    /// <summary>
    /// Index into ginsengSpawnPos of 0 or 1; the right index is 3 or 4, so the array needs at least
    /// five entries.
    /// </summary>
    int randomLeftGinsengSpawn;
    int randomRightGinsengSpawn;
    /// <summary>
    /// One offset of 0 to 19 units on x and y, added to both ginseng spawn points.
    /// </summary>
    Vector3 ginsengSpawnOffset;

    //Liquid
    int randomLiquidDirection;
    /// <summary>
    /// Set on death; stops Update from tinting the sprites red.
    /// </summary>
    public bool attacked = false;

    //Timer for damage 'hp' taken
    float damagedFeedbackTimeDefault;
    /// <summary>
    /// How long damaged stays true once set, feeding the web animator's Damaged flag.
    /// </summary>
    float damagedFeedbackTime = 0.5f;

    //Timer for dying
    float deadTime = 5f;

    //Positions
    Vector3 positionInSky;
    /// <summary>
    /// Dash target in Naked_Follow and landing target in Naked_Jump_To_Player.
    /// </summary>
    Vector3 trackedPosition;

    //bool
    bool inAir = false;

    //Components
    Animator bossAnimator;
    Animator webAnimator;
    Rigidbody2D rigidBody;
    CameraPlayer cameraPlayer;

    //Color Changing When Taking Damage
    bool damageColor = false;
    /// <summary>
    /// Tint timer; Update subtracts frame time and OnTriggerStay2D adds contact time, so the red
    /// lasts while contact goes on.
    /// </summary>
    float damageColorTime = 0.2f;
    float damageColorTimeFixed;
    /// <summary>
    /// Filled in Start with every child SpriteRenderer; the loops cast each element back to
    /// SpriteRenderer.
    /// </summary>
    public Component[] renderers;

    //Health Bar
    public Slider healthBar;

    //SFX AUDIO
    private AudioSource audioSource;
    
    public AudioClip MeleeSound;
    public AudioClip JumpSound;
    public AudioClip LandingSound;
    public AudioClip DeathSound;
    public AudioClip RetreatSound;
    public AudioClip FollowSound;
    public AudioClip TauntSound;
    
    // Start is called before the first frame update
    void Start()
    {
        // Start must run before Update and the first state, since the objects found here are used
        // later without null checks.
        player = GameObject.FindGameObjectWithTag("Player");

        //Timer Default
        shootTimeDefault = shootTime;
        // The Inspector value of each timer is copied as its default before any state consumes it;
        // the states restore timers from these copies.
        summonTimeDefault = summonTime;
        spawnSmokeTimeDefault = spawnSmokeTime;
        landCoolDownDefault = landCoolDown;
        meleeTimeDefault = meleeTime;
        dashDurationDefault = dashDuration;
        AOETimeDefault = AOETime;

        //Components
        rigidBody = transform.GetComponent<Rigidbody2D>();
        // If any of these names is absent from the scene, its later use throws.
        spawnPos1 = GameObject.Find("Spawn1");
        spawnPos2 = GameObject.Find("Spawn2");
        spawnPos3 = GameObject.Find("Spawn3");
        spawnPos4 = GameObject.Find("Spawn4");
        projSpawnPos1 = GameObject.Find("Proj Spawn1");
        projSpawnPos2 = GameObject.Find("Proj Spawn2");
        projSpawnPos3 = GameObject.Find("Proj Spawn3");
        flowerSpawnPos1 = GameObject.Find("Flower_Spawn01");
        flowerSpawnPos2 = GameObject.Find("Flower_Spawn02");
        flowerSpawnPos3 = GameObject.Find("Flower_Spawn03");
        flowerSpawnPos4 = GameObject.Find("Flower_Spawn04");
        defaultLandSpot = GameObject.Find("DefaultLandSpot");
        spawnWallSpot = GameObject.Find("SummonWallPos");
        cameraPlayer = GameObject.Find("Main Camera").GetComponent<CameraPlayer>();
        webAnimator = GameObject.Find("Boss_Web").GetComponent<Animator>();
        bossAnimator = transform.GetChild(0).GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        //Wall Timer Default
        spawnThornWallTimeDefault = spawnThornWallTime;

        damagedFeedbackTimeDefault = damagedFeedbackTime;
        shootLiquidTimeDefault = shootLiquidTime;
        //Jump To Stage Coordinates
        positionInSky = new Vector3(defaultLandSpot.transform.position.x, transform.position.y + 100f, transform.position.z);

        //Damage Color
        damageColorTimeFixed = damageColorTime;
        renderers = this.gameObject.GetComponentsInChildren(typeof(SpriteRenderer));
        // Starts the coroutine for the initial state; unless changed in the Inspector that is
        // Cocoon_Thorn_Shoot, the first enum member.
        NextState();
    }

    void Update()
    {
        // Animator parameters are refreshed every frame from the damage flag and hp.
        webAnimator.SetBool("Damaged", damaged);
        webAnimator.SetFloat("HP", bossHp);
        FlipX();
        DamageFeedback();

        // The death check lives here, so it covers every state; the running coroutine leaves its
        // loop next frame and NextState starts the death coroutine. Exactly 0 hp does not trigger
        // it.
        if(bossHp < 0)
        {
            state = State.Naked_To_Dead;
        }

        healthBar.value = bossHp;
        // OnTriggerStay2D adds to damageColorTime while this block subtracts frame time, so the
        // tint only runs out about 0.2 s after contact stops.
        if(damageColor && !attacked)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                //Color
                renderer.color = new Vector4(255f, 0f, 0f, 255f);
            }
            //Timer For Color Back Using Counter
            damageColorTime -= Time.deltaTime;
            // Resets the tint timer to its starting 0.2 s for the next hit.
            if(damageColorTime < 0)
            {
                damageColorTime = damageColorTimeFixed;
                damageColor = false;
            }
        }
        // Runs on the same frame the tint timer expires, so the sprites turn white with no
        // one-frame gap.
        if (!damageColor)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                renderer.color = new Vector4(255f, 255f, 255f, 255f);
            }
        }

    }

    /// <summary>
    /// Builds the coroutine name from the enum, e.g. Naked_Melee becomes Naked_MeleeState, and
    /// starts it. Each state coroutine calls this once its loop ends, so the states run as one
    /// chain of coroutines.
    /// </summary>
    void NextState()
    {
        string methodName = state.ToString() + "State";
        System.Reflection.MethodInfo info =
             GetType().GetMethod(methodName,
             System.Reflection.BindingFlags.NonPublic |
             System.Reflection.BindingFlags.Instance);
        // If no method matches the name, info is null and this call throws.
        StartCoroutine((IEnumerator)info.Invoke(this, null));
    }

    //======================//
    //  Cocoon              //
    //======================//
    IEnumerator Cocoon_Thorn_ShootState()
    {
        bossAnimator.SetInteger("State", 0);
        while (state == State.Cocoon_Thorn_Shoot)
        {

            // Counts down to below zero, fires one FlowerThorns at one of three spawn points, then
            // restarts from the default. A starting shootTime of 0 or less never fires.
            if (shootTime > 0)
            {
                shootTime -= Time.deltaTime;
                //Under zero and Spawn Thorn In Random Place, Then Reset Timer
                if (shootTime < 0)
                {
                    //Generate random number between 0-2
                    int spawnPlace = Random.Range(0, 3);
                    if (spawnPlace == 0)
                    {
                        Instantiate(Resources.Load("FlowerThorns"), projSpawnPos1.transform.position, Quaternion.identity);
                    }
                    if (spawnPlace == 1)
                    {
                        Instantiate(Resources.Load("FlowerThorns"), projSpawnPos2.transform.position, Quaternion.identity);
                    }
                    if (spawnPlace == 2)
                    {
                        Instantiate(Resources.Load("FlowerThorns"), projSpawnPos3.transform.position, Quaternion.identity);
                    }
                    shootTime = shootTimeDefault;
                }
            }
            //If Player is near, summon minions
            if (GetDistance() < summonTriggerRange)
            {
                state = State.Cocoon_Summon_Minions;
            }
            //If Player Does enough damage, switch to immune phase
            if(bossHp < 5)
            {
                state = State.Cocoon_To_Naked;
                invincible = true;
            }
            //If Player Does enough damage,switch to AOE Phase
            if (AOEDamageTrigger > 25)
            {
                // Being checked last, this takes precedence over both state changes above when
                // several hold in the same frame.
                state = State.Cocoon_AOE;
                AOEDamageTrigger = 0;
            }
            
            // Resumes next frame, so each loop pass is one frame and Time.deltaTime is its step.
            yield return 0;
        }
        NextState();
    }

    IEnumerator Cocoon_Summon_MinionsState()
    {
        bossAnimator.SetInteger("State", 3);
        while (state == State.Cocoon_Summon_Minions)
        {
            // Two countdowns in sequence: smoke delay first, then the summon delay, which only
            // starts once spawnSmokeTime drops below zero.
            if (spawnSmokeTime > 0)
            {
                //Blind Player with Smoke until Cactus come out
                spawnSmokeTime -= Time.deltaTime;
                // Only immunity starts here; the move to Cocoon_To_Naked waits until the cacti
                // have spawned.
                if (bossHp < 5)
                {
                    invincible = true;
                }
            }

            // If spawnSmokeTime lands exactly on 0 this branch is skipped, and the smoke countdown
            // is not re-entered either.
            if (spawnSmokeTime < 0 && summonTime > 0)
            {
                //Spawn Cactus once BLIND TIME is out
                summonTime -= Time.deltaTime;
                // if Once spawn in cactus, do not make more smoke
                if (!smokeTF)
                {
                    // This branch runs every frame of the summon delay, so smokeTF keeps it to one
                    // smoke pair per cycle.
                    Instantiate(Resources.Load("Summon_Smoke"), spawnPos2.transform.position, Quaternion.identity);
                    Instantiate(Resources.Load("Summon_Smoke"), spawnPos3.transform.position, Quaternion.identity);
                    smokeTF = true;
                }
                if (bossHp < 5)
                {
                    invincible = true;
                }
            }
            // If the player stays within range and none of the checks below switch state, the next
            // pass starts a fresh smoke-and-summon cycle.
            if (summonTime < 0)
            {
                //If Spawn cactus, then turn off immune and summon more cactus
                Instantiate(Resources.Load("Cactus"), spawnPos2.transform.position, Quaternion.identity);
                Instantiate(Resources.Load("Cactus"), spawnPos3.transform.position, Quaternion.identity);
                
                //Reset All Timer
                summonTime = summonTimeDefault;
                spawnSmokeTime = spawnSmokeTimeDefault;
                smokeTF = false;
                
                //If player is too far, spawn cactus, go back to regular phase
                if (GetDistance() > summonTriggerRange)
                {
                    summonTime = summonTimeDefault;
                    state = State.Cocoon_Thorn_Shoot;
                }

                //If Player does enough damage, switch to PHase 3
                if (bossHp < 5)
                {
                    // Checked after the range test and before the AOE else-if, so the naked
                    // transition wins over both.
                    state = State.Cocoon_To_Naked;
                    invincible = true;
                }
                
                //If Player does enough damage do AOE
                else if (AOEDamageTrigger > 25)
                {
                    state = State.Cocoon_AOE;
                    AOEDamageTrigger = 0;
                }
                
            }
            yield return 0;
        }
        NextState();
    }
    /// <summary>
    /// AOETime is restored from AOETimeDefault when the AOE ends, so every AOE lasts as long.
    /// </summary>
    IEnumerator Cocoon_AOEState()
    {
        bossAnimator.SetInteger("State", 0);
        while (state == State.Cocoon_AOE)
        {
            //Timer Start to trigger AOE
            AOETime -= Time.deltaTime;
            // Four Poison_Flower objects spawn on the first frame of each round; flowersTF blocks
            // repeats until the round ends.
            if (!flowersTF)
            {
              
                GameObject flower01 = Instantiate(Resources.Load("Poison_Flower"), flowerSpawnPos1.transform.position, Quaternion.identity) as GameObject;
                GameObject flower02 = Instantiate(Resources.Load("Poison_Flower"), flowerSpawnPos2.transform.position, Quaternion.identity) as GameObject;
                GameObject flower03 = Instantiate(Resources.Load("Poison_Flower"), flowerSpawnPos3.transform.position, Quaternion.identity) as GameObject;
                GameObject flower04 = Instantiate(Resources.Load("Poison_Flower"), flowerSpawnPos4.transform.position, Quaternion.identity) as GameObject;
                flowersTF = true;
            }

            //After Timer, reset all used variables
            if (AOETime < 0)
            {
                flowersTF = false;
                AOETime = AOETimeDefault;
                // A distance exactly equal to the range matches neither branch, so state stays
                // Cocoon_AOE and a new round with new flowers begins.
                if(GetDistance() > summonTriggerRange)
                {
                    state = State.Cocoon_Thorn_Shoot;
                }
                if (GetDistance() < summonTriggerRange)
                {
                    state = State.Cocoon_Summon_Minions;
                }
                // Last, so low hp overrides either range branch above.
                if (bossHp < 5)
                {
                    state = State.Cocoon_To_Naked;
                    invincible = true;
                }
            }
            // Immunity can start mid-round, but the naked transition waits for the round to end.
            if (bossHp < 5)
            {
                invincible = true;
            }
            yield return 0;
        }
        NextState();
    }

    IEnumerator Cocoon_To_NakedState()
    {
        bossAnimator.SetInteger("State", 0);
        // The warning marks the landing spot before the jump; its child animator runs at 0.32 of
        // normal speed.
        GameObject warning = Instantiate(Resources.Load("BossGroundPoundWarning"), defaultLandSpot.transform.position, Quaternion.identity) as GameObject;
        warning.transform.GetChild(0).GetComponent<Animator>().speed = 0.32f;
        while (state == State.Cocoon_To_Naked)
        {
            // Rising half: goTime = jumpTimeRef / jumpTime grows from 0 to 1, and Lerp starts from
            // the current position each frame, so the boss eases toward positionInSky
            // (landing-spot x, 100 above its start). With jumpTime 2, after 1 s each frame covers
            // half the remaining gap.
            if (!inAir)
            {
                if (!audioSource.isPlaying && !jumpSoundTF)
                {
                    audioSource.clip = JumpSound;
                    audioSource.Play();
                    jumpSoundTF = true;
                }

                jumpTimeRef += Time.deltaTime;
                float goTime = jumpTimeRef / jumpTime;
                transform.position = Vector3.Lerp(transform.position, positionInSky, goTime);
                if (jumpTimeRef >= jumpTime)
                {
                    inAir = true;
                    jumpSoundTF = false;
                }
            }
            else
            {
                // Landing half: jumpTimeRef is zeroed for the next jump, and the same easing
                // brings the boss down onto defaultLandSpot.
                jumpTimeRef = 0;
                landTimeRef += Time.deltaTime;
                float goTime = landTimeRef / landTime;
                transform.position = Vector3.Lerp(transform.position, defaultLandSpot.transform.position, goTime);
                if (landTimeRef >= landTime)
                {
                    // Pinning landTimeRef at landTime keeps this branch active while landCoolDown
                    // counts down.
                    landTimeRef = landTime;
                    landCoolDown -= Time.deltaTime;
                    // Mathf.Lerp clamps t, so hp stays 5 while landCoolDown is 1 or more, then
                    // climbs toward 100 as it falls to 0; at 0.25, hp = 100 + (5 - 100) × 0.25 =
                    // 76.25.
                    bossHp = Mathf.Lerp(100f, 5f, landCoolDown);
                    if (landCoolDown < 0)
                    {
                        // On leaving, the timers reset for the next jump, nakedTF moves damage
                        // from the AOE counter to the thorn-wall counter for the rest of the
                        // fight, and immunity ends.
                        cameraPlayer.isOffetSetY = false;
                        landTimeRef = 0;
                        landCoolDown = landCoolDownDefault;
                        state = State.Naked_Follow;
                        inAir = false;
                        nakedTF = true;
                        crackTF = false;
                        invincible = false;
                    }
                }
                else if (landTimeRef > 0.5f && !crackTF)
                {
                    // Half a second into the descent, one crater and a camera shake mark the
                    // landing; crackTF keeps it to one per landing.
                    if (!audioSource.isPlaying)
                    {
                        audioSource.clip = LandingSound;
                        audioSource.Play();
                    }
                    //Crater
                    Instantiate(Resources.Load("Ginseng_Crater"), transform.position, Quaternion.identity);
                    crackTF = true;
                    cameraPlayer.ShakeCamera(1.5f, 1f);

                }
            }
            yield return 0;
        }
        NextState();
    }

    //=======================//
    //  NAKED PHASE          //
    //=======================//
    IEnumerator Naked_FollowState()
    {
        bossAnimator.SetInteger("State", 1);
        while (state == State.Naked_Follow)
        {
            // Replays FollowSound whenever the source falls silent.
            if (!audioSource.isPlaying)
            {
                audioSource.clip = FollowSound;
                audioSource.Play();
            }
            // Runs every frame, including dash frames, so a dash frame moves by both followSpeed
            // and dashSpeed.
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, followSpeed * Time.deltaTime);

            // Inside dashRange the first frame only records the player's position; later frames
            // dash toward that fixed point until dashDuration expires and a new point is taken.
            if (GetDistance() < dashRange)
            {
                if(checkedPosition == false)
                {
                    trackedPosition = player.transform.position;
                    checkedPosition = true;
                    
                }
                else
                {
                //DASH TIME
                transform.position = Vector3.MoveTowards(transform.position, trackedPosition, dashSpeed * Time.deltaTime);
                dashDuration -= Time.deltaTime;
                if (dashDuration < 0)
                {
                    checkedPosition = false;
                    dashDuration = dashDurationDefault;

                    }
                    //If Close, Melee
                    if (GetDistance() < meleeRange)
                    {
                        // The melee check runs only on dash frames, and resets the dash so the
                        // next follow starts clean.
                        state = State.Naked_Melee;
                        checkedPosition = false;
                        dashDuration = dashDurationDefault;
                    }
                }
            }

            //Jump back to stage if hit enough times
            if (thornWallDamageTrigger > 20)
            {
                // Checked every frame, so it can cut a dash short.
                state = State.Naked_Jump_To_Stage;
            }
            yield return 0;
        }
        NextState();
    }

    IEnumerator Naked_MeleeState()
    {
        bossAnimator.SetInteger("State", 2);
        while (state == State.Naked_Melee)
        {
            if (!audioSource.isPlaying)
            {
                audioSource.clip = MeleeSound;
                audioSource.Play();
            }
            meleeTime -= Time.deltaTime;
            // After the swing, the thorn-wall counter picks between retreating and following
            // again; the reset below is outside the else and runs either way.
            if(meleeTime < 0)
            {
                //Reset Crack
                crackTF = false;
                //Jump to stage if hit enough times
                if(thornWallDamageTrigger > 20)
                {
                    state = State.Naked_Jump_To_Stage;
                }
                else //reset melee time and follow again
                    state = State.Naked_Follow;
                meleeTime = meleeTimeDefault;

            }
            else if(meleeTime < 0.8 && crackTF == false)
            {
                //Crack Spawn
                GameObject crater = Instantiate(Resources.Load("Ginseng_Crater"), transform.position, Quaternion.identity) as GameObject;
                // Spawned once meleeTime drops below 0.8, i.e. 1.2 s into the 2 s swing; this
                // crater is hidden and its destroy timer set to 0.6 s.
                crater.GetComponent<Crater_Behavior>().destroyTimer = 0.6f;
                crater.GetComponent<SpriteRenderer>().enabled = false;
                crackTF = true;
            }
            yield return 0;
        }
        NextState();
    }
    IEnumerator Naked_Jump_To_StageState()
    {
        bossAnimator.SetInteger("State", 0);
        while (state == State.Naked_Jump_To_Stage)
        {
            if (!inAir)
            {
                if (!audioSource.isPlaying && !jumpSoundTF)
                {
                    audioSource.clip = RetreatSound;
                    audioSource.Play();
                    jumpSoundTF = true;
                }

                // Runs every rising frame; immunity set here lasts through the ginseng summon and
                // is only cleared when Naked_Jump_To_Player lands.
                thornWallDamageTrigger = 0;
                invincible = true;
                
                jumpTimeRef += Time.deltaTime;
                float goTime = jumpTimeRef / jumpTime;
                transform.position = Vector3.Lerp(transform.position, positionInSky, goTime);
                if (jumpTimeRef >= jumpTime)
                {
                    inAir = true;
                    // Set at the top of the jump and cleared again when the ginseng summon starts.
                    cameraPlayer.isOffetSetY = true;
                    jumpSoundTF = false;
                }
            }
            else
            {
                jumpTimeRef = 0;
                landTimeRef += Time.deltaTime;
                float goTime = landTimeRef / landTime;
                transform.position = Vector3.Lerp(transform.position, spawnWallSpot.transform.position, goTime);
                // LandingSound can only start in the first quarter of the descent, while goTime is
                // below 0.25.
                if (!audioSource.isPlaying && goTime < 0.25)
                {
                    audioSource.clip = LandingSound;
                    audioSource.Play();
                }
                // No crater on this landing; after the cooldown the boss summons ginseng.
                if (landTimeRef >= landTime)
                {
                    landTimeRef = landTime;
                    landCoolDown -= Time.deltaTime;

                    if (landCoolDown < 0)
                    {
                        landTimeRef = 0;
                        landCoolDown = landCoolDownDefault;
                        state = State.Naked_Summon_Ginseng;
                        inAir = false;
                    }
                }

            }
            yield return 0;
        }
        NextState();
    }
    IEnumerator Naked_Summon_GinsengState()
    {
        bossAnimator.SetInteger("State", 3);
        
        while (state == State.Naked_Summon_Ginseng)
        {
            // TauntSound plays once per summon; jumpSoundTF is cleared when the pair spawns.
            if (!audioSource.isPlaying && !jumpSoundTF)
            {
                audioSource.clip = TauntSound;
                audioSource.Play();
                jumpSoundTF = true;
            }

            // Set every frame of the summon.
            cameraPlayer.isOffetSetY = false;
            //Randomize Ginseng spawn positions
            if (!randomizeGinseng)
            {
                // Integer Random.Range excludes the max: left is 0 or 1, right 3 or 4, offset 0 to
                // 19 per axis, drawn once per cycle.
                randomLeftGinsengSpawn = Random.Range(0, 2);
                randomRightGinsengSpawn = Random.Range(3, 5);
                ginsengSpawnOffset = new Vector3(Random.Range(0, 20),Random.Range(0, 20), 0);
                randomizeGinseng = true;
            }

            // Same two-stage smoke then spawn countdown as the cactus summon.
            if (spawnSmokeTime > 0)
            {
                //Blind Player with Smoke until Ginseng come out
                spawnSmokeTime -= Time.deltaTime;
            }

            if (spawnSmokeTime < 0 && summonTime > 0)
            {
                //Spawn Ginseng once BLIND TIME is out
                summonTime -= Time.deltaTime;
                // if Once spawn in ginseng, do not make more smoke
                if (!smokeTF)
                {
                    // Smoke appears at the exact points the ginseng will use, offset included.
                    Instantiate(Resources.Load("Summon_Smoke"), ginsengSpawnPos[randomLeftGinsengSpawn].transform.position + ginsengSpawnOffset, Quaternion.identity);
                    Instantiate(Resources.Load("Summon_Smoke"), ginsengSpawnPos[randomRightGinsengSpawn].transform.position + ginsengSpawnOffset, Quaternion.identity);
                    smokeTF = true;
                }
            }
            if (summonTime < 0)
            {
                //Spawn Ginseng
                GameObject ginseng1 = Instantiate(Resources.Load("Ginseng"), ginsengSpawnPos[randomLeftGinsengSpawn].transform.position + ginsengSpawnOffset, Quaternion.identity) as GameObject;
                GameObject ginseng2 = Instantiate(Resources.Load("Ginseng"), ginsengSpawnPos[randomRightGinsengSpawn].transform.position + ginsengSpawnOffset, Quaternion.identity) as GameObject;
                // Both prefabs need a Ginseng_Behavior component, or the partner assignments below
                // throw.
                Ginseng_Behavior ginseng1Behavior = ginseng1.GetComponent<Ginseng_Behavior>();
                Ginseng_Behavior ginseng2Behavior = ginseng2.GetComponent<Ginseng_Behavior>();

                // Pass each other transform
                ginseng1Behavior.partner = ginseng2.transform;
                ginseng2Behavior.partner = ginseng1.transform;

                //Reset All Timer
                summonTime = summonTimeDefault;
                spawnSmokeTime = spawnSmokeTimeDefault;
                smokeTF = false;
                randomizeGinseng = false;
                jumpSoundTF = false;
                // One pair per visit; the boss then jumps at the player.
                state = State.Naked_Jump_To_Player;

            }
            yield return 0;
        }
        NextState();
    }
    //Last Wave
    IEnumerator Naked_Jump_To_PlayerState()
    {
        bossAnimator.SetInteger("State", 0);
        // The warning starts on the boss and is moved to the player's position every rising frame.
        GameObject warning = Instantiate(Resources.Load("BossGroundPoundWarning"), transform.position, Quaternion.identity) as GameObject;
        warning.transform.GetChild(0).GetComponent<Animator>().speed = 0.32f;
        while (state == State.Naked_Jump_To_Player)
        {
            if (!inAir)
            {
                if (!audioSource.isPlaying && !jumpSoundTF)
                {
                    audioSource.clip = JumpSound;
                    audioSource.Play();
                    jumpSoundTF = true;
                }
                
                jumpTimeRef += Time.deltaTime;
                float goTime = jumpTimeRef / jumpTime;
                transform.position = Vector3.Lerp(transform.position, positionInSky, goTime);
                //TRACK PLAYER POSITION AND UPDATE LOCATION
                trackedPosition = player.transform.position;
                // Skipped once the warning object no longer exists.
                if (warning != null)
                {
                    warning.transform.position = trackedPosition;
                }
                if (jumpTimeRef >= jumpTime)
                {
                    inAir = true;
                    cameraPlayer.isOffetSetY = false;
                    jumpSoundTF = false;
                }
            }
            else
            {
                // The landing target is whatever trackedPosition held on the last rising frame.
                jumpTimeRef = 0;
                landTimeRef += Time.deltaTime;
                float goTime = landTimeRef / landTime;
                transform.position = Vector3.Lerp(transform.position, trackedPosition, goTime);
                if (landTimeRef >= landTime)
                {
                    landTimeRef = landTime;
                    landCoolDown -= Time.deltaTime;

                    if (landCoolDown < 0)
                    {
                        landTimeRef = 0;
                        landCoolDown = landCoolDownDefault;
                        state = State.Naked_Follow;
                        inAir = false;
                        // Landing clears the crater flag and immunity; thornWallDamageTrigger was
                        // zeroed during the stage jump, so the follow-melee loop starts over.
                        crackTF = false;
                        invincible = false;
                    }
                }
                else if (landTimeRef > 0.5f && crackTF == false)
                {
                    if (!audioSource.isPlaying)
                    {
                        audioSource.clip = LandingSound;
                        audioSource.Play();
                    }
                    Instantiate(Resources.Load("Ginseng_Crater"), transform.position, Quaternion.identity);
                    crackTF = true;
                    cameraPlayer.ShakeCamera(1.5f, 1f);
                }
            }
            yield return 0;
        }
        NextState();
    }
    //=======================//
    //  DEATH                //
    //=======================//
    IEnumerator Naked_To_DeadState()
    {
        // Stops Update's red tint; the sprites are forced white once here.
        attacked = true;
        foreach (SpriteRenderer renderer in renderers)
        {
            renderer.color = new Vector4(255f, 255f, 255f, 255f);
        }
        bossAnimator.SetInteger("State", 4);
        while (state == State.Naked_To_Dead)
        {
            
            deadTime -= Time.deltaTime;

            //Sound
            if(deadTime < 3.70f)
            {
                // Once 3.7 s remain, i.e. 1.3 s after death starts, the AudioSource is disabled
                // and the death sound stops.
                audioSource.enabled = false;
            }
            if (!audioSource.isPlaying)
            {
                audioSource.clip = DeathSound;
                audioSource.Play();
            }
            
            //Play Goal Cinematic
            if (deadTime < 0f)
            {
                // Reached when deadTime drops below 0, 5 s after the death state begins.
                SceneManager.LoadScene("Goal");
            }

            yield return 0;
        }
        NextState();
    }
    /// <summary>
    /// Straight-line distance including z, used by every range check.
    /// </summary>
    public float GetDistance()
    {
        return (transform.position - player.transform.position).magnitude;
    }

    /// <summary>
    /// Runs each physics step while a collider overlaps; only objects named exactly BlowBox or
    /// SuckBox deal damage. Each step removes damage × deltaTime hp and feeds the AOE counter in
    /// the cocoon phase or the thorn-wall counter once naked.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (!invincible)
        {
            if (other.gameObject.name =="BlowBox" || other.gameObject.name == "SuckBox")
            {
                bossHp -= damage * Time.deltaTime;
                damaged = true;
                damageColor = true;
                // Adds back roughly what Update subtracts, keeping the red tint alive during
                // contact.
                damageColorTime += Time.deltaTime;

                if (nakedTF)
                { 
                    thornWallDamageTrigger += damage * Time.deltaTime;
                }
                else
                {
                    AOEDamageTrigger += damage * Time.deltaTime;
                }

                // In the naked phase, steady contact fires a BossLiquid every 0.1 s, facing a
                // random way.
                if (nakedTF)
                {
                    shootLiquidTime -= Time.deltaTime;
                    if (shootLiquidTime < 0)
                    {
                        //Generate random direction between 0-1
                        randomLiquidDirection = Random.Range(0, 2);
                        if (randomLiquidDirection == 0)
                        {
                            // Renamed from Unity's default (Clone) name so BlowEffect's BossLiquid
                            // check matches it and applies its weaker push.
                            Instantiate(Resources.Load("BossLiquid"), transform.position, Quaternion.identity).name = "BossLiquid";
                        }
                        else
                        {
                            GameObject leftToRightKB = Instantiate(Resources.Load("BossLiquid"), transform.position, Quaternion.identity) as GameObject;
                            leftToRightKB.name = "BossLiquid";
                            // A negative x scale mirrors this copy.
                            leftToRightKB.transform.localScale = new Vector3(-1, 1, 1);
                        }
                        shootLiquidTime = shootLiquidTimeDefault;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rotates 180° around y when the player is at or right of the boss; a rotation also turns
    /// child objects.
    /// </summary>
    private void FlipX()
    {
        if(player.transform.position.x < transform.position.x)
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }
    }

    /// <summary>
    /// The timer is not reset when a hit lands, so under constant contact damaged turns false every
    /// 0.5 s and true again on the next contact step.
    /// </summary>
    private void DamageFeedback()
    {
        if(damaged)
        {
            damagedFeedbackTime -= Time.deltaTime;
            if(damagedFeedbackTime < 0)
            {
                damagedFeedbackTime = damagedFeedbackTimeDefault;
                damaged = false;
            }
        }
    }
}
