/*
 * Physics-driven variant of Bullet. Awake pushes it once along its right axis with force speed,
 * and Update only counts its lifetime. A valid hit plays the burst and puts the Rigidbody2D to
 * sleep so the bullet stops.
 */
using UnityEngine;

public class Bullet2 : Bullet
{
    Rigidbody2D rigid;

    void Awake()
    {
        // Aw must run first because thisTransform, anime and collider all come from Bullet's
        // setup.
        Aw();

        Vector3 temp = transform.position;
        temp.z = -1;
        transform.position = temp;

        rigid = GetComponent<Rigidbody2D>();
        rigid.AddForce(thisTransform.right * speed);

        
    }
    void Start()
    {

    }
    void Update()
    {
        timer += Time.deltaTime;

        if (timer > liveTime)
        {
            Destroy(this.gameObject);
        }


    }

    void OnTriggerEnter2D(Collider2D other)
    {
        ColorController col = other.GetComponent<ColorController>();
        EnemyObject enemyObject = other.GetComponent<EnemyObject>();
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
        rigid.Sleep();
    }
}
