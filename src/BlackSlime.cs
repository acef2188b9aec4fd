/*
 * Patrols the slime through points taken from its parent's children after the first, and speeds it
 * up while the player is within findRange, though it still heads for the next point rather than
 * the player. Each LateUpdate moves the slime first, then CheckPlayer sets the speed and
 * PatrolMonster picks the next point. SwichRender shows either this sprite or the first child's
 * sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackSlime : BlackColor
{
    public float moveSpeed;
    public float findRange;
    public float fastSpeed;
    private float currentSpeed;
    private List<Transform> movePoints;
    bool isFindPlayer;
    Vector3 target;
    Transform player;
    int index = 0;
    Animator thisAni;
    SpriteRenderer thisRender;
    SpriteRenderer childRender;
    ColorController thisColor;

    [HideInInspector]
    public bool isBlack;
    bool isWhite;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        movePoints = new List<Transform>();
        SetPoints();
        // Needs at least one patrol point, so the parent must have two or more children.
        target = movePoints[0].position;

        thisAni = GetComponent<Animator>();
        thisRender = GetComponent<SpriteRenderer>();
        thisColor = GetComponent<ColorController>();
        if (transform.childCount > 0)
        {
            childRender = transform.GetChild(0).GetComponent<SpriteRenderer>();
            // With no argument this shows the child sprite and hides this one.
            SwichRender();
        }
        thisAni.Play("Move");
        CheckFlipX();
    }
    private void LateUpdate()
    {
        if (thisColor.isDie)
        {
            return;
        }
        // On the first frame currentSpeed is still 0, because CheckPlayer sets it only after this
        // move.
        transform.position = Vector2.MoveTowards(transform.position, target, currentSpeed * Time.deltaTime);
        CheckPlayer();

        // isOn comes from BlackColor; while it holds, a white state set through SwichRender(true)
        // lasts only until this frame.
        if(isOn && isWhite && childRender != null)
        {
            SwichRender();
        }
    }

    void PatrolMonster()
    {
        float distance = Mathf.Abs(Vector2.Distance(transform.position, target));

        if (0.5f >= distance)
        {
            // Wraps to 0, so with three points the order is 0, 1, 2, 0.
            index++;
            if (index >= movePoints.Count)
            {
                index = 0;
            }
            target = movePoints[index].position;
            CheckFlipX();
        }
    }

    void CheckPlayer()
    {
        Vector3 target = player.position;

        float distanceTarget = Vector2.Distance(transform.position, target);

        if (distanceTarget <= findRange)
        {
            currentSpeed = fastSpeed;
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

        // Starts at 1, skipping the parent's first child.
        for (int i = 1; i < count; i++)
        {
            movePoints.Add(parent.GetChild(i));
        }
    }
    void CheckFlipX()
    {
        if (target.x > transform.position.x)
        {
            thisRender.flipX = true;
        }
        else
        {
            thisRender.flipX = false;
        }
    }

    public void SwichRender(bool White = false)
    {
        // When the ColorController is marked isEvil, the sprites stay as they are.
        if (!thisColor.isEvil)
        {
            thisRender.enabled = White;
            childRender.enabled = !White;
            isWhite = White;
            isBlack = !isWhite;
        }
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on the first enable, when thisAni is still null; later
        // enables restart the Move clip.
        if (thisAni != null)
        {
            thisAni.Play("Move");
        }
    }
}
