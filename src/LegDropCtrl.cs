/*
 * A pooled train-leg hazard. Each activation re-enables its colliders and starts MoveLeg. In phase
 * 1 the leg rises above y = 13, waits a second, snaps over the player's x and notifies the boss,
 * then falls. In phase 2 it falls straight from where it was placed. While falling it hurts the
 * player and breaks floor objects, then returns to the "LegDrop" pool after passing y = -15 and
 * waiting for the length of the break clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LegDropCtrl : MonoBehaviour
{
    public Stage3_Boss stage3_Boss;
    public int damage = 35;
    public float upSpeed;
    public float downSpeed;
    public bool isPhase2;

    /// <summary>
    /// All colliders on this object. They are turned off on the first floor hit, so a leg breaks
    /// only that floor piece and stops hitting the player.
    /// </summary>
    private Collider2D[] cols;
    private Transform tr;
    private GameObject player;

    public AudioSource audioSource;
    public AudioClip breakSound;
    public AudioClip windSound;

    private void Awake()
    {
        tr = transform;
        cols = GetComponents<Collider2D>();
    }

    private void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    private void OnEnable()
    {
        for (int i = 0; i < cols.Length; i++)
            cols[i].enabled = true;

        PlayPattern();
    }

    public void PlayPattern()
    {
        StartCoroutine(MoveLeg());
    }

    IEnumerator MoveLeg()
    {
        if (!isPhase2)
        {
            while (tr.position.y <= 13f)
            {
                tr.position += Vector3.up * upSpeed * Time.deltaTime;
                yield return null;
            }

            // Clears any rotation before the leg drops.
            tr.eulerAngles = Vector3.zero;
            yield return new WaitForSeconds(1f);
            tr.position = new Vector3(player.transform.position.x, tr.position.y, 0);     // 다리 생성 시, 플레이어x좌표 위로 이동시킴

            stage3_Boss.Stage3_AnimEndPoint();
        }

        audioSource.PlayOneShot(windSound);
        while (tr.position.y >= -15f)
        {
            tr.position += Vector3.down * downSpeed * Time.deltaTime;
            yield return null;
        }

        // The wait lets the break clip finish, since deactivating the GameObject for the pool
        // stops its AudioSource.
        yield return new WaitForSeconds(breakSound.length);
        Singleton<ObjectPool>.Instance.PushToPool("LegDrop", this.gameObject);
    }

    // 다리가 플레이어를 타격하면 데미지, 바닥에 닿을시 바닥파괴
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
            other.GetComponent<PlayerStatus>().Hit(damage, true);

        if (other.CompareTag("Floor"))
        {
            // Unparents the player before the floor it stands on is destroyed, so the player is
            // not destroyed along with it.
            if (other.GetComponentInChildren<PlayerMove>() != null)
                player.transform.parent = null;

            for (int i = 0; i < cols.Length; i++)
                cols[i].enabled = false;

            DestroySound();
            Destroy(other.gameObject);
        }
    }

    private void DestroySound()
    {
        audioSource.PlayOneShot(breakSound);
    }
}
