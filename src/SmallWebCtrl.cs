/*
 * Pooled web projectile: on enable it grows along its y scale for growTime, then flies along its
 * -up at shootSpeed until isDestroy is set by leaving the ±15 square or touching the player, and
 * then returns to the "SmallSpiderWeb" pool. A player hit also applies a 10-second Slow buff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmallWebCtrl : MonoBehaviour
{
    public float speed;
    public float growTime = 0.5f;

    public float shootSpeed;

    public bool isDestroy = false;

    private void OnEnable()
    {
        StartCoroutine(ThrowWeb());
    }

    private void Update()
    {
        if(transform.position.x <= -15 ||
                transform.position.x >= 15 ||
                transform.position.y <= -15 ||
                transform.position.y >= 15)
        {
            isDestroy = true;
        }
    }
    IEnumerator ThrowWeb()
    {
        float elapsedTimer = 0.0f;
        // Callers set the y scale to 0 first, so speed 10 over a growTime of 0.5 grows it to about
        // 5.
        while(elapsedTimer <= growTime)
        {
            transform.localScale += new Vector3(0, 1, 0) * Time.deltaTime * speed;
            yield return null;
            elapsedTimer += Time.deltaTime;
        }
        while(isDestroy == false)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, transform.localPosition - transform.up, shootSpeed * Time.deltaTime);
            yield return null;
        }

        // Cleared before pooling so the next activation flies again instead of stopping at once.
        isDestroy = false;
        Singleton<ObjectPool>.Instance.PushToPool("SmallSpiderWeb", this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            isDestroy = true;
            // isWeb is true only around this zero-damage Hit call.
            other.GetComponent<PlayerStatus>().isWeb = true;
            other.GetComponent<PlayerStatus>().Hit(0, true);
            other.GetComponent<PlayerStatus>().isWeb = false;

            Buffer.Buff(other.gameObject, typeof(Slow), 10f, 0);
        }
    }
}
