/*
 * Reads mouse and keyboard when no joystick name is reported, or controller axes otherwise. It
 * switches blow and suck effects on and off, plays their start, loop and end clips on one shared
 * AudioSource, and scales the SBPivot object along the aim ray. isBlow and isSuck make the two
 * actions lock each other out. FixedUpdate moves the Rigidbody2D from the movement axes unless
 * knockBack is set by another component, and runs a boost timer that swaps moveSpeed between
 * boostSpeed and the speed saved at Start.
 */
using UnityEngine;


public class PlayerController : MonoBehaviour
{
    public float moveSpeed = 30f;
    public float boostSpeed = 50f;
    /// <summary>
    /// Seconds of boost in one full charge. Start copies it into countdown, which FixedUpdate
    /// drains while boosting and refills afterwards.
    /// </summary>
    public float boostTime;   
    /// <summary>
    /// Seconds of not boosting before a charge is restored. Start copies it into coolDown, and each
    /// boosting frame sets coolDown back to it.
    /// </summary>
    public float boostRecover = 3f;

    public GameObject blow;
    public GameObject suck;
    public GameObject blowBox;
    public GameObject suckBox;
    /// <summary>
    /// Length limit of every aim raycast, and the divisor that turns a hit distance into SBPivot's
    /// Y scale.
    /// </summary>
    public float suckDistance;
    public LayerMask wallLayer;
    public LayerMask enemyLayer;
    public LayerMask collectablesLayer;

    /// <summary>
    /// isBlow and isSuck are each cleared while the other action is held and set again on its
    /// release, so a held blow stops a suck from starting and the reverse.
    /// </summary>
    public bool isBlow = true;
    public bool isSuck = true;
    /// <summary>
    /// Set by PlayerOnDamage while a hit pushes the player back. While it is true, FixedUpdate
    /// neither overwrites the velocity nor advances the boost timers.
    /// </summary>
    public bool knockBack;
    private bool suckActive = false;
    private bool blowActive = false;

    /// <summary>
    /// Remaining boost seconds. A value below zero marks a charge that ran out while boosting, and
    /// FixedUpdate treats that case differently from a partly used charge.
    /// </summary>
    public float countdown;
    private float coolDown;
    private float defSpeed;
    /// <summary>
    /// Delays before the start clip gives way to the loop clip. They are counted down by
    /// Time.deltaTime while the button is held and restored from the Fixed copies on release.
    /// </summary>
    private float suckStartCD = 0.5f;
    private float blowStartCD = 6f;
    private float suckStartCDFixed;
    private float blowStartCDFixed;
    private bool showTrail = false;
    private TrailRenderer PlayerTrail;

    public AudioClip onSuckStart;
    public AudioClip onSuckMid;
    public AudioClip onSuckEnd;
    public AudioClip onBlowStart;
    public AudioClip onBlowMid;
    public AudioClip onBlowEnd;
    public AudioClip dashSound;
    private AudioSource audioSource;
    private AudioSource audioDash;
    private AudioSource audioDoor;
    /// <summary>
    /// Used only on the controller path. Trigger axes have no down or up events, so these flags
    /// keep each clip from restarting every frame the axis stays at 1 or 0. The end flags start
    /// true so that an untouched trigger plays no end clip.
    /// </summary>
    private bool blowStartAudioTF = false;
    private bool blowMidAudioTF = false;
    private bool suckStartAudioTF = false;
    private bool suckMidAudioTF = false;
    private bool blowEndAudioTF = true;
    private bool suckEndAudioTF = true;
    /// <summary>
    /// Base volume read at Start. Start clips play 0.1 below it, and some end and loop clips play
    /// 0.1 or 0.2 below it.
    /// </summary>
    private float tempVolume;

    private _GameManager gameManager;
    private GameObject sbPivot;
    private _UpgradeManager upgradeManager;
    private Animator playerAnimator;

    // Use this for initialization
    void Start()
    {
        // The inspector delays are kept here because the working fields are counted down and must
        // be restored on every release.
        blowStartCDFixed = blowStartCD;
        suckStartCDFixed = suckStartCD;
        // FixedUpdate puts moveSpeed back to this value whenever it is not boosting.
        defSpeed = moveSpeed;
        countdown = boostTime;
        coolDown = boostRecover;
        PlayerTrail = GetComponent<TrailRenderer>();
        // The animator is taken from the child at index 2, so reordering the player's children
        // changes which animator gets Direction.
        playerAnimator = transform.GetChild(2).GetComponent<Animator>();
        // Component order matters: the first AudioSource carries the blow and suck clips, the
        // second the dash sound, so the object needs at least two.
        audioSource = GetComponents<AudioSource>()[0];
        audioDash = GetComponents<AudioSource>()[1];
        gameManager = FindObjectOfType<_GameManager>();
        sbPivot = GameObject.Find("SBPivot");
        tempVolume = audioSource.volume;
        upgradeManager = GameObject.FindGameObjectWithTag("UpgradeScreen").GetComponent<_UpgradeManager>();
    }

    // Update is called once per frame
    void Update()

    {
        // With no joystick names reported, this keyboard and mouse branch runs; otherwise the axis
        // branch below does.
        if (Input.GetJoystickNames().Length < 1)
        {
            if (Input.GetKeyDown(KeyCode.Backspace)) {
                gameManager.RespawnPlayer();
            }

            // On the press frame the blow visuals and hitbox are shown and suck is locked out.
            // With the default 6 s delay the countdown is still positive, so the start clip plays
            // 0.1 below base volume.
            if (Input.GetKeyDown(KeyCode.Mouse0) && isBlow == true) {
                audioSource.volume = tempVolume;
                isSuck = false;
                blow.SetActive(true);
                blowBox.SetActive(true);
                // GetKey is also true on this frame, so the delay is counted down twice on the
                // press frame.
                blowStartCD -= Time.deltaTime;
                if (blowStartCD > 0.0f)
                {
                    audioSource.volume = tempVolume - 0.1f;
                    audioSource.clip = onBlowStart;
                    audioSource.Play();
                }
            }
            // While held, blowActive latches once the delay passes zero. From then on the start
            // clip is cut and the loop clip is restarted whenever it stops playing, so the loop
            // begins about 6 s after the press with the default delay.
            if (Input.GetKey(KeyCode.Mouse0) && isBlow == true)
            {
                blowStartCD -= Time.deltaTime;
                if (blowStartCD < 0.0f) {
                    blowActive = true;
                }
                
                if (blowActive == true) {                
                    if (audioSource.clip == onBlowStart)
                    {
                        audioSource.Stop();
                    }
                    if (!audioSource.isPlaying) {
                        audioSource.clip = onBlowMid;
                        audioSource.Play();
                    }                  
                }
                // Three separate rays go from SBPivot toward the cursor, each limited to
                // suckDistance and to one layer. The first hit in the order wall, enemy,
                // collectable sets the scale, so a wall hit wins even when an enemy is nearer.
                Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);                             
                RaycastHit2D wallHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, wallLayer);
                RaycastHit2D enemyHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, enemyLayer);
                RaycastHit2D collectablesHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, collectablesLayer);
                Debug.DrawLine(sbPivot.transform.position, mousepos, Color.red);
                if (wallHit)
                {
                    float hitDistance = wallHit.distance;
                    // The Y scale is the hit distance as a fraction of the range. For example, a
                    // wall 3 units away with suckDistance 10 gives a Y scale of 0.3.
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance, 1);
                }
                else if (enemyHit)
                {
                    float hitDistance = enemyHit.distance;
                    // An enemy hit adds 0.1 to the fraction, so an enemy 3 of 10 units away gives
                    // 0.4.
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance + 0.1f, 1);
                }
                else if (collectablesHit)
                {
                    float hitDistance = collectablesHit.distance;
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance, 1);
                }
                else
                {
                    // With no hit within range, the pivot is at full scale.
                    sbPivot.transform.localScale = new Vector3(1, 1, 1);
                }               
            }
            // Release runs even when the blow never started. It restores suck, hides the blow
            // objects, resets the delay and plays the end clip. When the loop had not begun yet,
            // the end clip plays 0.2 below base volume.
            if (Input.GetKeyUp(KeyCode.Mouse0)) {
                isSuck = true;
                blow.SetActive(false);
                blowBox.SetActive(false);
                blowStartCD = blowStartCDFixed;
                audioSource.Stop();
                if (blowActive == true)
                {
                    audioSource.clip = onBlowEnd;
                    audioSource.Play();
                    blowActive = false;
                }
                else
                {
                    audioSource.volume = tempVolume - 0.2f;
                    audioSource.clip = onBlowEnd;
                    audioSource.Play();
                    blowActive = false;
                }
            }

            // Suck works like blow but on the right button, with its own 0.5 s start delay, and it
            // locks out blow while held.
            if (Input.GetKeyDown(KeyCode.Mouse1) && isSuck == true)
            {
                audioSource.volume = tempVolume;
                isBlow = false;
                suck.SetActive(true);
                suckBox.SetActive(true);
                suckStartCD -= Time.deltaTime;
                if (suckStartCD > 0.0f)
                {
                    audioSource.volume = tempVolume - 0.1f;
                    audioSource.clip = onSuckStart;
                    audioSource.Play();
                }
            }
            if (Input.GetKey(KeyCode.Mouse1) && isSuck == true)
            {
                suckStartCD -= Time.deltaTime;
                if (suckStartCD < 0.0f)
                {
                    suckActive = true;
                }
                
                if (suckActive == true)
                {                    
                    if (audioSource.clip == onSuckStart)
                    {
                        audioSource.Stop();
                        
                    }
                        if (!audioSource.isPlaying)
                        {
                            // Unlike blow, the suck loop clip is played 0.1 below base volume.
                            audioSource.volume = tempVolume - 0.1f;
                            audioSource.clip = onSuckMid;
                            audioSource.Play();
                        }                  
                }
                Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);                              
                RaycastHit2D wallHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, wallLayer);
                RaycastHit2D enemyHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, enemyLayer);
                RaycastHit2D collectablesHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, collectablesLayer);
                Debug.DrawLine(sbPivot.transform.position, mousepos, Color.red);
                if (wallHit)
                {
                    float hitDistance = wallHit.distance;
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance, 1);
                }
                else if (enemyHit)
                {
                    float hitDistance = enemyHit.distance;
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance + 0.1f, 1);
                }
                else if (collectablesHit)
                {
                    float hitDistance = collectablesHit.distance;
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance, 1);
                }
                else
                {
                    sbPivot.transform.localScale = new Vector3(1, 1, 1);
                }               
            }

            // The suck end clip plays 0.1 below base volume only if the loop had started.
            // Otherwise it plays at whatever volume was set last.
            if (Input.GetKeyUp(KeyCode.Mouse1))
            {
                isBlow = true;
                suck.SetActive(false);
                suckBox.SetActive(false);
                suckStartCD = suckStartCDFixed;
                audioSource.Stop();
                if (suckActive == true)
                {
                    audioSource.volume = tempVolume - 0.1f;
                    audioSource.clip = onSuckEnd;
                    audioSource.Play();
                    suckActive = false;
                }
                else
                {
                    audioSource.clip = onSuckEnd;
                    audioSource.Play();
                    suckActive = false;
                }
            }

            // When both buttons go down in the same frame, all four objects are hidden. This check
            // runs after the press handlers above, so it overrides them.
            if (Input.GetKeyDown(KeyCode.Mouse0) && Input.GetKeyDown(KeyCode.Mouse1)) {
                blow.SetActive(false);
                suck.SetActive(false);
                suckBox.SetActive(false);
                blowBox.SetActive(false);
            }

            // showTrail is written by FixedUpdate's boost logic; this line only mirrors it onto
            // the TrailRenderer.
            if (showTrail == true)
            {
                PlayerTrail.enabled = true;
            }
            else
            {
                PlayerTrail.enabled = false;
            }


        }

        else
        {
            // Controller axes are compared with exactly 1.0 and 0.0, so a trigger partly pressed
            // neither starts nor releases an action.
            if (Input.GetAxis("Respawn") == 1.0f)
            {
                gameManager.RespawnPlayer();
            }

            if (Input.GetAxis("Blow") == 1.0f && isBlow == true)
            {
               audioSource.volume = tempVolume;
                isSuck = false;
                blow.SetActive(true);
                blowBox.SetActive(true);
                blowStartCD -= Time.deltaTime;
                // While the delay runs, the start clip plays once per hold, guarded by
                // blowStartAudioTF. After the delay, the loop clip plays once, guarded by
                // blowMidAudioTF, and is not restarted when it ends.
                if (blowStartCD > 0.0f)
                {                 
                    if (blowStartAudioTF == false)
                    {
                       audioSource.volume = tempVolume - 0.1f;
                        audioSource.clip = onBlowStart;
                        audioSource.Play();
                        blowStartAudioTF = true;
                        blowEndAudioTF = false;
                    }
                }

                else
                {                 
                    blowStartAudioTF = false;
                    if (blowMidAudioTF == false)
                    {
                        audioSource.clip = onBlowMid;
                        audioSource.Play();
                        blowMidAudioTF = true;
                        blowEndAudioTF = false;
                    }
                }            
                Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D wallHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, wallLayer);
                RaycastHit2D enemyHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, enemyLayer);
                RaycastHit2D collectablesHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, collectablesLayer);
                Debug.DrawLine(sbPivot.transform.position, mousepos, Color.red);

                if (wallHit)
                {
                    float hitDistance = wallHit.distance;
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance, 1);
                }
                else if (enemyHit)
                {
                    float hitDistance = enemyHit.distance;
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance + 0.1f, 1);
                }
                else if (collectablesHit)
                {
                    float hitDistance = collectablesHit.distance;
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance, 1);
                }
                else
                {
                    sbPivot.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            // At axis 0 this block runs every frame. Only the flags and delay are reset each time,
            // and blowEndAudioTF lets the end clip play once after each hold.
            if (Input.GetAxis("Blow") == 0.0f)
            {
                isSuck = true;
                blow.SetActive(false);
                blowBox.SetActive(false);
                blowStartAudioTF = false;
                blowMidAudioTF = false;
                blowStartCD = blowStartCDFixed;               
                

                if(blowEndAudioTF == false)
                { 
                    audioSource.volume = tempVolume - 0.2f;                   
                    audioSource.clip = onBlowEnd;
                    audioSource.Play();
                    blowEndAudioTF = true;
                }
            }

            // The suck axis follows the same flow as the blow axis, using its own delay and flags.
            if (Input.GetAxis("Suck") == 1.0f && isSuck == true)
            {
                audioSource.volume = tempVolume;
                isBlow = false;
                suck.SetActive(true);
                suckBox.SetActive(true);
                suckStartCD -= Time.deltaTime;
                if (suckStartCD > 0.0f)
                {                    
                    if (suckStartAudioTF == false)
                    {
                        audioSource.volume = tempVolume - 0.1f;
                        audioSource.clip = onSuckStart;
                        audioSource.Play();
                        suckStartAudioTF = true;
                        suckEndAudioTF = false;
                    }
                }

                else
                {             
                    suckStartAudioTF = false;
                    if (suckMidAudioTF == false)
                    {
                        audioSource.clip = onSuckMid;
                        audioSource.Play();
                        suckMidAudioTF = true;
                        suckEndAudioTF = false;
                    }
                }
                Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D wallHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, wallLayer);
                RaycastHit2D enemyHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, enemyLayer);
                RaycastHit2D collectablesHit = Physics2D.Raycast(sbPivot.transform.position, mousepos - sbPivot.transform.position, suckDistance, collectablesLayer);
                Debug.DrawLine(sbPivot.transform.position, mousepos, Color.red);

                if (wallHit)
                {
                    float hitDistance = wallHit.distance;
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance, 1);
                }
                else if (enemyHit)
                {
                    float hitDistance = enemyHit.distance;
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance + 0.1f, 1);
                }
                else if (collectablesHit)
                {
                    float hitDistance = collectablesHit.distance;
                    sbPivot.transform.localScale = new Vector3(1, hitDistance / suckDistance, 1);
                }
                else
                {
                    sbPivot.transform.localScale = new Vector3(1, 1, 1);
                }
            }

            if (Input.GetAxis("Suck") == 0.0f)
            {
                isBlow = true;
                suck.SetActive(false);
                suckBox.SetActive(false);
                suckStartAudioTF = false;
                suckMidAudioTF = false;
                suckStartCD = suckStartCDFixed;
                

                // The suck end clip plays once per release, at whatever volume was set last.
                if (suckEndAudioTF == false)
                {
                    audioSource.clip = onSuckEnd;
                    audioSource.Play();
                    suckEndAudioTF = true;
                }
            }

            // When both triggers are fully pressed, all effects are hidden, as on the mouse path.
            if (Input.GetAxis("Suck") == 1.0f && Input.GetAxis("Blow") == 1.0f)
            {
                blow.SetActive(false);
                suck.SetActive(false);
                suckBox.SetActive(false);
                blowBox.SetActive(false);
            }

            if (showTrail == true)
            {
                PlayerTrail.enabled = true;
            }
            else
            {
                PlayerTrail.enabled = false;
            }


        }

        // While timeScale is 0 the effects are hidden every frame, whatever input is held, on both
        // input paths.
        if(Time.timeScale == 0)
        {
            suck.SetActive(false);
            suckBox.SetActive(false);
            blow.SetActive(false);
            blowBox.SetActive(false);

        }
    }

    void FixedUpdate()
    {
        if (knockBack == false)
        {
            // Raw axes give -1, 0 or 1 for keys, so speed changes at once. Diagonal input is not
            // normalised, so with moveSpeed 30 the diagonal speed is about 42.
            GetComponent<Rigidbody2D>().velocity = new Vector2(Input.GetAxisRaw("Horizontal") * moveSpeed, Input.GetAxisRaw("Vertical") * moveSpeed);

            // Direction is set to 0 with no smoothed movement input and to 1 otherwise.
            if (Input.GetAxis("Horizontal") == 0.0f && Input.GetAxis("Vertical") == 0.0f)
            {
                playerAnimator.SetInteger("Direction", 0);
            }
            else
            {
                playerAnimator.SetInteger("Direction", 1);
            }

            // Boost input is Space, Left Shift, or either boost axis at exactly 1.
            if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.LeftShift) || Input.GetAxis("BoostL") == 1.0f || Input.GetAxis("BoostR") == 1.0f)

            {
                // The charge drains only while boosting with movement input. Boosting while
                // standing still takes the recovery path below.
                if (Input.GetAxis("Horizontal") != 0.0f || Input.GetAxis("Vertical") != 0.0f)
                {
                    // While charge remains, the code uses boostSpeed, shows the trail and resets
                    // coolDown, so recovery waits for the whole boostRecover after the last boost
                    // frame. The dash sound plays only on the frame a boost key or button goes
                    // down.
                    if (countdown > 0.0f)
                    {
                        countdown -= Time.deltaTime;
                        moveSpeed = boostSpeed;
                        coolDown = boostRecover;
                        showTrail = true;
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetButtonDown("BoostL") || Input.GetButtonDown("BoostR"))
                        {
                            audioDash.clip = dashSound;
                            audioDash.Play();
                        }
                    }
                    else
                    {
                        // A negative countdown means the charge ran out mid-boost. Speed returns
                        // to normal, and once coolDown drops below zero the charge refills in one
                        // step. With boostRecover 3, for example, the full boostTime is back 3 s
                        // after running out.
                        if (countdown < 0.0f)
                        {
                            moveSpeed = defSpeed;
                            coolDown -= Time.deltaTime;
                            showTrail = false;
                            if (coolDown < 0.0)
                            {
                                countdown = boostTime;
                                coolDown = boostRecover;
                            }
                        }
                        else
                        {
                            // Reached only when countdown is exactly 0. In that case the charge
                            // regains time at the real-time rate once coolDown has passed zero,
                            // and is clamped to boostTime.
                            coolDown -= Time.deltaTime;

                            if (coolDown < 0.0f)
                            {
                                countdown += Time.deltaTime;
                            }

                            if (countdown > boostTime)
                            {
                                countdown = boostTime;
                            }
                            moveSpeed = defSpeed;
                            showTrail = false;
                        }
                    }
                }
                else
                {
                    // Boost is held with no movement, so the same recovery runs as with no boost
                    // input.
                    if (countdown < 0.0f)
                    {
                        moveSpeed = defSpeed;
                        coolDown -= Time.deltaTime;
                        showTrail = false;
                        if (coolDown < 0.0)
                        {
                            countdown = boostTime;
                            coolDown = boostRecover;
                        }
                    }
                    else
                    {
                        coolDown -= Time.deltaTime;

                        if (coolDown < 0.0f)
                        {
                            // A partly used charge refills gradually. For example, with boostTime
                            // 1, 0.4 s left and boostRecover 3, it is full again after 3 s of
                            // waiting plus 0.6 s of refilling.
                            countdown += Time.deltaTime;
                        }

                        if (countdown > boostTime)
                        {
                            countdown = boostTime;
                        }
                        moveSpeed = defSpeed;
                        showTrail = false;
                    }
                }
            }
            else
            {
                // With no boost input, the code recovers by the same two rules: a one-step refill
                // after running out, or a gradual refill otherwise.
                if (countdown < 0.0f)
                {
                    moveSpeed = defSpeed;
                    coolDown -= Time.deltaTime;
                    showTrail = false;
                    if (coolDown < 0.0)
                    {
                        countdown = boostTime;
                        coolDown = boostRecover;
                    }
                }
                else
                {
                    coolDown -= Time.deltaTime;

                    if (coolDown < 0.0f)
                    {
                        countdown += Time.deltaTime;
                    }

                    if (countdown > boostTime)
                    {
                        countdown = boostTime;
                    }
                    moveSpeed = defSpeed;
                    showTrail = false;
                }
            }
        }
    }
}
