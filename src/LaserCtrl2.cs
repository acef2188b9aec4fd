/*
 * Each time it is enabled, shrinks its x scale for 0.5 seconds, then detaches and returns itself
 * to the pool as InkBreath. Player contact deals damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserCtrl2 : MonoBehaviour
{
    public int damage;
    public float speed = 1;

    public void OnEnable()
    {
        // Starting here makes every pop from the pool replay the effect with no separate call.
        StartCoroutine(Laser());
    }

    IEnumerator Laser()
    {
        float elapsedTimer = 0;

        while (elapsedTimer <= 0.5f)
        {
            transform.localScale -= new Vector3(speed * Time.deltaTime * 1, 0, 0);
            yield return null;
            elapsedTimer += Time.deltaTime;
        }
        // Detaching before pooling keeps it from staying under its former parent.
        transform.parent = null;
        ObjectPool.Instance.PushToPool("InkBreath", gameObject);
    }

    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
        }
    }
}
