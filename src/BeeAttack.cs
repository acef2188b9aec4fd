/*
 * Moves a pooled projectile in a straight line toward the point passed to Shoot. It returns the
 * object to the "BeeAttack" pool after expTime seconds. Until Shoot runs, newV is zero and the
 * object stays still.
 */
using UnityEngine;

public class BeeAttack : MonoBehaviour
{
    public float speed;
    private Vector2 player;
    private Vector2 startPos;
    private Vector2 newV;
    private float checkTime = 0;
    public float expTime = 3;
    private void Update()
    {
        transform.Translate(newV * speed * Time.deltaTime);
        checkTime += Time.deltaTime;
        if(checkTime >= expTime)
        {
            // Returned to the "BeeAttack" pool after expTime seconds; the timer resets for reuse.
            Singleton<ObjectPool>.Instance.PushToPool("BeeAttack", gameObject);
            checkTime = 0;
        }
    }
    public void Shoot(Vector2 playerPos)
    {
        player = playerPos;
        startPos = transform.position;
        // Normalizing makes the step length depend only on speed. A target equal to the start
        // gives a zero vector.
        newV = Vector3.Normalize(player - startPos);
    }
}
