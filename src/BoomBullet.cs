/*
 * Boss projectile that moves against its own right axis while isMove is set; while isDamage is
 * set, touching the player or the floor swaps it for a pooled bomb.
 */
using UnityEngine;

public class BoomBullet : BossBullet
{
    public Collider2D col;
    public bool isDamage, isMove = true;

    protected override void Update()
    {
        if (!isMove) { return; }

        transform.localPosition -= transform.right * speed * Time.deltaTime;
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if (!isDamage) { return; }

        if (other.tag.Equals("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);


            Destroy();
        }

        if (other.tag.Equals("Floor"))
        {
            Destroy();
        }
    }

    /// <summary>
    /// Spawns a pooled Bullet4_Bomb at this position before pushing this bullet back into the pool
    /// under bulletName.
    /// </summary>
    protected override void Destroy()
    {
        var bullet = Singleton<ObjectPool>.Instance.PopFromPool("Bullet4_Bomb", null);        
        bullet.transform.position = transform.position;        
        bullet.SetActive(true);
        Singleton<ObjectPool>.Instance.PushToPool(bulletName, gameObject, null);        
    }
}
