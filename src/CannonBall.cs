/*
 * A pooled fireball fired by a physics impulse. It returns to the "fireBall" pool after expTime
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonBall : MonoBehaviour
{
    private Rigidbody2D rbody;
    public float up;
    public float angle;
    public float expTime = 3;

    public void GetFire()
    {
        rbody = GetComponent<Rigidbody2D>();
        // Inputs are scaled by 100; for example, angle 2 and up 5 give a force of (200, 500).
        rbody.AddForce(new Vector2(angle * 100, up * 100));
        StartCoroutine(ExplosionCannon(expTime));
    }

    private void Update()
    {
        
    }

    IEnumerator ExplosionCannon(float delay)
    {
        yield return new WaitForSeconds(delay);
        Singleton<ObjectPool>.Instance.PushToPool("fireBall", gameObject);
    }
}
