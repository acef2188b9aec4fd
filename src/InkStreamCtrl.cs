/*
 * A pooled ink column that hurts the player on contact. ColOnOff flips its collider on each call,
 * and Destroy returns it to the InkStream pool.
 */
using UnityEngine;

public class InkStreamCtrl : MonoBehaviour
{
    public int touchDamage = 10;

    Collider2D col;

    void Awake()
    {
        col = GetComponent<Collider2D>();
    }

    void ColOnOff()
    {
        col.enabled = !col.enabled;
    }

    void Destroy()
    {
        ObjectPool.Instance.PushToPool("InkStream", gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(touchDamage, true);
        }
    }
}
