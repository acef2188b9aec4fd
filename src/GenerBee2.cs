/*
 * Keeps a stationary bee firing pooled BeeAttack shots at the player while the player is within
 * findRange. CheckPlayer runs after the firing step, so each Update fires using the range check
 * and player position from the previous frame.
 */
using UnityEngine;

public class GenerBee2 : BlackColor
{
    float timeCheck;

    public float attackTime;
    Animator thisAni;

    public float ballSpeed;
    public float findRange;

    bool isAttack;
    Vector2 target;
    SpriteRenderer thisRander;
    // Start is called before the first frame update
    void Start()
    {
        thisAni = GetComponent<Animator>();
        thisRander = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

        if (isAttack)
        {
            // The timer only runs in range and is not cleared on leaving it, so a later return
            // resumes from the partial count.
            timeCheck += Time.deltaTime;

            if (timeCheck >= attackTime)
            {
                thisAni.Play("Attack");
                GameObject ball = Singleton<ObjectPool>.Instance.PopFromPool("BeeAttack", null);
                ball.transform.position = transform.position;
                BeeAttack ballScript = ball.GetComponent<BeeAttack>();
                ballScript.speed = ballSpeed;
                // The shot is aimed and given its speed before it is activated.
                ballScript.Shoot(target);

                ball.SetActive(true);
                timeCheck = 0;
            }
        }

        CheckPlayer();
    }

    void CheckPlayer()
    {
        // The player is read from the PlayerStatus singleton on every frame.
        Transform player = PlayerStatus.instance.GetComponent<Transform>();
        target = player.position;

        float distanceTarget = Vector2.Distance(transform.position, target);

        if (distanceTarget <= findRange)
        {
            isAttack = true;
            CheckFlipX(target);
        }
        else
        {
            isAttack = false;
        }
    }


    void CheckFlipX(Vector3 target)
    {
        if (target.x + 0.1f >= transform.position.x)
        {
            thisRander.flipX = true;
        }
        else
        {
            thisRander.flipX = false;
        }
    }
    private void OnDisable()
    {
        // Disabling returns the bee to the Bee2 pool.
        Singleton<ObjectPool>.Instance.PushToPool("Bee2", gameObject, null);
    }
}
