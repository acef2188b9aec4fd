/*
 * Throws full-size coals at the player from spawnTr, two per PlayPattern call. Each throw plays
 * the steam effects, waits 0.3 s, then launches a coal aimed at the player's x at that moment.
 * count tracks the throws: the second one resets it and tells the boss the pattern has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootCoal : MonoBehaviour
{
    public Stage3_Boss stage3_Boss;
    public Transform spawnTr;          // 던질 위치 (입 위치) 
    public float speed = 5f;
    private Transform playerTr;         // 현재 위치한 스테이지 플레이어 트랜스폼

    public Animator smallSteamAnim;
    public Animator bigSteamAnim;

    public AudioSource audioSource;
    public AudioClip steamSound;

    public int count;

    private void Start()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
    }

    public void PlayPattern()
    {
        StartCoroutine(CoalSpawn());
    }

    IEnumerator CoalSpawn()
    {
        count++;
        audioSource.PlayOneShot(steamSound);
        smallSteamAnim.Play("Steam");
        bigSteamAnim.Play("Steam");
        yield return new WaitForSeconds(0.3f);

        GameObject coal = Singleton<ObjectPool>.Instance.PopFromPool("Coal");

        coal.GetComponent<CoalCtrl>().startPos = spawnTr.position;
        // Middle y is raised by half the absolute sum of the two x values plus 4. With this at x =
        // 10 and the player at x = 2, the middle is at x 6, and y is this y + 6 + 4.
        coal.GetComponent<CoalCtrl>().middlePos = new Vector2((transform.position.x + playerTr.position.x) / 2f, transform.position.y + (Mathf.Abs(transform.position.x + playerTr.position.x) / 2f) + 4f);       // 중간 지점은 중간값 사이보다 높게 조정
        coal.GetComponent<CoalCtrl>().endPos = new Vector2(playerTr.position.x, -7f);
        coal.GetComponent<CoalCtrl>().speed = speed;        // 석탄 던질 때, 가속도 빨름
        // Set before SetActive so OnEnable restores curHp to 20. The value stays on the pooled
        // object for later uses.
        coal.GetComponent<CoalCtrl>().maxHp = 20;
        coal.GetComponent<CoalCtrl>().isSmall = false;

        coal.transform.position = spawnTr.position;
        coal.transform.localScale = coal.GetComponent<CoalCtrl>().originScale;

        // 보스 입 각도와 맞춰줌
        coal.transform.eulerAngles = spawnTr.eulerAngles;
        coal.SetActive(true);

        // After the first throw, it waits 1 s and starts a new coroutine, which takes count from 1
        // to 2 and ends the pattern.
        if(count != 2)
        {
            yield return new WaitForSeconds(1f);
            PlayPattern();
        }

        else
        {
            count = 0;
            stage3_Boss.Stage3_AnimEndPoint();
            yield break;
        }
    }
}
