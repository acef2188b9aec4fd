/*
 * A pooled bubble that drifts toward the player every frame until it is marked dead. Taking enough
 * damage, or touching the player, sets isDie and plays the Die animation, which also halts the
 * movement. Destroy hands the object back to the pool under the "Bullet3" key.
 */
using UnityEngine;

public class BubbleCtrl : EnemyObject
{
    public float damage;
    public float speed;

    private Animator anim;
    private Transform playerTr;

    protected override void Awake()
    {
        anim = GetComponent<Animator>();
    }

    protected override void Start()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
    }

    protected override void Update()
    {
        if (isDie) return;
        // MoveTowards never overshoots the target: at speed 1.2 and a 0.02 s frame the bubble
        // steps 0.024 units, or less when that close.
        transform.position = Vector3.MoveTowards(transform.position, playerTr.position, Time.deltaTime * speed);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // A bubble reused from the pool may have ended on the Die clip, so enabling it restarts
        // Idle.
        anim.Play("Idle");
    }

    public override void Take_Damage(int damage)
    {
        if (isDie) return;
        curHp -= damage;
        base.Take_Damage(damage);

        // Using <= also covers overkill, for example 3 hp hit for 5.
        if (curHp <= 0)
        {
            isDie = true;
            Die();
        }
    }

    public override void Die()
    {
        anim.Play("Die");
    }

    private void Destroy()
    {
        Singleton<ObjectPool>.Instance.PushToPool("Bullet3", gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player") && !isDie)
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
            // A touch kills the bubble as damage does, so it stops while its Die animation plays.
            isDie = true;
            Die();
        }
    }
}
