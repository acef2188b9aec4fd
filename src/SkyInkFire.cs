/*
 * Once the player enters the trigger, a timed attack repeats every coolTime seconds while canUse
 * is true. Each use sends a shadow sweeping left past the player for 1.5 s, then drops fireCount
 * pooled "SkyInkFire" columns at height, one every 0.1 s, running leftward from a point right of
 * the player. canUse stays false during the sequence, so Update cannot start a second one, and it
 * is set true again at the end. LegDrop and SkyInkFireArea also change canUse and height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkyInkFire : MonoBehaviour
{
    public bool canUse;
    public bool enter;
    public int fireCount = 15;      // 13개 소환시 바닥에 찍힘
    public float fireDis = 1f;
    public GameObject shadow;
    public float height = 10f;
    private float timer;
    public float shadowSpeed = 20f;
    public float coolTime = 10f;

    private GameObject player;          // 현재 스테이지의 플레이어 담을 변수

    public AudioSource audioSource;
    public AudioClip roar2Sound;
    public AudioClip wind2Sound;

    private void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    private void Update()
    {
        if (!canUse)
            return;

        timer += Time.deltaTime;

        if (timer >= coolTime)
        {
            canUse = false;
            timer = 0;
            StartCoroutine(Use_SkyInkFire());
        }
    }

    IEnumerator Use_SkyInkFire()
    {
        yield return new WaitForSeconds(0f);

        // The shadow starts 40 units right of the player when the camera is right of the player,
        // and 20 otherwise.
        float dis = Camera.main.transform.position.x - player.transform.position.x > 0 ? 40f : 20f;
        shadow.transform.position = player.transform.position + new Vector3(dis, 0f);
        shadow.SetActive(true);

        float elapsedTimer = 0f;
        audioSource.PlayOneShot(roar2Sound);
        audioSource.PlayOneShot(wind2Sound);

        // 그림자가 1.5초간 좌측으로 움직이는 코루틴
        while (elapsedTimer < 1.5f)
        {
            // At the default shadowSpeed of 20, the shadow travels about 30 units left in 1.5 s.
            shadow.transform.position += Vector3.left * shadowSpeed * Time.deltaTime;
            yield return null;
            elapsedTimer += Time.deltaTime;
        }

        // 그림자가 지나가고 난 다음에 불기둥이 소환된다
        shadow.SetActive(false);
        yield return new WaitForSeconds(0.7f);

        dis = Camera.main.transform.position.x - player.transform.position.x > 0 ? 15f : 5f;

        // With the player at x 0 and the camera to the right, spawnX is 15, and 15 columns land at
        // x 15, 14, ..., 1 with fireDis 1.
        float spawnX = player.transform.position.x + dis;

        // 15개의 불기둥 소환
        for (int i = 0; i < fireCount; i++)
        {
            GameObject inkFire = Singleton<ObjectPool>.Instance.PopFromPool("SkyInkFire");

            // 0.1초 뒤에 하나씩 소환
            inkFire.transform.position = new Vector2(spawnX - (fireDis * i), height);
            inkFire.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }

        // 한번 사용후, 쿨타임 리셋
        coolTime = 10f;
        canUse = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // enter makes only the first entry arm the attack.
        if (other.CompareTag("Player") && !enter)
        {
            enter = true;
            canUse = true;
        }
    }
}
