/*
 * Moves one pooled leg. When count is 1 it first follows the player's x for chaseTime seconds. It
 * then plays a sound and moves down at speed until isFloor turns true. Update then counts
 * floorTime seconds, clears isFloor and starts EndLegAttack, which raises the leg to y 10 and
 * pools it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LegAttackCtrl : MonoBehaviour
{
    public Transform playerTr;
    public float speed;
    public bool isFloor;
    public float timer;
    public AudioSource audioSource;
    public AudioClip legAttackSound;
    public float floorTime = 3.0f;
    public float chaseTime = 2.0f;

    private void OnEnable()
    {
        // Only timer is reset on reuse, and isFloor is cleared in Update before the rise starts.
        timer = 0;
    }

    private void Update()
    {
        // isFloor is set by the leg's TestColCheck when it touches the floor; after floorTime
        // seconds on the floor the leg rises.
        if (!isFloor)
            return;

        timer += Time.deltaTime;

        if (timer >= floorTime)
        {
            timer = 0;
            isFloor = false;
            StartCoroutine(EndLegAttack());
        }
    }

    public void LegAttackType(int count)
    {
        StartCoroutine(LegAttack(count));

    }

    IEnumerator LegAttack(int count)
    {
        if (count == 1)
        {
            float elapsedTime = 0;

            while (elapsedTime <= chaseTime)
            {
                transform.position = new Vector2(playerTr.position.x, transform.position.y);
                yield return null;
                elapsedTime += Time.deltaTime;
            }
            // A final snap after the loop lines the drop up with the player's last x.
            transform.position = new Vector2(playerTr.position.x, transform.position.y);
        }
        audioSource.PlayOneShot(legAttackSound);
        while (!isFloor)
        {
            // MoveTowards toward a point one unit below moves at most speed*deltaTime each frame,
            // so the fall rate is speed units per second.
            transform.position = Vector2.MoveTowards(transform.position, (Vector2)transform.position + Vector2.down, Time.deltaTime * speed);
            yield return null;
        }

    }

    IEnumerator EndLegAttack()
    {
        // The limit is an absolute world y of 10; a leg already above it is pooled at once.
        while (transform.position.y < 10)
        {
            transform.position = Vector2.MoveTowards(transform.position, (Vector2)transform.position + Vector2.up, Time.deltaTime * speed);
            yield return null;
        }

        ObjectPool.Instance.PushToPool("LegAttack", gameObject);
    }
}
