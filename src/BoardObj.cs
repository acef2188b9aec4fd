/*
 * Slides a platform back and forth along x or y around its start position when isMove is set.
 * moveBack inverts the direction.
 */
using UnityEngine;

public class BoardObj : MonoBehaviour
{
    public bool isMove;

    public bool moveX;

    public bool moveBack;

    [Range(-1,1)]
    public float moveSpeed;
    public float moveRange;
    private Vector2 centerPos;
    private Vector2 newPos;

    private void Start()
    {
        centerPos = transform.position;
    }
    private void Update()
    {
        if (isMove)
        {
            if(moveX)
            {
                MoveBoardX(moveBack);
            }
            else
            {
                MoveBoardY(moveBack);
            }
        }
    }
    void MoveBoardX(bool move)
    {
        newPos = transform.position;
        if(move == true)
        {
            // The step is per frame, not scaled by deltaTime, so the speed depends on frame rate.
            newPos.x -= moveSpeed;
        }
        else
        {
            newPos.x += moveSpeed;
        }
        transform.position = newPos;
        float dis = Vector2.Distance(centerPos, newPos);
        // Reverses only after passing the range, so it overshoots by up to one step. For example,
        // moveSpeed 0.5 and moveRange 2 reach 2.5 before turning.
        if(dis > moveRange)
        {
            moveSpeed *= -1;
        }
    }
    void MoveBoardY(bool move)
    {
        newPos = transform.position;
        if (move == true)
        {
            newPos.y -= moveSpeed;
        }
        else
        {
            newPos.y += moveSpeed;
        }
        transform.position = newPos;
        float dis = Vector2.Distance(centerPos, newPos);
        if (dis > moveRange)
        {
            moveSpeed *= -1;
        }
    }
}
