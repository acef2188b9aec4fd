/*
 * Crawling bullet, launched by force, that stops and turns off gravity on its first collision.
 * After that, FixedUpdate creeps it along the surface beneath it, snapping to kinematic bodies
 * found by a short downward ray. Colliding with an enemy or a ColorController object damages it
 * and bursts; terrain tags only ground the bullet.
 */
using UnityEngine;

public class Bullet3 : Bullet
{
    Rigidbody2D rigid;
    public float crawlSpeed = 1;
    bool isGround = false;

    void Awake()
    {
        Aw();

        rigid = GetComponent<Rigidbody2D>();
        rigid.AddForce(thisTransform.right * speed);

    }
    void Update()
    {
        timer += Time.deltaTime;

        if (timer > liveTime)
        {
            Destroy(this.gameObject);
        }
    }
    void FixedUpdate()
    {
        if (!isGround || hit) return;
        // Translate works in local space, so this moves along the surface with a slight push into
        // it; crawlSpeed 1 gives 1 unit per second forward and 0.2 down.
        thisTransform.Translate(Vector2.right * Time.fixedDeltaTime * crawlSpeed + Vector2.down * 0.2f * Time.fixedDeltaTime);

        RaycastHit2D[] hits = Physics2D.RaycastAll(thisTransform.position, -thisTransform.up, 0.15f);
        // Without ground found below, the bullet turns -40° to find a surface.
        bool checkGround = false;

        foreach (RaycastHit2D hit in hits)
        {
            Rigidbody2D r = hit.collider.GetComponent<Rigidbody2D>();
            if (r != null && r.isKinematic)
            {
                // Snaps the bullet to 0.1 units above the hit point along its local up, so it
                // stays just off the surface.
                thisTransform.position = hit.point + (Vector2)thisTransform.up * 0.1f;
                checkGround = true;
            }
        }
        if (!checkGround)
        {
            thisTransform.Rotate(0, 0, -40);
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        rigid.velocity = Vector2.zero;
        rigid.gravityScale = 0;
        isGround = true;

        Collider2D collider = collision.collider;
        ColorController col = collider.GetComponent<ColorController>();
        EnemyObject enemyObject = collider.GetComponent<EnemyObject>();

        if (enemyObject == null && col == null && collider.isTrigger ||
collider.tag == "Player" || collider.tag == "Wall" ||
        collider.tag == "Block" || collider.tag == "Bottom" || collider.tag == "Floor")
        {
            //적과 오염 <적 오염벽 별개로 판단>이 아닌 충돌인 경우
            return;
        }

        if (enemyObject != null)
        {
            enemyObject.Take_Damage(damage);
        }

        if (col != null && !col.isChange) col.InkHit(damage, true);

        anime.Play("bullet_burst");
        hit = true;
        this.collider.enabled = false;
    }
    void OnCollisionStay2D(Collision2D other)
    {
        Vector2 avgNormal = Vector2.zero;

        foreach (ContactPoint2D point in other.contacts)
        {
            avgNormal += point.normal;
        }
        avgNormal.Normalize();
        // Vector2.Angle is unsigned, so this always turns counterclockwise; local up (0,1) against
        // an averaged normal of (1,0) turns 90 degrees.
        thisTransform.Rotate(0, 0, Vector2.Angle(thisTransform.up, avgNormal));
    }
}
