using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drops pooled train legs: one from the boss foot in phase 1, and in phase 2 two at a time over
/// random warned points near the player.
/// </summary>
public class LegDrop : MonoBehaviour
{
    public Stage3_Boss stage3_Boss;
    public Transform spawnTr;
    public float upSpeed = 5f;
    public float downSpeed = 5f;
    public bool isPhase2;

    public float coolTime;
    public int warningAreaCount = 5;      // 보스의 공격영역 총 개수
    public float dis = 1f;               // 기준점으로부터 다음 영역점까지 거리
    public float[] pos;                 // 소환위치 영역 배열
    public float[] selectPos;           // 무작위로 고른 소환위치 영역 배열
    public float timer;
    private bool isSpawn;
    public bool enter;

    private int beforeNum = -1;
    private Transform playerTr;         // 현재 위치한 스테이지 플레이어 트랜스폼

    public SkyInkFire skyInkFire;

    public Animator smallSteamAnim;
    public Animator bigSteamAnim;

    public AudioSource audioSource;
    public AudioClip steamSound;
    public AudioClip throwSound;
    public AudioClip warningSound;

    private int count;

    private void Start()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
        // pos is sized once here, so changing warningAreaCount later in play does not resize it.
        pos = new float[warningAreaCount];
    }

    private void Update()
    {
        // 2페이즈 돌입 시 자동으로 기차다리 떨어짐
        if (!isPhase2 || !isSpawn)
            return;

        timer += Time.deltaTime;

        // The countdown only runs while isSpawn is true, and it is cleared here so no second
        // volley starts before WarningAndDrop sets it back.
        if (timer >= coolTime)
        {
            timer = 0;
            isSpawn = false;
            StartCoroutine(WarningAndDrop());
        }
    }

    public void PlayPattern()
    {
        StartCoroutine(LegSpawn());
    }

    IEnumerator LegSpawn()
    {
        GameObject leg = Singleton<ObjectPool>.Instance.PopFromPool("LegDrop");
        leg.GetComponent<LegDropCtrl>().downSpeed = downSpeed;

        // 1페이즈에서 떨어지는 기차다리
        if (!isPhase2)
        {
            // 보스가 발 드는 애니메이션과 함께 생성
            audioSource.PlayOneShot(steamSound);
            smallSteamAnim.Play("Steam");
            bigSteamAnim.Play("Steam");
            yield return new WaitForSeconds(0.3f);
            audioSource.PlayOneShot(throwSound);
            leg.GetComponent<LegDropCtrl>().upSpeed = upSpeed;
            leg.GetComponent<LegDropCtrl>().stage3_Boss = stage3_Boss;
            leg.transform.position = spawnTr.position;
        }

        // 2페이즈에서 떨어지는 기차다리
        else
        {
            leg.GetComponent<LegDropCtrl>().isPhase2 = isPhase2;
            // Each call takes the next of the two chosen points, so the two legs started together
            // land on different spots.
            leg.transform.position = new Vector2(selectPos[count], transform.position.y);        // selectPos 배열에있는 값들 중, 0번째, 1번째 차례대로 스폰

            // 코루틴이 2번 실행될때동안만(각각 배열에 있는 0, 1번째 소환)
            // 누적시켜나가기 전 count 변수를
            // 다시 0으로되돌림, 3번째 배열의 2번째(0부터시작) 누적되면
            // 배열에 4번째 2가 넘어가면서 에러가 나게됨
            count++;

            // count wraps after two legs because selectPos is only filled at indices 0 and 1 per
            // volley.
            if (count == 2)
                count = 0;
        }

        leg.SetActive(true);
    }

    void SelectPos()
    {
        float selectPos_x = playerTr.position.x;

        // 하나 스폰예정 지점 (spawnIndicator 영역으로 명명함)
        for (int i = 0; i < warningAreaCount; i++)
        {
            // 배열[스폰위치]  =  (플레이어x좌표) + (배열 인덱스 * 다음 소환지점);
            pos[i] = selectPos_x + (i * dis);
        }

        // Picks two distinct area indices; beforeNum is cleared at the end so the next volley may
        // reuse either one. With warningAreaCount 1 the retry loop would never end.
        for (int i = 0; i < 2; i++)
        {
            int selectNum = Random.Range(0, pos.Length);        // 소환지점 배열 중 무작위로 하나 고름

            // 만약 두개 스폰하는 도중, 나온 값이 전 스폰지점과 같다면 다시 골라줌
            while (selectNum == beforeNum)
            {
                selectNum = Random.Range(0, pos.Length);
            }

            selectPos[i] = pos[selectNum];
            beforeNum = selectNum;
        }

        beforeNum = -1;
    }

    IEnumerator WarningAndDrop()
    {
        SelectPos();
        audioSource.PlayOneShot(warningSound);

        for (int i = 0; i < 2; i++)
        {
            GameObject warning = Singleton<ObjectPool>.Instance.PopFromPool("Warning");
            warning.transform.position = new Vector2(selectPos[i], 0);
            warning.SetActive(true);
        }

        // The 0.8 s gap gives the player time to read the warnings before the legs start falling.
        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < 2; i++)
            PlayPattern();

        // Each volley shortens the cooldown by 0.2 s until it is at or under 1, then it is held at
        // 1. Example: 2.0 goes to 1.8, 1.6, 1.4, 1.2, 1.0, then stays at 1.
        if (coolTime > 1)
            coolTime -= 0.2f;

        else
            coolTime = 1f;

        isSpawn = true;
    }

    /// <summary>
    /// Entering phase 2 switches off SkyInkFire and starts the leg volleys, and the enter flag
    /// makes this happen only once.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !enter)
        {
            skyInkFire.canUse = false;
            enter = true;
            isSpawn = true;
            isPhase2 = true;
        }
    }
}
