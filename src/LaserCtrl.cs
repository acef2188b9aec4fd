/*
 * Shrinks a pooled laser's x scale for a given time, then detaches it and returns it to the pool
 * under laserName. Player contact deals damage while it is active.
 */
using UnityEngine;
using System.Collections;

public class LaserCtrl : MonoBehaviour
{
    public int damage;
    public float speed = 1;
    public string laserName;

    Coroutine curCor;

    public void Show_Laser(float time)
    {
        // Stopping the running shrink lets a repeat call restart the timer instead of stacking two
        // coroutines that both shrink the scale.
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }
        curCor = StartCoroutine(Laser(time));
    }

    IEnumerator Laser(float time)
    {
        float elapsedTimer = 0;

        while (elapsedTimer <= time)
        {
            // The x scale falls by speed units per second, so with speed 1 and time 0.5 about 0.5
            // is removed in total.
            transform.localScale -= new Vector3(speed * Time.deltaTime * 1, 0, 0);
            yield return null;
            elapsedTimer += Time.deltaTime;
        }
        // Unparenting first keeps the pooled object from staying under whatever it was attached
        // to.
        transform.parent = null;
        ObjectPool.Instance.PushToPool(laserName, gameObject);
    }

    private void OnDisable()
    {
        // Runs whenever the object is deactivated, including by the pool, so each use starts from
        // this fixed scale with no shrink still running.
        transform.localScale = new Vector3(0.0f, 0.26f, 1f);
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
        }
    }
}
