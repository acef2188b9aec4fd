/*
 * Pooled nail that runs one scripted motion per activation, then returns to the "NailAttack" pool,
 * hurting any player touching its trigger along the way. It pushes out along its -up for
 * firstTime, shakes sideways, waits, pulls back along +up, pauses, thrusts along -up for
 * nailAttackTime, pauses and withdraws the same way, with one shared timer reset before each
 * phase. The rotation NailAttack gives it decides which side the shake starts on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NailCtrl : MonoBehaviour
{
    public NailAttack nailAttack;

    public float firstSpeed;
    public float hideSpeed;
    public float attackSpeed;
    public float firstTime;
    public float nailHideTime;
    public float nailAttackTime;
    float timer;
    float dir = 1;
    public int damage = 40;

    private void OnEnable()
    {
        // localRotation.z is the quaternion component, whose sign follows the z angle: -90 degrees
        // gives about -0.71 and so dir -1, while 90 gives about 0.71 and dir 1.
        if (transform.localRotation.z < 0)
        {
            dir = -1;
        }
		else
		{
            dir = 1;
		}
        StartCoroutine(NailAttack());
    }
    IEnumerator NailAttack()
    {
        timer = 0.0f;
        while (timer <= firstTime)
        {
            // The target is one unit away along transform.up, a unit vector, so each frame moves
            // the full step deltaTime * speed as long as that step stays under one unit.
            transform.localPosition =
                Vector2.MoveTowards(
                transform.localPosition,
                transform.localPosition - transform.up,
                Time.deltaTime * firstSpeed
                    );
            yield return null;
            timer += Time.deltaTime;
        }
        timer = 0.0f;
        float shakeTimer = 0.0f;
        // For 0.8 s it jitters along its right axis, reversing every 0.2 s, so about four
        // alternating swings at 1.4 times firstSpeed.
        while (timer <= 0.8f)
        {
            transform.localPosition =
                Vector2.MoveTowards(
                transform.localPosition,
                transform.localPosition + transform.right * dir,
                1.4f * Time.deltaTime * firstSpeed
                    );
            yield return null;
            timer += Time.deltaTime;
            shakeTimer += Time.deltaTime;
            if(shakeTimer >= 0.2f)
            {
                shakeTimer = 0;
                dir *= -1;
            }
        }
        yield return new WaitForSeconds(1.0f);
        // 집어넣기 시작
        timer = 0.0f;
        while (timer <= nailHideTime)
        {
            transform.localPosition =
                Vector2.MoveTowards(
                transform.localPosition,
                transform.localPosition + transform.up,
                Time.deltaTime * hideSpeed
                    );
            yield return null;
            timer += Time.deltaTime;
        }
        // 공격 시작
        yield return new WaitForSeconds(0.3f);
        timer = 0.0f;
        // SoundSync plays only while the clip is not already playing, so a whole column thrusting
        // together sounds once.
        nailAttack.SoundSync();
        while (timer <= nailAttackTime)
        {
            transform.localPosition =
                Vector2.MoveTowards(
                transform.localPosition,
                transform.localPosition - transform.up,
                Time.deltaTime * attackSpeed
                    );
            yield return null;
            timer += Time.deltaTime;
        }
        // 반환
        yield return new WaitForSeconds(0.3f);
        timer = 0.0f;
        // Withdraws at attackSpeed for nailAttackTime, mirroring the thrust, so it ends near where
        // the thrust began before going back to the pool.
        while (timer <= nailAttackTime)
        {
            transform.localPosition =
                Vector2.MoveTowards(
                transform.localPosition,
                transform.localPosition + transform.up,
                Time.deltaTime * attackSpeed
                    );
            yield return null;
            timer += Time.deltaTime;
        }

        Singleton<ObjectPool>.Instance.PushToPool("NailAttack", this.gameObject);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.GetComponent<PlayerStatus>().Hit(damage, true);
        }
    }
}
