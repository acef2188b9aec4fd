/*
 * Ground spider that walks along x, pauses and turns on touching a "Wall" trigger, and on death
 * speeds off sideways before going back to the "SmallSpider2" pool. The y facing sets the walk
 * sign at enable, FlipDir keeps the two in step, and isMove lets other code, such as the
 * web-firing range, halt the walk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorSpiderCtrl : EnemyObject
{
    float dir;
    public float speed = 1;
    private Animator anim;
    public int damage = 20;
    public float waitTime = 0.5f;
    public bool isMove = true;
    Collider2D[] cols;
    public override void OnEnable()
    {
        anim = GetComponent<Animator>();
        cols = GetComponents<Collider2D>();
        for(int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = true;
		}

        base.OnEnable();
        isDie = false;
        isMove = true;
        GetComponent<Collider2D>().enabled = true;
        // A y rotation above 0, such as 180 for a mirrored spider, walks left (dir -1), while 0
        // walks right.
        dir = this.transform.eulerAngles.y > 0 ? -1 : 1;

    }
    protected override void Update()
    {
        if (isMove == false || isDie == true)
            return;
        this.transform.position += Vector3.right * dir * speed * Time.deltaTime;
    }
    public override void Take_Damage(int damage)
    {
        if (isDie == true)
        {
            return;
        }
        base.Take_Damage(damage);
        // Health is subtracted here after the base call; hits after death stop at the guard above,
        // so the death sequence starts once.
        curHp -= damage;
        if (curHp <= 0)
        {
            anim.Play("Death");
            isDie = true;
            StartCoroutine(DieStart());
        }
    }
    public IEnumerator DieStart()
    {
        base.Die();

        SpriteRenderer[] renders = GetComponentsInChildren<SpriteRenderer>();
        for(int i = 0; i < renders.Length; i++)
        {
            renders[i].color = new Color(255, 255, 255);
		}
        // Turning off every collider stops further hits and wall turns while it slides away.
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = false;
        }
        // Moves at 15 times the walk speed in its current direction until it is more than 15 units
        // from x = 0; with speed 1 that is 15 units per second.
        while (15 >= Mathf.Abs(transform.position.x))
        {
            transform.position += Vector3.right * dir * speed * Time.deltaTime * 15;
            yield return null;
        }

        Singleton<ObjectPool>.Instance.PushToPool("SmallSpider2", this.gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.CompareTag("Wall"))
        {
            StartCoroutine(FlipDir());
        }
    }
    IEnumerator FlipDir()
    {
        anim.Play("Idle");
        isMove = false;

        // The direction flips at once, while the facing is set from it only after the waitTime
        // pause.
        dir *= -1;

        yield return new WaitForSeconds(waitTime);
        // A spider killed during the wait keeps its death.
        if (isDie) yield break;

        float rotY = dir < 0 ? 180 : 0;
        transform.eulerAngles = new Vector3(0, rotY, 0);

        isMove = true;

        anim.Play("Move");
    }
}
