/*
 * Walking ink spider that moves along x and turns at walls. Killed by damage, it turns white,
 * disables its collider, plays "Explosion" and leaves a white explosion with heal set, which does
 * no damage, before returning to the "InkSpider" pool. The proximity blast is run instead by
 * InkExplosion through the public fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InkSpiderCtrl : EnemyObject
{
    float dir;
    public float speed = 1;
    public Animator anim;
    public int touchDamage = 2;
    public int explosionDamage = 35;
    public float waitTime = 0.5f;
    public bool isMove = true;
    public Collider2D explosionCol;
    /// <summary>
    /// cols, anim, isMove and explosionDamage are public because InkExplosion drives the proximity
    /// blast through them.
    /// </summary>
    public Collider2D[] cols;
    public override void OnEnable()
    {
        base.OnEnable();
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = true;
        }
        isDie = false;
        isMove = true;
        anim.Play("Move");
        GetComponent<Collider2D>().enabled = true;
        dir = this.transform.eulerAngles.y > 0 ? -1 : 1;
    }
    private void Update()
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
        curHp -= damage;
        if (curHp <= 0)
        {
            isDie = true;
            InkDie();
        }
    }
    public void InkDie()
    {
        Die();
        StartCoroutine(StartDie());
    }
    IEnumerator StartDie()
    {
        SpriteRenderer[] renders = GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].color = Color.white;
        }
        // Only the first Collider2D is disabled on this path, while the proximity blast turns off
        // every entry in cols.
        GetComponent<Collider2D>().enabled = false;  
        yield return new WaitForSeconds(0.3f);
        anim.Play("Explosion");
        yield return new WaitForSeconds(0.3f);
        GameObject exp = Singleton<ObjectPool>.Instance.PopFromPool("Explosion");
        exp.transform.position = this.transform.position;
        exp.GetComponent<SpriteRenderer>().color = Color.white;
        // With heal set, ExplosionCtrl logs instead of damaging, so no explosionDamage is set
        // here; the white color marks this kind.
        exp.GetComponent<ExplosionCtrl>().heal = true;
        exp.SetActive(true);
        Singleton<ObjectPool>.Instance.PushToPool("InkSpider", this.gameObject);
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
        isMove = false;
        
        dir *= -1;
        anim.Play("Idle");
        yield return new WaitForSeconds(waitTime);

        // Update's isDie check keeps a spider killed during the pause from walking, even though
        // isMove turns true again.
        float rotY = dir < 0 ? 180 : 0;
        transform.eulerAngles = new Vector3(0, rotY, 0);

        isMove = true;

        anim.Play("Move");
    }
}
