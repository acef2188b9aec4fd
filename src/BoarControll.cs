/*
 * Makes a rideable boar. A "Player" object that touches it from at least one unit above, while its
 * BlackBoard is disabled, is pinned on its back: PlayerMove is disabled, its body is made
 * kinematic, and the boar is retagged "Player". While ridden, FixedUpdate drives forward while D
 * is held, coasts toward minSpeed otherwise, and jumps on Space. Leaving the trigger, or braking
 * to zero after ChangeBlack, runs OutOfControll. That returns physics to the player, passes
 * outJump to its Jump and AddForceX, and retags the boar "Enemy".
 */
using UnityEngine;

public class BoarControll : MonoBehaviour
{
    public float maxSpeed;
    public float minSpeed;
    public float runingJump;
    public float outJump;

    private float speed;
    private SpriteRenderer thisRender;
    private Transform player;
    /// <summary>
    /// Set while the rider is being released. FixedUpdate then brakes the boar and ejects the rider
    /// once speed reaches zero.
    /// </summary>
    [HideInInspector]public bool outPlayer;
    /// <summary>
    /// Set on mounting. Together with a non-null player it gates all driving in FixedUpdate, and it
    /// keeps the mount branch of the contact handlers from running again.
    /// </summary>
    public bool isOn;
    /// <summary>
    /// True from a jump until a Board or Wall trigger is entered below the boar. It blocks a second
    /// jump and changes how obstacles are handled.
    /// </summary>
    [HideInInspector] public bool isJump;
    private Rigidbody2D thisRigid;
    private BlackBoard thisBlack;
    private ColorController color;
    private BoxCollider2D thisColl;
    private bool jumpKey;

    private void Start()
    {
        thisBlack = GetComponent<BlackBoard>();
        thisRender = GetComponent<SpriteRenderer>();
        thisRigid = GetComponent<Rigidbody2D>();
        color = GetComponent<ColorController>();
        thisColl = GetComponent<BoxCollider2D>();
        player = null;
    }

    /// <summary>
    /// Space's key-down lasts one rendered frame, which may hold no physics step, so it is kept for
    /// the next FixedUpdate.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            jumpKey = true;
        }
    }

    /// <summary>
    /// Speed is applied per physics step through Translate, so it is a distance per step rather
    /// than per second.
    /// </summary>
    private void FixedUpdate()
    {
        if (isOn && player != null)
        {
            if(outPlayer)
            {
                // Braking comes before the eject. For example, from speed 0.05 at a 0.02 s step,
                // StopSpeed removes 0.01 per step, so OutOfControll runs after about five steps.
                StopSpeed();
                if(speed <= 0)
                {
                    OutOfControll();
                    outPlayer = false;
                }
                
            }
            else if(Input.GetKey(KeyCode.D))
            {
                RunSpeed();
            }
            else
            {
                DownSpeed();
            }       

            // A negative speed, which DownSpeed gives when minSpeed is below zero, flips the
            // sprite and writes 180 into the rider's rotation y component.
            if(speed >= 0)
            {
                thisRender.flipX = false;
            }
            else 
            { 
                thisRender.flipX = true;
                if (player != null)
                {
                    Quaternion des1 = player.rotation;
                    des1.y = 180;
                    player.rotation = des1;
                }
            }

            // Only one jump is allowed until landing clears isJump. Rotation is frozen for the
            // jump.
            if (jumpKey && isJump == false)
            { 
                isJump = true;
                thisRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
                
                thisRigid.AddForce(new Vector2(0f,runingJump));
            }
        }
        // Cleared every step, mounted or not. A Space press is used at most once, and presses made
        // while not riding are dropped.
        jumpKey = false;
    }
    
    /// <summary>
    /// Each physics step adds deltaTime times 0.1, e.g. 0.002 at a 0.02 s step. The clamp also
    /// lifts a negative speed straight to zero once D is held.
    /// </summary>
    void RunSpeed()
    {
        speed += Time.deltaTime * 0.1f;
        speed = Mathf.Clamp(speed, 0f, maxSpeed);
        transform.Translate(speed, 0f, 0f);
    }
    /// <summary>
    /// Slows at the same rate RunSpeed speeds up, but never below minSpeed, so a positive minSpeed
    /// keeps the boar creeping forward.
    /// </summary>
    void DownSpeed()
    {
        speed -= Time.deltaTime * 0.1f;
        if(speed <= minSpeed)
        {
            speed = minSpeed;
        }
        transform.Translate(speed, 0f, 0f);
    }
    /// <summary>
    /// Brakes five times faster than DownSpeed and stops at zero, which is the condition
    /// FixedUpdate waits for before ejecting.
    /// </summary>
    void StopSpeed()
    {
        speed -= Time.deltaTime * 0.5f;
        if (speed <= 0f)
        {
            speed = 0f;
        }
        transform.Translate(speed, 0f, 0f);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Mounting needs a "Player" contact, a disabled BlackBoard, and the player centre at least
        // one unit above the boar's. isOn stops it repeating.
        if (collision.transform.tag == "Player" && isOn == false)
        {
            if (thisBlack.enabled == true)
            {
                return;
            }

            if((collision.transform.position - transform.position).y < 1)
            {
                return;
            }
            PlayerMove player1 = collision.transform.GetComponent<PlayerMove>();
            if (player1 == null)
                return;

            thisRender = GetComponent<SpriteRenderer>();
            Quaternion des1 = player1.transform.rotation;
            des1.y = 0;
            player1.transform.rotation = des1;

            if(player1.transform.rotation.y != 0)
            {
                thisRender.flipX = false;
            }
            else
            {
                thisRender.flipX = true;
            }
            

            player = player1.transform;
            player1.enabled = false;

            Rigidbody2D rigi = player.GetComponent<Rigidbody2D>();
            rigi.bodyType = RigidbodyType2D.Kinematic;
            player.transform.SetParent(transform);

            // The rider sits on top, offset by half the boar's scale. For example, scale y 2 puts
            // it one unit above the boar's pivot.
            Vector3 pos1 = transform.position;
            pos1.y += (transform.localScale.y / 2);
            player.transform.position = pos1;
            transform.tag = "Player";
            color.noReturn = true;
            isOn = true;
            return;
        }

        // Other contacts adjust the ride. A Board or Wall below while jumping is ignored, one
        // above stops the boar, and a BreakWall hit on the ground sets speed to 0.1.
        Vector3 dir = collision.transform.position - transform.position;
        if(dir.y < 0)
        {
            if((collision.transform.tag == "Board" || collision.transform.tag == "Wall") &&isJump == true)
            {
                return;
            }
        }

        else if(dir.y > 0)
        {
            if(collision.transform.tag == "Board" || collision.transform.tag == "Wall")
            {
                speed = 0;
            }
        }

        if (collision.transform.tag == "BreakWall" && isJump != true)
        {
            speed = 0.1f;
        }
    }
    /// <summary>
    /// Repeats the mounting and obstacle rules of OnCollisionEnter2D for trigger overlaps, on every
    /// physics step.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.transform.tag == "Player" && isOn == false)
        {
            if (thisBlack.enabled == true)
            {
                return;
            }

            if ((collision.transform.position - transform.position).y < 1)
            {
                return;
            }
            PlayerMove player1 = collision.transform.GetComponent<PlayerMove>();
            if (player1 == null)
                return;

            thisRender = GetComponent<SpriteRenderer>();
            Quaternion des1 = player1.transform.rotation;
            des1.y = 0;
            player1.transform.rotation = des1;

            if (player1.transform.rotation.y != 0)
            {
                thisRender.flipX = false;
            }
            else
            {
                thisRender.flipX = true;
            }

            player = player1.transform;
            player1.enabled = false;

            Rigidbody2D rigi = player.GetComponent<Rigidbody2D>();
            rigi.bodyType = RigidbodyType2D.Kinematic;
            player.transform.SetParent(transform);
            Vector3 pos1 = transform.position;
            pos1.y += (transform.localScale.y / 2);
            player.transform.position = pos1;
            transform.tag = "Player";
            isOn = true;
            color.noReturn = true;
            return;
        }

        Vector3 dir = collision.transform.position - transform.position;
        if (dir.y < 0)
        {
            if ((collision.transform.tag == "Board" || collision.transform.tag == "Wall") && isJump == true)
            {
                return;
            }
        }

        else if (dir.y > 0)
        {
            if (collision.transform.tag == "Board" || collision.transform.tag == "Wall")
            {
                speed = 0;
            }
        }

        if (collision.transform.tag == "BreakWall" && isJump != true)
        {
            speed = 0.1f;
        }
    }
    /// <summary>
    /// Entering a Board or Wall trigger whose centre is below the boar counts as landing and allows
    /// jumping again.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if ((collision.transform.position - transform.position).y < 0)
        {
            if (collision.transform.tag == "Board" || collision.transform.tag == "Wall")
            {
                isJump = false;
            }
        }
    }
    /// <summary>
    /// Leaving any trigger freezes rotation. A "Player" leaving also halves speed and, if a rider
    /// is held, re-enables its PlayerMove and ejects it.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        Rigidbody2D rigi = GetComponent<Rigidbody2D>();
        rigi.constraints = RigidbodyConstraints2D.FreezeRotation;

        if (collision.transform.tag == "Player")
        {
            color.noReturn = false;
            speed = speed / 2;
            if(player == null)
            {
                return;
            }
            PlayerMove player1 = player.GetComponent<PlayerMove>();
            
            if (player1 == null)
                return;
            if (!player1.enabled)
                player1.enabled = true;

            OutOfControll();
        }
    }
    /// <summary>
    /// Undoes the mounting: unparents the rider, restores PlayerMove and a dynamic body, and clears
    /// player so FixedUpdate stops driving. The boar's collider becomes solid again.
    /// </summary>
    void OutOfControll()
    {
        color.noReturn = false;
        outPlayer = true;
        player.parent = null;
        PlayerMove player1 = player.GetComponent<PlayerMove>();
        player1.enabled = true;

        Rigidbody2D rigi = player.GetComponent<Rigidbody2D>();
        rigi.bodyType = RigidbodyType2D.Dynamic;

        player1.Jump(outJump, true);
        player1.AddForceX(outJump);

        player = null;
        thisColl.isTrigger = false;
        transform.tag = "Enemy";
    }
    /// <summary>
    /// Releases the rider's physics at once but keeps player and sets outPlayer. FixedUpdate then
    /// brakes to zero and finishes the release through OutOfControll.
    /// </summary>
    public void ChangeBlack()
    {
        if (player != null)
        {
            color.noReturn = false;
            outPlayer = true;

            player.parent = null;
            PlayerMove player1 = player.GetComponent<PlayerMove>();
            player1.enabled = true;

            Rigidbody2D rigi = player.GetComponent<Rigidbody2D>();
            rigi.bodyType = RigidbodyType2D.Dynamic;
            transform.tag = "Enemy";
        }
    }
}
