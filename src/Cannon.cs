/*
 * A pooled shot that heads toward the player point, or left in local space when isTurret is set.
 * It returns to the "Cannon" pool after expTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cannon : MonoBehaviour
{
    public float speed;
    public Vector2 player;
    Vector2 startPos;
    public bool isTurret;

    Vector2 newV;
    private float newQ;

    public float expTime = 3;

    private void OnEnable()
    {
        // OnEnable reads player and expTime, so both must be set before the object is activated.
        // Each activation starts a fresh timer.
        StartCoroutine(ExplosionCannon(expTime));

        startPos = transform.position;
        newV = Vector3.Normalize(player - startPos);
    }

    private void Update()
    {
        if(isTurret)
        {
            transform.Translate(Vector3.left * speed * Time.deltaTime);
        }
        else
        {
            transform.Translate(newV * speed * Time.deltaTime);
        }
    }

    IEnumerator ExplosionCannon(float delay)
    {
        yield return new WaitForSeconds(delay);
        Singleton<ObjectPool>.Instance.PushToPool("Cannon", gameObject);
    }
}
