/*
 * A timed fireball attack that runs every coolTime seconds once something else sets canUse, since
 * nothing here does. Each use roars, waits 1 s, and sweeps a shadow left past the player for 1.5
 * s. After a 0.7 s pause it launches fireCount pooled "SkyInkFire" objects in v2 mode from above
 * and to the right of the player, so they travel diagonally down-left. canUse stays false for the
 * sequence and is set true at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkyInkFire_v2 : MonoBehaviour
{
    public int fireCount = 3;
    public float fireDis = 1f;
    public bool canUse;
    public GameObject shadow;
    private float timer;
    public float shadowSpeed = 20f;
    public float coolTime = 10f;

    private GameObject player;          // 현재 스테이지의 플레이어 담을 변수

    public AudioSource audioSource;
    public AudioClip roar2Sound;
    public AudioClip wind2Sound;
    public AudioClip fireBallSound;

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
        audioSource.PlayOneShot(roar2Sound);
        yield return new WaitForSeconds(1f);

        // The shadow starts 15 units right of the player when the camera is right of the player,
        // and 5 otherwise.
        float dis = Camera.main.transform.position.x - player.transform.position.x > 0 ? 15f : 5f;
        shadow.transform.position = player.transform.position + new Vector3(dis, 0f);
        shadow.SetActive(true);

        float elapsedTimer = 0f;
        audioSource.PlayOneShot(wind2Sound);

        // 그림자가 1.5초간 좌측으로 움직이는 코루틴
        while (elapsedTimer < 1.5f)
        {
            shadow.transform.position += Vector3.left * shadowSpeed * Time.deltaTime;
            yield return null;
            elapsedTimer += Time.deltaTime;
        }

        // 그림자가 지나가고 난 다음에 불기둥이 소환된다
        shadow.SetActive(false);
        yield return new WaitForSeconds(0.7f);
        audioSource.PlayOneShot(fireBallSound);

        dis = 10f;
        float spawnX = player.transform.position.x + dis;
        // The same offset of 10 is used on both axes, so the fireballs start 10 right of and 10
        // above the player and head down-left toward them.
        float spawnY = player.transform.position.y + dis;
        // 3개의 불덩이 소환
        for (int i = -1; i < fireCount - 1; i++)
        {
            GameObject inkFire = Singleton<ObjectPool>.Instance.PopFromPool("SkyInkFire");

            // 0.1초 뒤에 하나씩 소환
            inkFire.transform.position = new Vector2(spawnX + (i * fireDis), spawnY);
            // A -45 degree tilt lines the sprite up with its (-1, -1) path.
            inkFire.transform.eulerAngles = new Vector3(0f, 0f, -45f);
            inkFire.GetComponent<SkyInkFireCtrl>().isV2 = true;
            inkFire.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }

        // 한번 사용후, 쿨타임 리셋
        coolTime = 10f;
        canUse = true;
    }
}
