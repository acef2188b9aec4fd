/*
 * Pooled explosion that damages a player entering its trigger unless heal is set, and returns
 * itself to the "Explosion" pool when Destroy runs.
 */
using UnityEngine;

public class ExplosionCtrl : MonoBehaviour
{
    public int explosionDamage;
    public bool heal = false;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (heal == false)
                other.GetComponent<PlayerStatus>().Hit(explosionDamage, true);
            else
                Debug.Log("Heal");
        }
    }

    void Destroy()
    {
        Singleton<ObjectPool>.Instance.PushToPool("Explosion", this.gameObject);
    }
}
