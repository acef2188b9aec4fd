/*
 * Each time it is enabled, spins the object about z at 180*speed degrees per second for about
 * three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class RotSpider : MonoBehaviour
{
    public float speed;
    private void OnEnable()
    {
        StartCoroutine(RotateSpider());
    }
    IEnumerator RotateSpider()
    {
        float elapsedTime = 0;

        while (elapsedTime <= 3)
        {
            // With speed 2 this is 360 degrees per second, one full turn each second.
            transform.Rotate(new Vector3(0, 0, 180 * speed) * Time.deltaTime);

            yield return null;
            elapsedTime += Time.deltaTime;
        }
    }
}
