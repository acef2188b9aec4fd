/*
 * A pooled spider lowers on a rope for dropTime seconds, starts spinning, then falls until y
 * passes -10 and returns to the pool. Each Take_Damage sends it along a quadratic Bezier arc
 * toward a random side. After hitCount hits it dies, turns white and floats up, and a white spider
 * that touches the boss damages it. With canHit false the drop is mirrored upward and hits are
 * ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderDropCtrl : EnemyObject
{
    public float speed;
    public float dropSpeed;
    public float dropTime;
    public float endDisX;
    public float height;
    public float moveSpeed;
    public float upSpeed;
    public int count;

    /// <summary>
    /// Control points of the current bounce arc; Take_Damage sets them.
    /// </summary>
    Vector3 startPos;
    Vector3 middlePos;
    Vector3 endPos;

    Coroutine curCor;
    public bool isMove;
    /// <summary>
    /// Arc parameter, advanced by moveSpeed per second in Update; it is not clamped, so after 1 the
    /// spider keeps following the curve beyond endPos.
    /// </summary>
    float time;

    public int damage = 30;
    public int whiteDamage = 500;
    public int hitCount = 1;

    public bool canHit = true;


    public override void OnEnable()
    {
        time = 0;
        count = 0;
        curCor = null;
        isWhite = false;
        isMove = false;
        canHit = true;
        base.OnEnable();
        // Turning RotSpider on later in Spider runs its OnEnable, which starts the spin.
        GetComponent<RotSpider>().enabled = false;
    }

    public void PlayPattern()
    {
        curCor = StartCoroutine(Spider());
    }

    protected override void Update()
    {
        // White or unhittable spiders rise at upSpeed and are pooled once above y 20.
        if (isWhite||!canHit)
        {
            if(transform.position.y>20)
            {
                Destroy();
            }
            transform.position += Vector3.up * upSpeed * Time.deltaTime;
        }
        if (!isMove)
        {
            return;
        }

        // Out-of-range y during a bounce ends the spider.
        if (transform.position.y < -20 || transform.position.y > 20)
        {
                Destroy();
        }

        time += Time.deltaTime * moveSpeed;

        transform.position = BezierCurve(time, startPos, middlePos, endPos);
    }

    Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1)
    {
        return (1 - t) * p0 + t * p1;
    }

    /// <summary>
    /// Quadratic Bezier by repeated interpolation; at t = 0.5 with p0 (0,0), p1 (2,4), p2 (4,0), q0
    /// is (1,2), q1 is (3,2) and the result is (2,2).
    /// </summary>
    Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        Vector3 q0 = BezierCurve(t, p0, p1);
        Vector3 q1 = BezierCurve(t, p1, p2);

        return BezierCurve(t, q0, q1);
    }

    IEnumerator Spider()
    {
        float elapsedTime = 0;

        // The rope phase ends early if canHit turns false.
        while (elapsedTime <= dropTime && canHit)
        {
            transform.position -= Vector3.up * speed * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
        }
        yield return new WaitForSeconds(0.3f);
        GetComponent<RotSpider>().enabled = true;

        // Negating both y and dropSpeed for unhittable spiders reuses the same loop to move them
        // up until their y exceeds 10.
        float y = canHit ? transform.position.y : -transform.position.y;
        dropSpeed = canHit ? dropSpeed : -dropSpeed;
        while (y >= -10)
        {
            transform.position -= Vector3.up * dropSpeed * Time.deltaTime;
            yield return null;
            y = canHit ? transform.position.y : -transform.position.y;
        }
        Destroy();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only a dead, white spider that was hittable damages the boss, and it is used up on
        // contact; the player is hurt in either state.
        if (other.CompareTag("Boss") && isWhite && canHit)
        {
            other.GetComponent<Stage2_Boss>().Take_Damage(whiteDamage);
            Destroy();
        }
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
        }
    }

    /// <summary>
    /// Each hit raises count; base damage runs only for hits 1 to 3, hit 4 turns the sprite white,
    /// and reaching hitCount calls Die, so the default hitCount of 1 ends it on the first hit.
    /// </summary>
    public override void Take_Damage(int damage)
    {
        if (isWhite || !canHit)
        {
            return;
        }
        count++;
        if (count < 4)
        {
            base.Take_Damage(damage);
        }

        if (count == 4)
        {
            GetComponent<SpriteRenderer>().color = Color.white;
        }

        if (count >= hitCount)
        {
            Die();
            return;
        }

        time = 0;
        startPos = transform.position;

        // The flipped sign is stored back in the field, so each hit starts from the previous
        // direction.
        endDisX = (Random.Range(0f, 1f) > 0.5f) ? endDisX : -endDisX;

        // The arc ends endDisX to the side at y -7, with the middle control point halfway across
        // and height above the current position.
        endPos = new Vector3(transform.position.x + endDisX, -7);
        middlePos = new Vector3((startPos.x + endPos.x) / 2, transform.position.y + height);
        if (!isMove)
        {
            isMove = true;
        }
    }

    public override void Die()
    {
        base.Die();
        isWhite = true;
        isMove = false;
        // Stopping the descent leaves Update in charge, which floats the spider up because isWhite
        // is now set.
        StopCoroutine(curCor);
    }

    void Destroy()
    {
        GetComponent<RotSpider>().enabled = false;
        ObjectPool.Instance.PushToPool("DropSpider", gameObject);
    }
}
