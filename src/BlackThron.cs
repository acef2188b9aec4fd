/*
 * Patrols this enemy through points taken from its parent's children after the first. While the
 * player is within findRange, it retargets the player's position at fastSpeed. PatrolMonster sets
 * isAttack whenever the enemy is within 0.2 of its target, and LateUpdate then skips movement on
 * the next frame. An enemy that reaches the player therefore stays put.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackThron : BlackColor
{
    public float moveSpeed;
    public float findRange;
    public float fastSpeed;
    private float currentSpeed;
    private List<Transform> movePoints;
    Vector3 target;
    Transform player;
    int index = 0;
    Animator thisAni;
    SpriteRenderer thisRender;
    bool isAttack;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        movePoints = new List<Transform>();
        SetPoints();
        target = movePoints[0].position;
        thisAni = GetComponent<Animator>();
        thisRender = GetComponent<SpriteRenderer>();
        thisRender.color = Color.white;
        thisAni.Play("Move");
    }
    private void LateUpdate()
    {
        if (!isAttack)
        {
            transform.position = Vector2.MoveTowards(transform.position, target, currentSpeed * Time.deltaTime);
        }

        CheckPlayer();
    }

    void PatrolMonster()
    {
        float distance = Mathf.Abs(Vector2.Distance(transform.position, target));

        // Reaching a patrol point moves on to the next one. Reaching the player also swaps in a
        // patrol point, but CheckPlayer puts the player back on the next frame.
        if (0.2f >= distance)
        {
            index++;
            if (index >= movePoints.Count)
            {
                index = 0;
            }
            target = movePoints[index].position;
            if (!isAttack)
            {
                CheckFlipX();
            }

            isAttack = true;
        }
        else
        {
            isAttack = false;
        }
    }

    void CheckPlayer()
    {
        // This local hides the target field, so the field is written through this.target below.
        Vector3 target = player.position;

        float distanceTarget = Vector2.Distance(transform.position, target);

        if (distanceTarget <= findRange)
        {
            this.target = target;
            currentSpeed = fastSpeed;
            CheckFlipX();
        }
        else
        {
            currentSpeed = moveSpeed;
        }
        PatrolMonster();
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
    void CheckFlipX()
    {
        // The 0.1 margin counts a target just left of the enemy as right: target.x 4.95 against
        // position 5 gives 5.05 >= 5, so flipX is true.
        if (target.x + 0.1f >= transform.position.x)
        {
            thisRender.flipX = true;
        }
        else
        {
            thisRender.flipX = false;
        }
    }
    private void OnEnable()
    {
        if (thisRender != null)
        {
            thisRender.color = Color.white;
        }
        BoxCollider2D thisCol = GetComponent<BoxCollider2D>();
        if (thisCol != null)
        {
            // Each enable sets the collider to a trigger, and sets the tint to white as Start
            // does.
            thisCol.isTrigger = true;
        }
        if (thisAni != null)
        {
            thisAni.Play("Move");
        }
    }
}
