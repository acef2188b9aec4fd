/*
 * Moves a robot along patrol points taken from its parent's children after the first. When the
 * player is within findRange and within 20 degrees of level, it stops and fires a burst of three
 * pooled Cannon shots 0.2 seconds apart. CheckPlayer does the detection and patrol step each
 * LateUpdate. While isFind holds it returns at once, so the burst runs to the end at the player
 * position stored on detection. After a burst the robot checks again, and if it still sees the
 * player it waits attackTime before the next burst.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Robot1Move : BlackColor
{
    public float moveSpeed;
    public float findRange;
    public GameObject attack;
    private List<Transform> movePoints;
    Vector2 target;
    Vector2 attackTarget;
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

    bool isAttack;

    SoundController thisAudio;

    // Start is called before the first frame update
    void Start()
    {
        thisAudio = GetComponent<SoundController>();

        player = GameObject.FindGameObjectWithTag("Player").transform;
        movePoints = new List<Transform>();
        SetPoints();
        target = movePoints[0].position;
        thisAni = GetComponent<Animator>();
        thisColor = GetComponent<ColorController>();
        thisAni.Play("Move");
        CheckFlipX(target);
        // Starting at attackTime lets the first burst begin on the frame the player is found.
        timeCheck = attackTime;
    }

    private void LateUpdate()
    {
        if (thisColor.isDie)
        {
            return;
        }
        CheckPlayer();
        if (isFind)
        {
            // Turns to the player only on the first frame of a burst; isAttack, set next, makes
            // CheckFlipX return early until the burst ends.
            CheckFlipX(attackTarget);
            isAttack = true;

            timeCheck += Time.deltaTime;

            if (timeCheck >= attackTime)
            {
                thisAni.Play("Attack");
                checkRe += Time.deltaTime;
                

                if (checkRe >= reAttackTime)
                {
                    GameObject ball = Singleton<ObjectPool>.Instance.PopFromPool("Cannon", null);
                    thisAudio.PlaySound("GunFire2");
                    Vector3 pos = attack.transform.position;
                    // Each shot leaves from up to 0.2 above or below the attack point.
                    pos.y = Random.Range(pos.y - 0.2f, pos.y + 0.2f);
                    ball.transform.position = pos;
                    Cannon ballScript = ball.GetComponent<Cannon>();
                    ballScript.speed = ballSpeed;
                    ballScript.player = attackTarget;

                    ball.SetActive(true);
                    checkRe = 0;
                    count++;

                    if (count >= 3)
                    {
                        // Clearing timeCheck to 0 here, rather than setting it to attackTime, is
                        // what makes the next burst wait.
                        timeCheck = 0;
                        count = 0;
                        isFind = false;
                        isAttack = false;
                    }
                }
            }
        }
        else
        {
            if (transform.rotation.y == 180)
            {
                transform.Translate(Vector2.left * moveSpeed * Time.deltaTime);
            }
            else
            {
                transform.Translate(Vector2.right * moveSpeed * Time.deltaTime);
            }
        }
    }

    IEnumerator Attack()
    {
        yield return new WaitForSeconds(1f);
    }
    void PatrolMonster()
    {
        // Only the x distance is compared, within 0.1, as patrol movement is a horizontal
        // Translate.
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
        if (isFind)
        {
            return;
        }

        Vector3 target = player.position;

        float distanceTarget = Vector2.Distance(transform.position, target);

        Vector3 dir = Vector3.Normalize(target - transform.position);

        float rotZ = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        // Atan2 gives -180 to 180 degrees, and these ranges keep angles within 20 of straight
        // right or straight left. A player 3 right and 1 up is at about 18 degrees and is found;
        // one 1 right and 1 up is at 45 and is not.
        if (distanceTarget <= findRange && (rotZ >= -20 && rotZ <= 20 || rotZ >= 160 && rotZ <= 180 || rotZ <= -160 && rotZ >= -180))
        {
            CheckFlipX(this.target);
            attackTarget = target;
            isFind = true;
        }
        else
        {
            thisAni.Play("Move");
            isFind = false;
            timeCheck = attackTime;
        }

        if (!isFind)
        {
            CheckFlipX(this.target);
            PatrolMonster();
        }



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
        if (isAttack)
        {
            return;
        }
        if (target.x > transform.position.x)
        {
            Quaternion rot = transform.rotation;
            // Facing is kept by writing 0 or 180 straight into the y component of the rotation.
            rot.y = 0f;
            transform.rotation = rot;

        }
        else
        {
            Quaternion rot = transform.rotation;
            rot.y = 180f;
            transform.rotation = rot;
        }
    }

    private void OnEnable()
    {
        if (thisAni != null)
        {
            thisAni.Play("Move");
        }
    }
}
