/*
 * A pooled tower that hurts the player on contact. Once curHp reaches zero it sinks at speed until
 * it is 10 units below its enable height, then returns to the pool as Top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TopCtrl : EnemyObject
{

    public int damage;
    public float speed;

    private float originPosY;

    public override void OnEnable()
    {
        // Recorded before TailTower raises the tower, so the sink target is 10 units below the
        // spawn height.
        originPosY = transform.position.y - 10;
        base.OnEnable();
        curHp = maxHp;
        isDie = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
        }
        
    }

    public override void Take_Damage(int damage)
    {
        if (isDie)
        {
            return;
        }

        base.Take_Damage(damage);
        curHp -= damage;

        if (curHp <= 0)
        {
            // isDie blocks further damage and repeat deaths while the tower sinks.
            isDie = true;

            Die();
        }
    }

    /// <summary>
    /// Overrides Die without calling base.Die, so the only effect is the sinking.
    /// </summary>
    public override void Die()
    {
        StartCoroutine(FallingTower());
    }

    IEnumerator FallingTower()
    {
        Debug.Log("falling");
        while (transform.position.y>=originPosY)
        {
            transform.position += Vector3.down * speed * Time.deltaTime;

            yield return null;
        }

        ObjectPool.Instance.PushToPool("Top", gameObject);
    }
}
