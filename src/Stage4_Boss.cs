/*
 * Drives the stage 4 boss on top of EnemyObject. While it walks and no pattern runs, it moves
 * sideways and Phase1_Select starts the first ready pattern; onPattern prevents overlap until
 * EndPattern clears it. Take_Damage updates the HP bar and starts a rage sequence when HP falls
 * below the current phaseHP_Key fraction. In phase 2 it switches to ink form after every 200
 * damage, and at zero HP it hands off to Stage4_Boss_Anim for the ending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage4_Boss : EnemyObject
{
    [Space(20f)]
    [Header("Boss Info")]
    public float[] phaseHP_Key;
    public int   damage;
    public bool  poisonDamage;
    public float patternTerm;
    public int   phaseCount;
    public int   inkFormCount;

    [Space(20f)]
    [Header("Boss Status")]
    public bool onPattern;
    public bool onRage;
    public bool isMove;
    public bool isJump;
    public bool isInkForm;

    [Space(20f)]
    [Header("Boss Component")]
    public Image      hpBarImage;
    public Animator   boss_Anim;
    public CameraShake cameraShake;
    public GameObject body;
    public GameObject head;
    public GameObject arm;
    public GameObject rightArm;
    public Collider2D jumpCol;
    public Collider2D defaultCol;
    public GameObject wing;
    public GameObject inkForm;
    public AudioSource audioSource;
    public AudioClip alarmSound;

    [Space(20f)]
    [Header("Boss Component")]
    public Phase1_Shoot   phase1_Shoot;
    public ShootBubble    shootBubble;
    public HaSuInSpawn    haSuInSpawn;
    public Stage4_Boss_Anim stage4_Boss_Anim;
    public GameObject hpBar;

    public float speed = 1f;
    private float dir = -1f;
    public float degree = 45f;
    public float shakeAmount = 0.2f;
    public float shakeTimer  = 1.3f;
    public float headRotSpeed = 1f;
    public int   touchDamage = 10;

    public int patternCount;

    private Transform playerTr;
    public GameObject player;
    private Rigidbody2D rigid;

    public int count;
    public int loseHp;

    private Renderer ren;

    protected override void Start()
    {
        player = GameObject.FindWithTag("Player");
        playerTr = player.transform;
        ren = GetComponent<Renderer>();
        rigid = GetComponent<Rigidbody2D>();
    }

    protected override void Update()
    {
        if (isTest && Input.GetKeyDown(KeyCode.E))
        {
            Take_Damage(300);
        }

        // Checked after the E key so the debug damage on a test boss still applies, but
        // Take_Damage itself ignores hits once isDie is set.
        if(isDie) return;

        // The boss neither walks nor picks a new pattern while it is jumping, running a pattern,
        // in ink form, or has isMove false.
        if(isJump) return;

        if(!isMove || onPattern || isInkForm) return;

        transform.Translate(dir * speed * Time.deltaTime, 0, 0);

        Phase1_Select();
    }

    public void Phase1_Select() 
    {
        // During rage the rage sequence is tried instead. Stage4_RagePattern returns at once if a
        // pattern or ink form is active.
        if (onRage) 
        {
            Stage4_RagePattern();
            return;
        }

        if(onPattern) return;
        
        // Set before the checks so that any pattern started here is guarded. It is cleared again
        // at the end if no component is ready.
        onPattern = true;
        
        // Priority order is HaSuIn spawn, then bubble jump, then arm shot. Only the first
        // component with canPlay set runs.
        if (haSuInSpawn.canPlay) 
        {
            onPattern = true;
            boss_Anim.Play("Boss_Idle");
            arm.SetActive(true);
            Play_Hasuin();
            return;
        }

        if (shootBubble.canPlay)
        {
            onPattern = true;
            head.SetActive(false);
            arm.SetActive(false);
            // Here the bubble pattern only starts the crouch animation. JumpStart later calls
            // shootBubble.PlayPattern and swaps the colliders.
            boss_Anim.Play("Boss_Crouch");
            return;
        }

        if (phase1_Shoot.canPlay)
        {
            onPattern = true;
            boss_Anim.Play("Boss_Idle");
            arm.SetActive(true);
            arm.transform.eulerAngles = new Vector3(0, 0, 90);
            phase1_Shoot.PlayPattern();
            return;
        }

        onPattern = false;
    }

    private void End_Anim() 
    {
        isMove = true;
        EndPattern();
    }

    public void Phase1_EndShoot() 
    {
        arm.SetActive(false);
        EndPattern();
    }

    private void Play_Hasuin() => StartCoroutine(Hasuin_Start());

    IEnumerator Hasuin_Start() 
    {
        audioSource.PlayOneShot(alarmSound);
        wing.SetActive(true);
        wing.GetComponent<Animator>().Play("RageWing");
        yield return new WaitForSeconds(1.5f);
        haSuInSpawn.PlayPattern();
        wing.SetActive(false);
    }

    
    private void End_Jump() 
    {
        isJump = false;
        shootBubble.isJump = false;
        shootBubble.canPlay = false;
        head.SetActive(true);
        jumpCol.enabled = false;
        defaultCol.enabled = true;
        EndPattern();
        count = 0;
    }

    public void EndPattern() 
    {
        boss_Anim.Play("Boss_Walk");
        onPattern = false;
    }
    
    public void PlayerDirectionCheck() //플레이어 위치에 따른 보스의 각도 전환
    {
        // Faces the player: y rotation is 180 when the player is to the right and 0 otherwise.
        // Since dir is -1 and Translate works in local space, rotation 0 walks left.
        float y = playerTr.position.x - transform.position.x > 0 ? 180f : 0f;
        transform.eulerAngles = new Vector3(0, y);
    }

    private void JumpStart() 
    {
        isJump = true;
        shootBubble.PlayPattern();
        defaultCol.enabled = false;
        // The jump collider turns on 0.5 seconds after the default one turns off, so for that half
        // second neither is enabled.
        StartCoroutine(JumpColSync());
    }

    IEnumerator JumpColSync() 
    {
        yield return new WaitForSeconds(0.5f);
        jumpCol.enabled = true;
    }

    public override void Take_Damage(int damage) 
    {
        if (isDie || onRage || isInkForm) //죽거나, 분노상태거나, 잉크폼 상태면
        {
        return;
        }
        
        base.Take_Damage(damage);
        curHp -= damage;
        // After the base call, curHp is reduced and the bar fill becomes curHp over maxHp; for
        // example, 450 of 1000 gives 0.45.
        hpBarImage.fillAmount =(float)curHp / (float)maxHp;

        //잉크폼 체력
        if(phaseCount==2){
        // Damage builds up only while phaseCount is 2. At 200 or more the boss enters ink form,
        // and Take_Damage ignores hits until JumpInkBall clears isInkForm.
        loseHp += damage;
        if (loseHp >= 200) 
        {
            inkFormCount++;
            isInkForm = true;
            Change_InkForm();
        }
        }
        //죽었을 경우
        if (curHp <=0)
        {
            isDie = true;
            Debug.Log("Die");
            Stage4_Die();
            return;
        }
        //페이즈 키 배열의 길이가 보스 위상 수보다 작으면 반환
        if(phaseHP_Key.Length < phaseCount) 
        {
            return;
        }
        //안 죽은 상황에서 체력이 특정 값보다 많이 까였다면
        if(curHp < maxHp * phaseHP_Key[phaseCount-1]) 
        {
            onRage = true;
            phaseCount++;
            Stage4_RagePattern();
        }
    }

    private void Stage4_Die() 
    {
        hpBar.GetComponent<HpBarMoveCtrl>().HideHpBar();
        SoundMgr.Instance.Destroy();
        player.GetComponent<PlayerStatus>().invincibility = true;
        haSuInSpawn.StopPattern();
        stage4_Boss_Anim.Start_EndScene();
    }

    private void Change_InkForm()
    {
        loseHp = 0; //누적 제거
        head.SetActive(false);
        arm.SetActive(false);
        defaultCol.enabled = false;
        boss_Anim.Play("InkForm");
    }

    private void InkFormSync() 
    {
        // Hides the boss renderer while inkForm rises from y -4.5 at 1.2 units per second. After
        // it passes -3.45, about 0.9 seconds later, InkFormCtrl.Start_Term takes over.
        ren.enabled = false;
        StartCoroutine(InkFormShow());
    }

    IEnumerator InkFormShow() 
    {
        inkForm.transform.position = new Vector3(transform.position.x, -4.5f, transform.position.z);
        inkForm.SetActive(true);

        while (inkForm.transform.position.y<= -3.4500f) 
        {
            inkForm.transform.position += Vector3.up * 1.2f * Time.deltaTime;
            yield return null;
        }
        inkForm.GetComponent<InkFormCtrl>().Start_Term();
    }

    //잉크폼 상태에서의 패턴 끝
    public void End_InkForm() 
    {
        ren.enabled = true;
        float randDir = Random.Range(-4f, 4f);
        transform.position =  new Vector2(randDir,-4.8f);
        boss_Anim.Play("InkBall");
        inkForm.SetActive(false);
    }

    private void InkBallPattern() 
    {
        StartCoroutine(JumpInkBall());
    }

    IEnumerator JumpInkBall() 
    {
        float elapsedTimer = 0f;

        // Follows a quadratic Bezier from the current spot, through a control point 10 units up,
        // toward y -15 up to 10 units to either side. The loop stops after about 0.5 s with t near
        // 0.3, partway along the curve.
        Vector3 startPos = transform.position;
        Vector2 endPos = new Vector2(startPos.x + Random.Range(-10f, 10f), -15f);
        Vector2 middlePos = new Vector2((startPos.x + endPos.x) / 2, transform.position.y + 10f); 

        float time = 0f;

        while (elapsedTimer <= 0.5f) 
        {
            time += Time.deltaTime * 0.6f;

            transform.position = BezierCurve(time, startPos, middlePos, endPos);        

            yield return null;
            elapsedTimer += Time.deltaTime;
        }

        yield return new WaitForSeconds(0.5f);
        // Fires 5 + inkFormCount rings, half a second apart. Each ring has 360/degree bullets (8
        // at the default 45), and even-numbered rings are turned 15 degrees so rings interleave.
        for (int i = 0; i <5 + inkFormCount; ++i) 
        {

            for (int j =0; j <360/degree; j++)
            {
                float offset =  i % 2 == 0 ? 15f : 0;

                var bullet = ObjectPool.Instance.PopFromPool("Bullet1");
                bullet.transform.position = transform.position + new Vector3(0, 1);
                bullet.transform.eulerAngles = Vector3.zero;
                bullet.GetComponent<BossBullet>().speed = 7.5f;
                bullet.transform.Rotate(0, 0, degree * j + offset);
                bullet.SetActive(true);

            }
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(1.5f);
        boss_Anim.Play("Boss_Idle");
        head.SetActive(true);
        arm.SetActive(true);
        defaultCol.enabled = true;

        // Moves back to y -3.92 at 6 units per second. MoveTowards lands exactly on the target,
        // which ends the loop.
        while (transform.position.y != -3.92f) 
        {
            this.transform.position = Vector2.MoveTowards(this.transform.position,new Vector2(this.transform.position.x,-3.92f), 6f * Time.deltaTime);
            yield return null;
        }

        yield return new WaitForSeconds(0.5f); //재빨리 끝나는건 이상해보여서
        isInkForm = false;
        EndPattern();
    }

    #region 베지어 곡선
    /// <summary>
    /// Linear interpolation: t 0 gives p0, t 1 gives p1, and t 0.5 gives the midpoint.
    /// </summary>
    private Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1) 
    {
        return (1 - t) * p0 + (t) * p1;
    }

    /// <summary>
    /// Quadratic Bezier built by interpolating twice. At t 0.5 with p0 (0,0), p1 (0,10) and p2
    /// (4,-15), it gives (1, 1.25).
    /// </summary>
    private Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1, Vector3 p2) 
    {
        Vector3 p10 = BezierCurve(t, p0, p1);
        Vector3 p11 = BezierCurve(t, p1, p2);
        return BezierCurve(t, p10, p11);
    }

    #endregion

    private void Stage4_RagePattern()
    {
        if (onPattern || isInkForm) return;
        // phaseCount 2 plays RageWing and 3 plays RageWing2, which also re-enables haSuInSpawn.
        // Other values start nothing.
        switch (phaseCount)
        {
            case 2:
                StartCoroutine(RageWing());
                break;
            case 3: 
                StartCoroutine(RageWing2());
                break;
        }
    }

    IEnumerator RageWing() 
    {
        isMove = false;
        audioSource.PlayOneShot(alarmSound);

        wing.SetActive(true);
        wing.GetComponent<Animator>().Play("RageWing");
        //일정 시간이 지나면 서너줄의 속도를 올림
        yield return new WaitForSeconds(1.5f);
        // After the 1.5 second wing display, the shot and bubble cooldowns become 1.5 and 5
        // seconds and both patterns restart. Clearing onRage lets Take_Damage count hits again.
        phase1_Shoot.shootCoolTime = 1.5f;
        shootBubble.shootCoolTime = 5f;

        phase1_Shoot.ReplayPattern();
        shootBubble.ReplayPattern();
        onRage = false;
        isMove = true;
        wing.SetActive(false);
    }

    IEnumerator RageWing2() 
    {
        isMove = false;
        audioSource.PlayOneShot(alarmSound);

        wing.SetActive(true);
        wing.GetComponent<Animator>().Play("RageWing");
        //일정 시간이 지나면 서너줄의 속도를 올림
        yield return new WaitForSeconds(1.5f);
        phase1_Shoot.shootCoolTime = 1.5f;
        shootBubble.shootCoolTime = 5f;

        phase1_Shoot.ReplayPattern();
        shootBubble.ReplayPattern();
        haSuInSpawn.enabled = true;
        onRage = false;
        isMove = true;
        wing.SetActive(false);

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(touchDamage,true);
        }

        if (other.tag.Equals("Wall")) 
        {
            // Hitting a wall flips the y rotation, which reverses the walking direction.
            float y = transform.eulerAngles.y == 0 ? 180f : 0f;
            transform.eulerAngles = new Vector3(0, y);
        }

        if (other.tag.Equals("Floor")) 
        {
            if (!isJump && count > 1) 
            {
                count++;
                return;
            }
            End_Jump();
        }
    }
}
