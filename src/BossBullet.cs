/*
 * Drives a pooled boss bullet. It travels along its negative local right axis, damages the player
 * on contact unless noDamage is set, and goes back to the pool.
 */
using UnityEngine;

public class BossBullet : MonoBehaviour
{
    public float speed;
    public float damage;
    public string bulletName;
    public bool noDamage;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        // Past 20 units from the origin on either axis the bullet is pushed back to the pool, but
        // the move below still runs this frame.
        if (transform.position.x < -20f || transform.position.x > 20f || transform.position.y < -20f || transform.position.y > 20f)
        {
            Destroy();
        }
        transform.localPosition -= transform.right * speed * Time.deltaTime;
    }

    protected  virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player") && !noDamage)
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
            Destroy();
        }
    }

    protected virtual void Destroy() 
    {
        ObjectPool.Instance.PushToPool(bulletName, gameObject);
    }
}
