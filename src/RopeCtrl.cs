/*
 * Grows the rope's y scale for dropTime seconds, holds it for one second, then shrinks it until
 * the y scale is negative and returns it to the pool as Rope.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RopeCtrl : MonoBehaviour
{
    public float speed;
    public float dropTime;

    public void PlayPattern()
    {
        StartCoroutine(Rope());
    }

    IEnumerator Rope()
    {
        float elapsedTime = 0;

        while (elapsedTime <= dropTime)
        {
            transform.localScale += Vector3.up * speed * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
        }
        yield return new WaitForSeconds(1f);
        // The loop stops only once y drops below zero, so the last frame leaves a slightly
        // negative scale.
        while (transform.localScale.y >= 0)
        {
            transform.localScale -= Vector3.up * speed * Time.deltaTime;
            yield return null;
        }

        ObjectPool.Instance.PushToPool("Rope", gameObject);
    }
}
