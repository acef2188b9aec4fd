/*
 * Drives a robot through three modes chosen in LateUpdate: patrol along points from its parent's
 * children after the first, bursts of three pooled Cannon shots, and a dash. A player within
 * findRange and within 20 degrees of level starts a burst. A player outside findRange but within
 * attackRange starts a dash, which waits a second, pushes the Rigidbody2D along the facing and
 * ends near the current patrol point. StopStop then halts the body, holds the robot still for a
 * second and leaves isFind set, so a burst follows the dash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Robot2Move : BlackColor
{
    public float moveSpeed;
    public float findRange;
    public float attackRange;
    public int ballDamage;
    public int attackDamage;
    public float fastSpeed;
    public GameObject attack;
    Vector2 attackTarget;
    private List<Transform> movePoints;
    Vector2 target;
    Transform player;
    int index = 0;
    Animator thisAni;
    ColorController thisColor;
    bool isFind;

    float timeCheck;
    public float attackTime;

    float reAttackTime = 0.2f;
    float checkRe;
    int count;

    public float ballSpeed;

    bool goAttack;

    Rigidbody2D thisRigid;

    bool isAttack;
    bool isRight;
    SoundController thisAudio;
    void Start()
    {
        thisRigid = GetComponent<Rigidbody2D>();

        KnuckBackDamage damage = GetComponent<KnuckBackDamage>();
        // Requires a KnuckBackDamage on the same object, whose contact damage becomes
        // attackDamage.
        damage.damage = attackDamage;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        movePoints = new List<Transform>();
        SetPoints();


        target = movePoints[0].position;
        thisAni = GetComponent<Animator>();
        thisColor = GetComponent<ColorController>();
        thisAni.Play("Move");
        CheckFlipX(target);
        // The attack object is shown only during a burst.
        attack.SetActive(false);

        thisAudio = GetComponent<SoundController>();



    }

    private void LateUpdate()
    {
        if (thisColor.isDie)
        {
            return;
        }
        CheckPlayer();
      
        // During StopStop's second, isFind and goAttack are both true, so none of these branches
        // runs and the robot stands still.
        if(isFind&&!goAttack)
        {
            CheckFlipX(attackTarget);
            AttackRobot();
        }
        else if(goAttack&&!isFind)
        {
            // target here is a patrol point, so the dash ends within 1 unit, along x, of that
            // point.
            float distance = Mathf.Abs(transform.position.x - target.x);

            if (distance <= 1f)
            {
                // StopAllCoroutines drops a GoGo still waiting to push. StopStop then sets isFind,
                // so this branch stops matching and runs only once.
                StopAllCoroutines();
                CheckFlipX(player.position);
                StartCoroutine(StopStop());
            }
        }
        else if(!isRight&&!goAttack)
        {
               // Turned half about y, so local left would be the world's right.
               transform.Translate(Vector2.left * moveSpeed * Time.deltaTime, Space.World);
        }
        else if(isRight&&!goAttack)
        {
            transform.Translate(Vector2.right * moveSpeed * Time.deltaTime);
        }
    }

    void AttackRobot()
    {
        timeCheck += Time.deltaTime;

        if (timeCheck >= attackTime)
        {
            thisAni.Play("Idle");
            attack.SetActive(true);
            checkRe += Time.deltaTime;


            if (checkRe >= reAttackTime)
            {
                GameObject ball = Singleton<ObjectPool>.Instance.PopFromPool("Cannon", null);
                thisAudio.PlaySound("GunFire2");
                Vector3 pos = attack.transform.position;

                pos.y = Random.Range(pos.y - 0.2f, pos.y + 0.2f);
                ball.transform.position = pos;

                Cannon ballScript = ball.GetComponent<Cannon>();

                ballScript.speed = ballSpeed;
                ballScript.player = attackTarget;

                ball.SetActive(true);
                checkRe = 0;
                count++;
            }
            // The count check sits outside the shot block, and a burst ends on the frame of its
            // third shot, which also hides the attack object.
            if (count >= 3)
            {
                timeCheck = 0;
                count = 0;
                isFind = false;
                isAttack = false;
                attack.SetActive(false);
            }
        }

      
    }

    void PatrolMonster()
    {
        float distance = Mathf.Abs(transform.position.x - target.x);

        if (0.1f >= distance)
        {
            index++;
            if (index >= movePoints.Count)
            {
                index = 0;
            }
            target = movePoints[index].position;
            CheckFlipX(target);
        }
    }

    void CheckPlayer()
    {
        // While isFind holds this returns before PatrolMonster, so a burst is not interrupted by
        // patrol or range checks.
        if(isFind)
        {
            return;
        }


        float distanceTarget = Vector2.Distance(transform.position, player.position);

        Vector3 dir = Vector3.Normalize(player.position - transform.position);

        float rotZ = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        bool inAngle = rotZ >= -20 && rotZ <= 20 || rotZ >= 160 && rotZ <= 180 || rotZ <= -160 && rotZ >= -180;

        // A player within findRange starts a burst only when no dash is under way; otherwise the
        // attackRange test below decides.
        if (distanceTarget <= findRange&&!goAttack&&inAngle)
        {
            attackTarget = player.position;
            isFind = true;
        }
        else if(distanceTarget<=attackRange&&inAngle)
        {
            // A dash under way keeps going and is not started again.
            if(!goAttack)
                GoAttack();
        }
        else
        {
            // When the player is out of reach or out of angle, the robot goes back to patrolling
            // toward its current point and both flags are cleared.
            target = movePoints[index].position;
            isFind = false;
            goAttack = false;
        }

        if(!isFind&&goAttack)
        {
            CheckFlipX(target);
        }

        PatrolMonster();
    }

    void GoAttack()
    {
        StartCoroutine(GoGo());
    }

    IEnumerator GoGo()
    {
        thisAni.Play("Move");
        thisAudio.PlaySound("DashCharge");
        goAttack = true;
        isFind = false;
        CheckFlipX(player.position);
        // The force comes after a one-second wait, and its sign follows isRight as set by the
        // CheckFlipX call just above.
        yield return new WaitForSeconds(1f);

        if (isRight)
        {
            thisRigid.AddForce(new Vector2(fastSpeed*10, 0));
        }
        else
        {
            thisRigid.AddForce(new Vector2(-fastSpeed * 10, 0));
        }
    }

    IEnumerator StopStop()
    {
        thisRigid.velocity = Vector2.zero;
        thisRigid.angularVelocity = 0;
        isFind = true;
        isAttack = false;
        attackTarget = player.position;
        yield return new WaitForSeconds(1f);
        goAttack = false;
        // After the wait the robot heads for its current patrol point again, and isFind stays set
        // until the next burst ends.
        target = movePoints[index].position;

    }
    void SetPoints()
    {
        Transform parent = transform.parent;
        int count = parent.childCount;

        for (int i = 1; i < count; i++)
        {
            movePoints.Add(parent.GetChild(i));
        }
    }
    void CheckFlipX(Vector2 target)
    {
        if(isAttack)
        {
            return;
        }

        if(target.x> transform.position.x)
        {
            // isRight also picks the patrol direction in LateUpdate and the dash direction in
            // GoGo.
            isRight = true;
            Quaternion rot = transform.rotation;
            rot.eulerAngles = new Vector3(rot.eulerAngles.x, 0f, rot.eulerAngles.z);
            transform.rotation = rot;

        }
        else
        {
            isRight = false;
            Quaternion rot = transform.rotation;
            rot.eulerAngles = new Vector3(rot.eulerAngles.x, 180f, rot.eulerAngles.z);
            transform.rotation = rot;
        }
    }

    public void ChildFalse(bool isDie)
    {
        Transform trans = transform.GetChild(0);
        trans.gameObject.SetActive(isDie);
    }

    private void OnEnable()
    {
        if (thisAni != null)
        {
            thisAni.Play("Idle");
        }
        // Requires at least one child; each enable shows it again, undoing ChildFalse(false).
        Transform trans = transform.GetChild(0);
        trans.gameObject.SetActive(true);
    }
}
