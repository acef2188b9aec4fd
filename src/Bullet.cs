/*
 * Base projectile that moves straight along its right axis until it hits something. It bursts on
 * its first valid trigger contact and is destroyed after liveTime seconds or when EffectEnd is
 * called. Subclasses reuse its fields and reach its private Awake and trigger handler through Aw
 * and Trigger.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    protected float timer;
    public float speed = 5;
    public float liveTime = 10;
    public int damage = 10;
    protected Transform thisTransform;
    protected Animator anime;

    protected bool hit = false;
    protected Collider2D collider;

    void Awake()
    {
        thisTransform = this.transform;
        anime = GetComponent<Animator>();
        collider = GetComponent<Collider2D>();
    }
    protected void Aw()
    {
        Awake();
    }
    void Update()
    {
        timer += Time.deltaTime;

        if (timer > liveTime)
        {
            Destroy(this.gameObject);
        }

        if (!hit)
            thisTransform.position += thisTransform.right * speed * Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        ColorController col = other.GetComponent<ColorController>();
        EnemyObject enemyObject = other.GetComponent<EnemyObject>();
        // && binds before ||, so a contact is ignored if it is the Player, or if it is a trigger
        // with neither component; a solid wall with neither component still bursts the bullet.
        if (enemyObject == null && col == null && other.isTrigger || other.tag == "Player")
        {
            return;
        }

        if (enemyObject != null)
        {
            enemyObject.Take_Damage(damage);
        }

        if (col != null && !col.isChange) col.InkHit(damage, true);
        anime.Play("bullet_burst");
        hit = true;
        collider.enabled = false;
    }

    protected void Trigger(Collider2D other)
    {
        OnTriggerEnter2D(other);
    }

    public void EffectEnd()
    {
        Destroy(this.gameObject);
    }
}
