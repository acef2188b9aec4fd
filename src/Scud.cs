/*
 * Homing bullet that flies straight like Bullet and searches within scudRange each frame until it
 * finds a target, then turns toward it. A valid trigger contact damages the target, bursts the
 * bullet and stops it.
 */
using UnityEngine;

public class Scud : Bullet
{
    Transform target;
    public float angleSpeed;
    public float scudRange = 2;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer > liveTime)
        {
            Destroy(this.gameObject);
        }

        if (!hit)
            thisTransform.position += thisTransform.right * speed * Time.deltaTime;

        // Once the target object is destroyed, Unity's null check fails here and the search starts
        // again.
        if (target != null)
        {
            //aim
            thisTransform.Rotate(0, 0, Vector2.SignedAngle(thisTransform.right, target.position - thisTransform.position) * Time.deltaTime * angleSpeed);
        }
        else
        {
            // Colliders on the Player layer are masked out. The first collider tagged Enemy, or
            // one with EnemyObject and an enabled BlackColor, becomes the target and is kept.
            Collider2D[] cols = Physics2D.OverlapCircleAll(thisTransform.position, scudRange, ~LayerMask.GetMask("Player"));
            foreach (Collider2D col in cols)
            {
                EnemyObject enemyObject = col.GetComponent<EnemyObject>();
                BlackColor black = col.GetComponent<BlackColor>();
                if (col.tag == "Enemy" || (enemyObject != null && black != null && black.enabled))
                {
                    target = col.transform;
                    Debug.Log(target);
                    break;
                }
            }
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
    }
}
