/*
 * Moves the player kinematically: FixedUpdate turns input into a step, applies its own gravity to
 * accel and writes transform.position directly. Raycasts in FloorCheck, TopCheck and WallCheck
 * clamp that step against solid colliders, snapping the player onto floors, under ceilings and out
 * of walls. Jump and the jump handlers set accel, and jumpUp keeps the floor check off early in a
 * rise. Rope, stun and knock-back flags, often set by other components, change which inputs count.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour {
    

    /// <summary>
    /// Index into slowRatio; the chosen ratio scales both run speed and jump power, so it must stay
    /// inside the array.
    /// </summary>
    public int slow;
    public float[] slowRatio;
    public float speedMagnification = 1f;
    public float jumpMagnification = 1f;
    /// <summary>
    /// Joystick dead zone: readings within plus or minus this value count as 0, and readings beyond
    /// it as a full 1 or -1.
    /// </summary>
    public float limitControll = 0.3f;
    /// <summary>
    /// Extra horizontal speed added every step; it persists until AddForceX changes it or
    /// WallHitCheck zeroes it on a wall hit.
    /// </summary>
    float forceX;
    public bool pause;

    public bool sturn;
    public bool knuckBack;

    Transform thisTransform;

    public float speed = 5f;
    /// <summary>
    /// Distance from the pivot down to the feet; Floor places the pivot this far above the ground
    /// hit.
    /// </summary>
    public float pivotHight = 1f;
    public float pivotWidth = 0.3f;
    public float gravity = 15f;
    public float jumpPower = 10f;
    public float ropeSpeed = 3f;

    /// <summary>
    /// Vertical speed in units per second. Positive rises; gravity lowers it every step, and ground
    /// or rope resets it to 0.
    /// </summary>
    float accel;

    AudioSource audio;
    public AudioClip groundAudio;
    public AudioClip runAudio;

    /// <summary>
    /// Set by a jump until accel falls to 1 or less; meanwhile FloorCheck is skipped, so the floor
    /// ray cannot pull the player back on takeoff.
    /// </summary>
    bool jumpUp;
    public bool doubleJump;
    public bool doubleJumpEnable = true;

    [HideInInspector]
    public bool ground;
    /// <summary>
    /// Landing-sound latch: Floor plays groundAudio only while this is false, and Jump clears it.
    /// </summary>
    bool gr;
    public Animator ani;
    public Joystick joystick;
    [HideInInspector]
    public bool rope;
    public float knuckBackSpeed = 1f;

    public void RunSound() {
        audio.clip = runAudio;
        audio.Play();
    }

    // Use this for initialization
    void Awake() {
        audio = GetComponent<AudioSource>();
        thisTransform = transform;
    }

    // Update is called once per frame
    void Update() {
        // Releasing jump caps accel at half of jumpPower, so a short press gives a lower jump;
        // jumpPower 10 caps the rise speed at 5.
        if (Input.GetButtonDown("Jump")) {
            Jump(jumpPower);
        }
        if (Input.GetButtonUp("Jump")) {
            if (accel > jumpPower * 0.5f) {
                accel = jumpPower * 0.5f;
            }
        }
    }

    public void JumpButtonDown() {
        Jump(jumpPower);
    }

    public void JumpButtonUp() {
        if (accel > jumpPower * 0.5f) {
            accel = jumpPower * 0.5f;
        }
    }

    // 점프
    public void Jump(float jumpPower, bool spring = false) {
        // 공중에 없거나, 2단 점프, 스프링에 걸리거나, 로프에 있을 때 할 수 없음
        if (!ground && ((doubleJump || !doubleJumpEnable) && (!rope && !spring)) || sturn || knuckBack) {
            // Refused when stunned or knocked back. Also refused when airborne off a rope with the
            // air jump spent or disabled, unless this is a spring call.
            return;
        }

        // A jump started in the air, not from a rope, uses up the single air jump.
        if (!ground && !rope) {
            doubleJump = true;     // 점프해서 공중에 있어도 더블점프 활성화
        }

        // Initial rise speed; jumpPower 10 with both ratios at 1 gives accel 10.
        accel = jumpPower * slowRatio[slow] * jumpMagnification;
        jumpUp = true;
        rope = false;
        // Clearing ground and rope keeps FixedUpdate from zeroing accel on this step.
        ground = false;
        gr = false;    // 바닥에 닿았는지 판정해주는 변수
        ani.SetBool("Rope", false);
        ani.speed = 1f;
    }

    public void AddForceX(float force) {    // 플레이어를 밀어버림 (슬라임 공격)
        forceX = force;
    }

    float HorizontalRow() {
        if(sturn || knuckBack) {    // 스턴이나 넉이 설정되있으면 컨트롤할 수 없음
            return 0f;
        }
        float value = joystick.Horizontal;  // 조이스틱 쓸 경우
        // With limitControll 0.3, a reading of 0.5 gives 1 and a reading of 0.2 gives 0.
        if(value > limitControll) {
            return 1; 
        } else if(value < -limitControll) {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Same snapping for vertical input, used for the rope; unlike HorizontalRow it ignores stun
    /// and knock-back.
    /// </summary>
    float VerticalRow() {
        if(joystick.Vertical > limitControll) {
            return 1;
        } else if(joystick.Vertical < -limitControll) {
            return -1;
        }
        return 0;
    }

    // 이동 구현
    private void FixedUpdate() {
        if(pause) {     // 포즈된 경우 이동 못함
            return;
        }

        // input
        float hor = sturn || knuckBack || rope ? 0 : Input.GetAxisRaw("Horizontal") + HorizontalRow();
        // hor adds the keyboard axis to the snapped joystick, so it ranges from -2 to 2; it is 0
        // while stunned, knocked back or on a rope.
        if(!sturn) {    // 스턴이 아니면 애니메이션 설정 (스턴 시 이동 안하므로)
            ani.SetFloat("speed.x", Mathf.Abs(hor));
        }

        // 이동방향에 따라 회전
        Quaternion roat = thisTransform.rotation;
        // Facing flips only when hor is exactly 1 or -1; SetEulerAngles takes radians, so PI turns
        // the player 180 degrees to face left.
        if(hor == 1) {
            roat.SetEulerAngles(0, 0, 0);
        } else if(hor == -1) {
            roat.SetEulerAngles(0, Mathf.PI, 0);
        }

        Vector3 movie = Vector3.zero;     // 실질적으로 이동하는 량을 저장함

        // 중력으로 감소
        accel -= gravity * Time.fixedDeltaTime;
        // With gravity 15 and a fixed step of 0.02, accel drops by 0.3 per step.
        if(accel <= 1f) {   // 어느정도 올라가는 구간이 지나면 올라가는 것을 끝냄 (FixedUpdate라 초기화 하는 순간에는 이미 초기값이 일고간 후)
            jumpUp = false;
        }

        // 로프에 매달리고 올라가지 않아야 floorCheck
        // 로프를 타고 올라갈 수 있음
        if (!jumpUp) {
            // On a rope the floor check runs only when the player is not climbing up, so pressing
            // up can carry the player past a floor.
            if(!rope || VerticalRow() + Input.GetAxisRaw("Vertical") <= 0) {
                FloorCheck();
            }
        }

        // Runs every step and zeroes accel when the head would reach a solid ceiling.
        TopCheck();

        if (ground || rope) {     // 땅에 있는경우 중력 초기화, 로프에 매달려있는 경우
            accel = 0f;
        }

        // 로프에 매달린 경우 애니메이션 속도 변경
        if(rope) {
            // With no vertical input, the rope animation stops at speed 0.
            ani.speed = Mathf.Abs(VerticalRow() + Input.GetAxisRaw("Vertical"));
        }

        // wall check(넉백된 경우 확인해야 하므로 퀄로 안함)
        if (!WallCheck(hor)) {
            movie.x = hor * speed * slowRatio[slow] * speedMagnification;   // 평범한 방향으로 이동 ( 2D 좌표계라서 Y는 안바뀜 )
        }
        movie.x += forceX;      // 플레이어를 며는 공격의 경우

        thisTransform.rotation = roat;

        // On a rope, vertical input times ropeSpeed is the climb speed, since accel is already 0
        // there.
        movie.y += accel + (rope ? (VerticalRow() + Input.GetAxisRaw("Vertical")) * ropeSpeed : 0);
        // The final move subtracts the facing direction times knuckBackSpeed during knock-back,
        // pushing the player backward, and scales the step by fixedDeltaTime.
        ani.SetFloat("speed.y", accel);

        // 실제 움직임
        thisTransform.position += (movie - roat * Vector3.right * (knuckBack ? knuckBackSpeed : 0f)) * Time.fixedDeltaTime;
    }

    /// <summary>
    /// Casts up over this step's rise, accel * dt. A solid hit puts the pivot 0.2 * pivotHight
    /// below the hit and stops the rise. A Block hit ends the loop.
    /// </summary>
    private void TopCheck() {
        RaycastHit2D[] hits = Physics2D.RaycastAll(thisTransform.position, Vector2.up, accel * Time.fixedDeltaTime, ~LayerMask.GetMask("Player"));
        foreach(RaycastHit2D hit in hits) {
            if (hit.collider.tag == "Block") {
                return;
            }
            if(hit.collider != null && !hit.collider.isTrigger) {
                Vector3 pos = thisTransform.position;
                pos.y = hit.point.y - pivotHight * 0.2f;
                thisTransform.position = pos;
                accel = 0f;
            }
        }
    }

    //바닥에 있는지 확인하는 함수
    private void FloorCheck() {
        // Rays at offsets -0.1, 0 and 0.1 along the facing axis; the || stops at the first ray
        // that lands, so only that ray snaps the player.
        ground = false;
        //블럭과 지면이 기울어진 곳이 있을 수도 있음으로 여러번 확인
        ground = Floor(-0.1f) || Floor(0f) || Floor(0.1f);
        // gr follows ground, so leaving the floor re-arms the landing sound.
        gr = ground;
    }

    //바닥에 있는지 확인하는 함수
    bool Floor(float pos) {
        // The ray starts 0.8 * pivotHight below the pivot and covers this step's fall plus 0.4 *
        // pivotHight; pivotHight 1, accel -10 and dt 0.02 give 0.6 units.
        RaycastHit2D[] hits = Physics2D.RaycastAll(thisTransform.position - Vector3.up * pivotHight * 0.8f + thisTransform.right * pos, Vector2.down, -accel * Time.fixedDeltaTime + pivotHight * 0.4f, ~LayerMask.GetMask("Player"));

        bool g = false;
        Vector2 point = Vector2.zero;
        Collider2D ch = null;
        foreach (RaycastHit2D hit in hits) {
            bool ga = false;
            ga = hit.collider != null && !hit.collider.isTrigger;
            if (ga) {
                if (hit.collider != null && !hit.collider.isTrigger) {
                    Vector2 p = hit.point;

                    // Keeps the solid hit nearest the pivot.
                    if (!g || Vector2.Distance(thisTransform.position, p) < Vector2.Distance(thisTransform.position, point)) {
                        point = p;
                        ch = hit.collider;
                        g = true;
                    }
                }
            }
        }
        if (g) {
            if (!gr) {
                gr = true;
                audio.PlayOneShot(groundAudio);
            }

            // Landing on a Block parents the player to it so the player rides along;
            // OnCollisionExit2D removes the parent.
            if(ch.tag == "Block") {
                thisTransform.SetParent(ch.transform);
            }
            
            // Puts the pivot pivotHight above the hit at the same x, and ends any rope hold and
            // air-jump use.
            point.x = thisTransform.position.x;
            point.y += pivotHight;
            thisTransform.position = point;
            rope = false;
            ani.SetBool("Rope", false);
            ani.speed = 1f;
            doubleJump = false;
        }
        return g;
    }

    // 벽체크
    private bool WallCheck(float hor) {
        float[] horAr = new float[2] { 1, -1 };
        // Two rays, at foot height and at the pivot, look along hor for pivotWidth plus one step
        // of travel; a hit on either blocks movement.
        bool h = false;
        //낮은 벽
        RaycastHit2D[] hits = Physics2D.RaycastAll(thisTransform.position - Vector3.up * pivotHight * 0.8f, Vector3.right * hor, pivotWidth + speed * Time.fixedDeltaTime, ~LayerMask.GetMask("Player"));
        h = WallHitCheck(hits, Vector2.right * pivotWidth * hor);  // 수직방향 벽 부딪힘 체크
        //큰 벽
        hits = Physics2D.RaycastAll(thisTransform.position, Vector3.right * hor, pivotWidth + speed * Time.fixedDeltaTime, ~LayerMask.GetMask("Player"));
        h = WallHitCheck(hits, Vector2.right * pivotWidth * hor) || h;  // 수직방향 벽 부딪힘 체크
        // Nine short rays each way, from the pivot down to 0.8 * pivotHight below it, push the
        // player out of walls on both sides; they do not change the result.
        foreach (float i in horAr) {
            //끼임
            for (int j = 0; j < 9; j++) {
                hits = Physics2D.RaycastAll(thisTransform.position - Vector3.up * pivotHight * 0.1f * j, Vector3.right * i, pivotWidth, ~LayerMask.GetMask("Player"));
                WallHitCheck(hits, Vector2.right * pivotWidth * i);
            }
        }
        return h;
    }

    // 벽 부딪힘 체크
    private bool WallHitCheck(RaycastHit2D[] hits, Vector2 posFromHit, bool hor = true) {
        // Skips triggers, Block colliders and colliders whose centre is on the far side from
        // posFromHit. Keeps the nearest hit point and zeroes forceX on any hit.
        bool r = false;
        Vector2 point = Vector2.zero;
        foreach (RaycastHit2D hit in hits) {
            bool g = false;
            g = hit.collider != null && !hit.collider.isTrigger && hit.collider.tag != "Block";
            
            if (g) {
                if (hit.collider.tag == "Block" || (hit.collider.transform.position.x - thisTransform.position.x) * posFromHit.x < 0) {
                    continue;
                }
                Vector2 hitPoint = hit.point;
                if (!r || Vector2.Distance(thisTransform.position, hitPoint) < Vector2.Distance(thisTransform.position, point)) {
                    point = hitPoint;
                }
                r = true;
                forceX = 0;
            }
        }
        // When the distance test passes, the pivot goes posFromHit back from the hit; a hit at x 5
        // with posFromHit (0.3, 0) gives x 4.7.
        if (r) {
            if(hor) {
                point.y = thisTransform.position.y;
            } else {
                point.x = thisTransform.position.x;
            }
            if(Vector3.Magnitude(point - (Vector2)thisTransform.position) < Vector3.Magnitude(point - posFromHit)) {
                thisTransform.position = point - posFromHit;
            }
        }

        return r;
    }

    // 크리쳐나 블럭에 사이에 끼인 경우 떨어지도록
    private void OnCollisionStay2D(Collision2D other) {
        // Counts only contacts whose normal is within 10 degrees of straight down, while rising
        // and not touching a Block. It then stops the rise, moves the player below the contact and
        // marks them grounded.
        ContactPoint2D[] contatPoints = other.contacts;
        foreach (ContactPoint2D p in contatPoints) {
            if (Mathf.Abs(Vector3.Angle(p.normal, -Vector3.up)) < 10f) {
                if (accel > 0 && other.gameObject.tag != "Block") {
                    accel = 0;
                    Vector2 point = p.point;
                    point.x = thisTransform.position.x;
                    point.y -= pivotHight * 0.4f;
                    thisTransform.position = point;
                    ground = true;
                }
            }
        }
    }

    // 로프
    private void OnTriggerStay2D(Collider2D other) {
        if (other.tag == "Rope") {
            // Grabbing needs up input; it centres the player on the rope's x and resets the air
            // jump.
            if(joystick.Vertical > 0.5f || Input.GetAxisRaw("Vertical") > 0) {
                Vector3 pos = thisTransform.position;
                pos.x = other.transform.position.x;
                thisTransform.position = pos;
                rope = true;
                doubleJump = false;
                ani.SetBool("Rope", true);
            }
        }
    }

    // 자식으로 가지고 있던 오브젝트 땠을 때 처리해줌
    private void OnCollisionExit2D(Collision2D other) {
        // Leaving any collision drops the parent; leaving a BigSaw freezes the whole Rigidbody2D,
        // while touching one frees only x movement.
        if(other.collider.tag == "BigSaw") {
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        }
        thisTransform.SetParent(null);
    }

    // 부모 처리만 해주면 안돌아가는 물체 돌때 돌아감
    private void OnCollisionEnter2D(Collision2D other) {
        if (other.collider.tag == "BigSaw") {
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        }
    }
}
