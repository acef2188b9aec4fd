/*
 * A pooled swing projectile that gets a single push of direction*speed when enabled. On touching a
 * wall or floor it briefly makes its collider solid so physics can bounce it, and pushes again
 * with direction*bounceSpeed. When curHp reaches zero it disables its collider and turns white. It
 * returns to the pool once it is more than 30 units from its spawn point on either axis.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwingCtrl : EnemyObject
{
    public float speed;
    public int damage;
    public Vector2 direction;

    Collider2D col;
    Rigidbody2D rigid;

    float deletePosX;
    float deletePosY;

    public float bounceSpeed = 500.0f;

    public override void OnEnable()
    {
        base.OnEnable();
        col = GetComponent<Collider2D>();
        col.enabled = true;
        rigid = GetComponent<Rigidbody2D>();
        rigid.AddForce(direction * speed);

        curHp = maxHp;
        isDie = false;
        // The spawn position is the center of the 30-unit despawn box that Update checks.
        deletePosX = transform.position.x;
        deletePosY = transform.position.y;
    }

    protected override void Update()
    {
        if (transform.position.x < deletePosX - 30 || transform.position.x > deletePosX + 30 || transform.position.y < deletePosY - 30 || transform.position.y > deletePosY + 30)
        {
            ObjectPool.Instance.PushToPool("SwingObject", gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // White objects neither hurt the player nor bounce.
        if (isWhite)
        {
            return;
        }

        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
        }

        if (other.CompareTag("Wall")||other.CompareTag("Floor"))
        {
            StartCoroutine(OnOffTrigger());
            rigid.AddForce(direction * bounceSpeed);
        }
    }

    IEnumerator OnOffTrigger()
    {
        // For 0.03 seconds the collider is solid, so the wall contact can deflect it physically.
        col.isTrigger = false;
        yield return new WaitForSeconds(0.03f);
        col.isTrigger = true;
    }

    public override void Take_Damage(int damage)
    {
        if (isDie)
        {
            return;
        }

        base.Take_Damage(damage);
        // curHp is reduced here, and isDie stops Die from running more than once.
        curHp -= damage;

        if (curHp <= 0)
        {
            isDie = true;

            Die();
        }
    }

    public override void Die()
    {
        base.Die();
        HitBullet();
    }

    public void HitBullet()
    {
        // With the collider off, the object takes no more hits or trigger contacts.
        col.enabled = false;
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
    }
}
