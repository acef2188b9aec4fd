using UnityEngine;

/// <summary>
/// Bullet that damages enemies with its damage value but calls InkHit(1, false) on ColorController
/// objects instead; movement and burst work as in Bullet.
/// </summary>
public class SpecialBullet : Bullet
{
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

        if (col != null && !col.isChange) col.InkHit(1,false);
        anime.Play("bullet_burst");
        hit = true;
        collider.enabled = false;
    }
}
