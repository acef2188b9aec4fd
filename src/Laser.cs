using UnityEngine;

/// <summary>
/// Damage beam that, unlike Bullet, never stops or disables its collider on contact, so each valid
/// collider entering it takes damage; LaserEnd destroys the beam.
/// </summary>
public class Laser : Bullet
{
    /// <summary>
    /// Repeats Bullet's setup because declaring Awake here replaces the base one.
    /// </summary>
    void Awake()
    {
        thisTransform = this.transform;
        anime = GetComponent<Animator>();
        collider = GetComponent<Collider2D>();
    }

    public void LaserEnd()
    {
        Destroy(this.gameObject);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        ColorController col = other.GetComponent<ColorController>();
        EnemyObject enemyObject = other.GetComponent<EnemyObject>();
        if (enemyObject == null && col == null && other.isTrigger || other.tag == "Player")
        {
            return;
        }

        Debug.Log(damage);
        if (enemyObject != null)
        {
            enemyObject.Take_Damage(damage);
        }

        if (col != null && !col.isChange) col.InkHit(damage, true);
    }
}
