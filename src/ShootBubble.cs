/*
 * Runs a jump attack. PlayPattern builds a quadratic Bezier from the boss's position to a point
 * jumpDis toward the player at y -18, with a control point jumpHeight above this object, and
 * Update moves the boss along it while isJump holds. During the jump a coroutine spawns a pooled
 * "Bullet3" bubble at the boss every 0.33 s. When not jumping, Update counts timer up to
 * shootCoolTime and raises canPlay. ReplayPattern restarts that wait, and StopPattern returns
 * tracked bubbles to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootBubble : MonoBehaviour
{
    public Stage4_Boss stage4_Boss;

    public bool canPlay;
    public float timer;
    public float shootCoolTime = 7f;
    public GameObject boss;
    public bool isJump;
    private Vector3 startPos, middlePos, endPos;
    public float jumpDis;
    public float jumpHeight;
    public float jumpSpeed = 1;
    private float time;
    private Transform playerTr;
    private float elapsedTime;
    private List<GameObject> bubbleBullet = new List<GameObject>();
    void Start()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
    }

    void Update()
    {

        if (isJump)
        {
            // time is the curve parameter, so with jumpSpeed 1 the boss reaches endPos after one
            // second (t = 1).
            time += Time.deltaTime * jumpSpeed;
            boss.transform.position = BezierCurve(time, startPos, middlePos, endPos);
        }
        else
        {
            // Once canPlay is raised the timer freezes until ReplayPattern clears it.
            if (canPlay) return;
            timer += Time.deltaTime;
            if (timer >= shootCoolTime)
            {
                canPlay = true;
                timer = 0;
            }
        }
    }

    public void StopPattern()
    {
        for (int i = 0; i < bubbleBullet.Count; i++)
        {
            Singleton<ObjectPool>.Instance.PushToPool("Bullet3", bubbleBullet[i]);
        }
        bubbleBullet.Clear();
    }

    public void ReplayPattern()
    {
        timer = 0;
        canPlay = false;
    }

    private IEnumerator SpawnBubble()
    {
        while (isJump)
        {
            GameObject bubble = Singleton<ObjectPool>.Instance.PopFromPool("Bullet3");
            // Each bubble gets its own speed in [0.6, 1.8), so the bubbles spread out as they
            // chase.
            bubble.GetComponent<BubbleCtrl>().speed = Random.Range(0.6f, 1.8f);
            bubble.transform.position = boss.transform.position;
            bubble.SetActive(true);

            bubbleBullet.Add(bubble);

            yield return new WaitForSeconds(0.33f);
        }
    }

    public void PlayPattern()
    {
        time = 0;
        // A player to the right of this object gives +jumpDis, so the jump lands toward the
        // player.
        float dir = playerTr.position.x - transform.position.x > 0 ? jumpDis : -jumpDis;
        startPos = boss.transform.position;
        endPos = new Vector2(transform.position.x + dir, -18);
        // The control point sits midway in x, for example start x 0 and end x 10 give x 5.
        middlePos = new Vector2((startPos.x + endPos.x) / 2, transform.position.y + jumpHeight);
        isJump = true;
        StartCoroutine(SpawnBubble());
    }

    private Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1)
    {
        return (1 - t) * p0 + t * p1;
    }
    /// <summary>
    /// Lerps p0 to p1 and p1 to p2, then lerps between those results; at t 0.5 this gives 0.25 p0 +
    /// 0.5 p1 + 0.25 p2.
    /// </summary>
    private Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        Vector3 q0 = BezierCurve(t, p0, p1);
        Vector3 q1 = BezierCurve(t, p1, p2);
        return BezierCurve(t, q0, q1);
    }
}
