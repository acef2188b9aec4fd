/*
 * Physics-launched bullet that bursts over an area: its first valid trigger contact damages every
 * valid collider within explosionRange, then plays the burst and stops the body.
 */
using UnityEngine;

public class Balloon : Bullet
{
    Rigidbody2D rigid;
    public float explosionRange = 5;

    /// <summary>
    /// Unity calls this Awake in place of Bullet's private one, so Aw runs the base setup first;
    /// thisTransform must be set before the force below uses it.
    /// </summary>
    void Awake()
    {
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

    /// <summary>
    /// The touched collider itself is damaged only through the overlap below, which includes it
    /// when its shape reaches into the circle.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!Hit(other)) return;

        Collider2D[] cols = Physics2D.OverlapCircleAll(thisTransform.position, explosionRange);
        foreach (Collider2D col in cols)
        {
            if (Hit(col))
            {
                Damage(col);
            }
        }
        anime.Play("bullet_burst");
        hit = true;
        collider.enabled = false;
        rigid.Sleep();
    }
    /// <summary>
    /// Same filter as Bullet: ignore the Player, and ignore triggers that have neither EnemyObject
    /// nor ColorController.
    /// </summary>
    bool Hit(Collider2D other)
    {
        ColorController col = other.GetComponent<ColorController>();
        EnemyObject enemyObject = other.GetComponent<EnemyObject>();
        if (enemyObject == null && col == null && other.isTrigger || other.tag == "Player")
        {
            return false;
        }
        return true;
    }

    void Damage(Collider2D other)
    {
        ColorController col = other.GetComponent<ColorController>();
        EnemyObject enemyObject = other.GetComponent<EnemyObject>();

        if (enemyObject != null)
        {
            enemyObject.Take_Damage(damage);
        }
        if (col != null && !col.isChange) col.InkHit(damage, true);
    }
}
