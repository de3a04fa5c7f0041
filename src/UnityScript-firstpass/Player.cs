/*
 * Drives a runner character in Unity. Keys and touch swipes are read each frame and held in flags
 * until the next physics step, which applies running, jumps, slides, sideways strafing and
 * 90-degree turns at tagged corners through a CharacterController. Trigger contacts with tagged
 * objects either end the run by activating the death object or start a timed invincibility
 * coroutine that swaps textures and turns off collisions between layers 0 and 9. A load coroutine,
 * started while the load flag is set, moves the character from its holding position to the track
 * start and hides the load screen. The coroutines and the per-frame methods share flags such as
 * sliding, canStrafe and Invis, which gate one another's checks.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Player : MonoBehaviour
{
    public virtual void Start()
    {
        // The load screen is shown and the character is parked at z=200 until Load, started from
        // Update, moves it to z=-30.
        this.loadScreen.gameObject.SetActiveRecursively(true);
        this.load = true;
        base.transform.position = new Vector3(0f, 0f, 200f);
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            // Each press of U starts another Inv coroutine, and invRuns lets only the newest one
            // restore the normal state.
            base.StartCoroutine(this.Inv());
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            // previousTexture is also set, so an invincibility effect that ends later restores
            // this texture instead of the earlier one.
            this.censor.gameObject.active = false;
            this.censor2.gameObject.active = false;
            this.girl.renderer.material.mainTexture = this.bikiniTexture;
            this.previousTexture = this.bikiniTexture;
        }
        // Load clears this flag itself, but only after its first yield.
        if (this.load)
        {
            base.StartCoroutine(this.Load());
        }
        // Presses are ORed in, so a press seen in any Update between two physics steps survives
        // until FixedUpdate uses it; plain assignment would drop presses when several frames pass
        // between steps.
        this.jumpKey |= Input.GetKeyDown(KeyCode.W);
        this.slideKey |= Input.GetKeyDown(KeyCode.S);
        this.rightKey |= Input.GetKeyDown(KeyCode.E);
        this.leftKey |= Input.GetKeyDown(KeyCode.Q);
    }

    public virtual void FixedUpdate()
    {
        // While the death object is active the character stops moving, but Turn still runs.
        if (!this.death.gameObject.active)
        {
            this.Moves();
        }
        this.Turn();
        // Clearing after Moves and Turn means each latched press acts in exactly one physics step.
        this.jumpKey = this.slideKey = this.rightKey = this.leftKey = false;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // A "death" object kills only after loading has finished, while a "deathS" object kills
        // only when not sliding, so sliding passes under it; invincibility guards against both.
        if ((!this.load && other.tag == "death" && !this.Invis) || (other.tag == "deathS" && !this.sliding && !this.Invis))
        {
            // Death clears every pending turn and swipe flag, drops the character to y=0 and
            // resets dir to 0, though the transform's rotation is left unchanged.
            this.death.gameObject.active = true;
            this.player.gameObject.active = false;
            this.animator.SetBool("Jump", false);
            this.swipeArea = false;
            this.swipeRight = false;
            this.swipeLeft = false;
            this.turnPosR = false;
            this.turnPosL = false;
            this.turnPosT = false;
            Vector3 position = base.transform.position;
            position.y = 0f;
            base.transform.position = position;
            this.dir = 0;
        }
        if (other.tag == "invin")
        {
            // The pickup is deactivated so the same object cannot trigger again.
            other.gameObject.active = false;
            base.StartCoroutine(this.Inv());
        }
    }

    public virtual void Turn()
    {
        RaycastHit nearHit;
        // Any hit within 30 units ahead opens the swipe area; only death clears it again.
        if (Physics.Raycast(base.transform.position, base.transform.forward, out _, 30f))
        {
            this.swipeArea = true;
        }
        // The 1-unit ray records which turns the corner allows: R for right, L for left, T for
        // either.
        if (Physics.Raycast(base.transform.position, base.transform.forward, out nearHit, 1f) && this.swipeArea)
        {
            if (nearHit.transform.tag == "turnPosR")
            {
                this.turnPosR = true;
            }
            if (nearHit.transform.tag == "turnPosL")
            {
                this.turnPosL = true;
            }
            if (nearHit.transform.tag == "turnPosT")
            {
                this.turnPosT = true;
            }
        }
        // A right press is ignored while a left-only corner is pending, and a left press while a
        // right-only corner is pending. A swipe flag that is set stays set until a matching corner
        // uses it or death clears it.
        if (this.rightKey && !this.turnPosL)
        {
            this.swipeRight = true;
        }
        if (this.leftKey && !this.turnPosR)
        {
            this.swipeLeft = true;
        }
        // While invincible, the character turns by itself at R or T corners, at most once per
        // duration seconds. For example, a turn at Time.time 10 blocks automatic turns until after
        // 12. A swipe turns regardless of the timer.
        if ((this.swipeRight && (this.turnPosR || this.turnPosT)) || (this.Invis && (this.turnPosR || this.turnPosT) && Time.time > this.nextTurn))
        {
            this.nextTurn = Time.time + this.duration;
            this.right = true;
            this.Rotate("Right");
            this.swipeRight = false;
            this.turnPosR = false;
            this.turnPosT = false;
        }
        // At a T corner while invincible, the right branch above runs first and clears turnPosT,
        // so automatic turns there go right.
        if ((this.swipeLeft && (this.turnPosL || this.turnPosT)) || (this.Invis && (this.turnPosL || this.turnPosT) && Time.time > this.nextTurn))
        {
            this.nextTurn = Time.time + this.duration;
            this.left = true;
            this.Rotate("Left");
            this.swipeLeft = false;
            this.turnPosL = false;
            this.turnPosT = false;
        }
        // A horizontal drag of more than 30 pixels from where the touch began sets a swipe flag,
        // which the checks above use on a later step.
        foreach (Touch touch in Input.touches)
        {
            this.currentTouchPos = touch.position;
            if (touch.phase == TouchPhase.Began)
            {
                this.startTouchPos = touch.position;
            }
            if (touch.phase == TouchPhase.Moved)
            {
                if (touch.position.x > this.startTouchPos.x + 30f)
                {
                    this.swipeRight = true;
                }
                if (touch.position.x < this.startTouchPos.x - 30f)
                {
                    this.swipeLeft = true;
                }
            }
        }
    }

    /// <summary>
    /// Rotates 90 degrees about y and keeps dir in 0..3 with wrapping. For example, dir 3 turned
    /// right becomes 4 and wraps to 0, and dir 0 turned left becomes -1 and wraps to 3.
    /// </summary>
    public virtual void Rotate(string _dir)
    {
        if (_dir == "Left")
        {
            base.transform.eulerAngles += new Vector3(0f, -90f, 0f);
        }
        if (_dir == "Right")
        {
            base.transform.eulerAngles += new Vector3(0f, 90f, 0f);
        }
        if (_dir == "Left")
        {
            this.dir--;
        }
        else if (_dir == "Right")
        {
            this.dir++;
        }
        if (this.dir > 3)
        {
            this.dir = 0;
        }
        else if (this.dir < 0)
        {
            this.dir = 3;
        }
    }

    public virtual void Moves()
    {
        // Run is cleared first and set again only after a grounded move, so it stays off before
        // the game starts.
        this.animator.SetBool("Run", false);
        if (this.gameStarted.gameObject.active && !this.death.gameObject.active)
        {
            // Speed grows by 0.5 per second, and once it passes 110 it is set straight to 120, the
            // same value Inv uses.
            this.moveSpeed += 0.5f * Time.deltaTime;
            if (this.moveSpeed > 110f)
            {
                this.moveSpeed = 120f;
            }
            this.animator.SetBool("Idle", false);
            // startStrafe may be started on every step until its 1-second wait sets canStrafe.
            // Only the Android tilt input depends on it.
            if (!this.canStrafe)
            {
                base.StartCoroutine(this.startStrafe());
            }
            CharacterController controller = base.GetComponent<CharacterController>();
            // runDirection is rebuilt only while grounded. In the air it keeps its horizontal
            // part, and gravity below pulls its y down.
            if (controller.isGrounded)
            {
                this.runDirection = Vector3.forward;
                this.runDirection = base.transform.TransformDirection(this.runDirection);
                this.runDirection = this.runDirection * this.moveSpeed;
                if (this.jumpKey)
                {
                    this.runDirection.y = this.jump;
                }
                // A slide returns early and skips this step's Move calls. Slide clears sliding
                // after 1 second, which is how long deathS obstacles can be passed.
                if (this.slideKey)
                {
                    this.sliding = true;
                    this.animator.SetBool("Run", false);
                    this.animator.SetTrigger("Slide");
                    base.StartCoroutine(this.Slide());
                    return;
                }
            }
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    this.startTouchPos = touch.position;
                }
                if (touch.phase == TouchPhase.Moved)
                {
                    // An upward drag of more than 20 pixels that stays within 50 pixels sideways
                    // is a jump. The same drag downward starts a slide if none is active.
                    if (controller.isGrounded && touch.position.y > this.startTouchPos.y + 20f && touch.position.x >= this.startTouchPos.x - 50f && touch.position.x <= this.startTouchPos.x + 50f)
                    {
                        this.runDirection.y = this.jump;
                    }
                    if (controller.isGrounded && touch.position.y < this.startTouchPos.y - 20f && !this.sliding && touch.position.x >= this.startTouchPos.x - 50f && touch.position.x <= this.startTouchPos.x + 50f)
                    {
                        this.sliding = true;
                        this.animator.SetBool("Run", false);
                        this.animator.SetTrigger("Slide");
                        base.StartCoroutine(this.Slide());
                        return;
                    }
                }
            }
            this.moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0f, 0f);
            // On Android, once strafing is enabled, device tilt replaces the horizontal axis.
            if (Application.platform == RuntimePlatform.Android && this.canStrafe)
            {
                this.moveDirection.x = Input.acceleration.x;
            }
            this.moveDirection = base.transform.TransformDirection(this.moveDirection);
            this.moveDirection = this.moveDirection * this.strafeSpeed;
            // Gravity builds up in y on every step, so a jump's upward speed drops linearly until
            // grounding resets runDirection.
            this.runDirection.y -= this.gravity * Time.deltaTime;
            // Strafe and run are applied as two separate moves, so isGrounded below reflects the
            // second one.
            controller.Move(this.moveDirection * Time.deltaTime);
            controller.Move(this.runDirection * Time.deltaTime);
            if (controller.isGrounded)
            {
                this.animator.SetBool("Run", true);
                this.animator.SetBool("Jump", false);
            }
            if (!controller.isGrounded)
            {
                this.animator.SetBool("Run", false);
                this.animator.SetBool("Jump", true);
            }
        }
    }

    public virtual IEnumerator Slide()
    {
        yield return new WaitForSeconds(1f);
        this.sliding = false;
    }

    public virtual IEnumerator startStrafe()
    {
        yield return new WaitForSeconds(1f);
        this.canStrafe = true;
    }

    public virtual IEnumerator Inv()
    {
        // Texture and speed are saved only when not already invincible, so a second pickup does
        // not store the invincible texture and speed as the values to restore.
        if (!this.Invis)
        {
            this.previousTexture = this.girl.renderer.material.mainTexture;
            this.lastMoveSpeed = this.moveSpeed;
        }
        this.girl.renderer.material.mainTexture = this.invinTexture;
        Physics.IgnoreLayerCollision(0, 9, true);
        this.moveSpeed = 120f;
        this.Invis = true;
        // Each start takes a new run number. If another Inv began during the wait, this one exits
        // and leaves the restore to the newest.
        int run = ++this.invRuns;
        yield return new WaitForSeconds(10f);
        if (run != this.invRuns)
        {
            yield break;
        }
        // Speed is restored before the blinking, which toggles the girl object on and off at
        // 0.25-second steps for about two seconds.
        this.moveSpeed = this.lastMoveSpeed;
        this.girl.gameObject.active = false;
        yield return new WaitForSeconds(0.25f);
        this.girl.gameObject.active = true;
        yield return new WaitForSeconds(0.25f);
        this.girl.gameObject.active = false;
        yield return new WaitForSeconds(0.25f);
        this.girl.gameObject.active = true;
        yield return new WaitForSeconds(0.25f);
        this.girl.gameObject.active = false;
        yield return new WaitForSeconds(0.25f);
        this.girl.gameObject.active = true;
        yield return new WaitForSeconds(0.25f);
        this.girl.gameObject.active = false;
        yield return new WaitForSeconds(0.25f);
        this.girl.gameObject.active = true;
        // Checked again because a pickup during the blinking would otherwise be cut short by this
        // restore.
        if (run != this.invRuns)
        {
            yield break;
        }
        this.girl.renderer.material.mainTexture = this.previousTexture;
        Physics.IgnoreLayerCollision(0, 9, false);
        this.Invis = false;
    }

    public virtual IEnumerator Load()
    {
        // right and left stay set for a single frame and are then cleared. The character moves to
        // the track start, and the load screen stays up another half second.
        this.right = true;
        this.left = true;
        yield return null;
        this.right = false;
        this.left = false;
        base.transform.position = new Vector3(0f, 0f, -30f);
        this.load = false;
        yield return new WaitForSeconds(0.5f);
        this.loadScreen.gameObject.SetActiveRecursively(false);
    }

    public Transform player;

    public Transform playerBody;

    public GameObject girl;

    public GameObject loadScreen;

    public Texture bikiniTexture;

    public Texture invinTexture;

    public Texture previousTexture;

    public GameObject gameStarted;

    public GameObject death;

    public GameObject censor;

    public GameObject censor2;

    public Transform turn;

    /// <summary>
    /// Run speed, raised by Moves up to 120 and held at 120 while invincible.
    /// </summary>
    public float moveSpeed;

    public float lastMoveSpeed;

    /// <summary>
    /// Raised by each Inv start so that an older Inv can see it has been replaced.
    /// </summary>
    private int invRuns;

    public float strafeSpeed;

    public float jump;

    public float gravity;

    /// <summary>
    /// Minimum seconds between automatic turns while invincible.
    /// </summary>
    private int duration = 2;

    private float nextTurn;

    /// <summary>
    /// Heading index from 0 to 3, kept by Rotate and reset to 0 on death.
    /// </summary>
    public int dir;

    public bool swipeArea;

    /// <summary>
    /// Corner flags set by Turn's short ray and cleared when a turn is made or on death.
    /// </summary>
    public bool turnPosR;

    public bool turnPosL;

    public bool turnPosT;

    public bool swipeLeft;

    public bool swipeRight;

    public bool canMove = true;

    public bool canStrafe;

    public bool right;

    public bool left;

    public bool sliding;

    public bool Invis;

    public bool load;

    /// <summary>
    /// Presses latched in Update and cleared at the end of each FixedUpdate.
    /// </summary>
    private bool jumpKey;

    private bool slideKey;

    private bool rightKey;

    private bool leftKey;

    private Vector2 startTouchPos;

    private Vector2 currentTouchPos;

    private Vector3 moveDirection = Vector3.zero;

    private Vector3 runDirection = Vector3.forward;

    public Animator animator;
}
