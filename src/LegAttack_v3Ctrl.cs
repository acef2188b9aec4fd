/*
 * A thrown leg. On enable it plays throwSound and drifts along -up at 1 unit per second for 0.5 s.
 * It then waits 1 s with its collider off, turns the collider on, and moves along -up at speed. It
 * stops when it hits the player or its y leaves the range -20 to 20, and returns to the
 * "LegAttack_v3" pool.
 */
using UnityEngine;
using System.Collections;

public class LegAttack_v3Ctrl : MonoBehaviour 
{
    public float speed;
    private bool isMove = true;
    private Collider2D col;
    public int damage = 35;
    public AudioSource audioSource;
    public AudioClip throwSound;

    private void Awake()
    {
        col = GetComponent<Collider2D>();
    }

    private void OnEnable()
    {
        isMove = true;
        // The collider stays off during the wind-up and the wait, so the leg cannot hurt the
        // player until it launches.
        col.enabled = false;
        StartCoroutine(StartPattern());
    }

    private IEnumerator StartPattern()
    {
        audioSource.PlayOneShot(throwSound);
        float elapsedTime = 0f;

        while (elapsedTime < 0.5f)
        {
            transform.localPosition -= transform.up * 1f * Time.deltaTime;

            yield return null;
            elapsedTime += Time.deltaTime;
        }

        yield return new WaitForSeconds(1f);
        col.enabled = true;

        while (isMove)
        {
            transform.localPosition -= transform.up * speed * Time.deltaTime;
            yield return null;
        }

        Destroy();
    }

    private void Update()
    {
        if (!isMove)
            return;

        // Clearing isMove ends the movement loop in StartPattern, which then returns the leg to
        // the pool.
        if (transform.position.y <= -20f || transform.position.y >= 20f)
            isMove = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            isMove = false;
            other.GetComponent<PlayerStatus>().Hit(damage, true);
            Destroy();
        }
    }

    private void Destroy()
    {
        ObjectPool.Instance.PushToPool("LegAttack_v3", this.gameObject);
    }
}
