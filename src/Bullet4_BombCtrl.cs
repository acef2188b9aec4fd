/*
 * A boss bullet variant that only damages the player on contact and, when destroyed, returns
 * itself to the pool under bulletName.
 */
using UnityEngine;

public class Bullet4_BombCtrl : BossBullet
{
    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
        }
    }

    protected override void Destroy()
    {
        ObjectPool.Instance.PushToPool(bulletName, gameObject);
    }
}
