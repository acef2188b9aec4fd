/*
 * A pooled fire projectile. In normal mode it moves against its own up direction each frame until
 * it touches a Block with an enabled BlackColor. In v2 mode it moves diagonally down-left. It
 * plays its sound once on dropping within 8 units above the player, damages the player on contact,
 * and returns to the pool below y = -13 or 0.5 s after touching a block.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkyInkFireCtrl : MonoBehaviour
{
    public bool isV2;
    /// <summary>
    /// Acts as a played-once flag for the fire sound and is cleared on each activation.
    /// </summary>
    public int count;
    public bool isMove = true;      // 블록에 닿으면 false로 변경해서 다시 못움직이게
    public float speed = 5f;
    public int damage = 50;
    private Transform playerTr;
    public bool isPhase5;

    public AudioSource audioSource;
    public AudioClip fireSound;

    private void Start()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
    }

    private void OnEnable()
    {
        isMove = true;
        count = 0;
    }

    private void Update()
    {
        if (transform.position.y < -13f)
            Destroy();

        if(transform.position.y < playerTr.position.y + 8f && count == 0)
        {
            count++;
            audioSource.PlayOneShot(fireSound);
        }
       

        // (-1, -1) is not normalised, so a v2 fireball moves about 1.41 times speed.
        if (isV2)
            transform.position += new Vector3(-1, -1) * speed * Time.deltaTime;

        else
        {
            if (!isMove)
                return;

            // Direction follows the object's rotation, so the spawner's rotation decides where it
            // falls.
            transform.localPosition -= transform.up * speed * Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
            other.GetComponent<PlayerStatus>().Hit(damage, true);

        // Block hits are ignored when isPhase5 is set or the block's BlackColor is disabled.
        if (other.CompareTag("Block") && !isPhase5 && other.GetComponent<BlackColor>().enabled)
        {
            StartCoroutine(TouchBlack());
        }
    }

    // 불기둥이 밑으로 일정비율 이하만큼 내려가면
    // 사라지게끔 (오브젝트 풀링)
    private void Destroy()
    {
        // isPhase5 is cleared before the object goes back to the pool.
        isPhase5 = false;
        Singleton<ObjectPool>.Instance.PushToPool("SkyInkFire", this.gameObject);
    }

    IEnumerator TouchBlack()
    {
        isMove = false;
        // Clearing isV2 sends Update into the normal branch, where isMove = false stops all motion
        // during the 0.5 s wait.
        isV2 = false;

        yield return new WaitForSeconds(0.5f);
        Destroy();
    }
}
