/*
 * A pooled leg enemy that moves toward the player at speed units per second, turned to face along
 * the line between them, and hurts the player on contact. It takes damage only while it overlaps
 * an object tagged "BurnCoal" (canHit). Each hit knocks it back for 0.2 s and lowers hp, and at
 * zero hp it returns to the "Leg_v4" pool.
 */
using UnityEngine;
using System.Collections;

public class LegAttack_v4 : EnemyObject 
{
    private Transform playerTr;
    public int damage = 30;
    public float speed = 1.2f;
    public bool canHit;

    protected override void Start()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        curHp = maxHp;
        isDie = false;
    }

    protected override void Update () 
    {
        if (isDie)
            return ;

        transform.position = Vector3.MoveTowards(transform.position, playerTr.position, speed * Time.deltaTime);
        transform.eulerAngles = new Vector3(0f, 0f, -SetAngle());
	}

    public override void Take_Damage(int damage)
    {
        // Hits are ignored unless the leg is touching a BurnCoal.
        if (isDie || !canHit )
            return;

        base.Take_Damage(damage);

        StartCoroutine(KnockBack());

        // hp is lowered here after base.Take_Damage runs.
        curHp -= damage;

        if(curHp <= 0)
        {
            isDie = true;
            Die();
        }
    }

    private float SetAngle()
    {
        // With pos = leg - player, the angle is atan2(x, y). A leg above the player at (0,5) gets
        // 0°, and one to the right at (5,0) gets 90°, used as -90°. In both cases local up points
        // away from the player, so KnockBack pushes it back about 12 × 0.2 = 2.4 units.
        Vector3 pos = transform.position - playerTr.position;
        return Mathf.Atan2(pos.x, pos.y) * Mathf.Rad2Deg;
    }

    private IEnumerator KnockBack()
    {
        float elapsedTimer = 0f;

        while(elapsedTimer < 0.2f) 
        {
            transform.localPosition += transform.up * 12f * Time.deltaTime;

            yield return null;
            elapsedTimer += Time.deltaTime;
        }
    }

    public override void Die()
    {
        ObjectPool.Instance.PushToPool("Leg_v4", this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if(other.CompareTag("BurnCoal"))
        {
            canHit = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("BurnCoal"))
        {
            canHit = false;
        }
    }
}
