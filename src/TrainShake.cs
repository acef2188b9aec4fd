/*
 * Runs the coal-rain pattern. PlayPattern starts a loop that fires from one of three
 * SelectSpawnCoal points every spawnCycleTime, never the same point twice in a row. Meanwhile
 * Update counts timer up to coolTIme and then stops the loop. At most one big coal is thrown per
 * pattern, chosen by a coin flip on each shot or forced near the end. EndPattern resets state,
 * lengthens coolTIme and notifies the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainShake : MonoBehaviour
{
    public Stage3_Boss stage3_Boss;
    public WingCtrl wingCtrl;
    public SelectSpawnCoal spawnTr1, spawnTr2, spawnTr3;
    public float coolTIme = 2f;                 // 패턴이 끝날 때마다 쿨타임 늘어남
    public float spawnCycleTime = 0.33f;
    private bool isSpawn;
    private float timer;
    private SelectSpawnCoal selectTr;
    private int count;
    private int beforeNum = -1;

    public void PlayPattern()
    {
        StartCoroutine(ShootCoal());
    }

    private SelectSpawnCoal SelectSpawnTr()
    {
        // The integer Range excludes its maximum, so the result is 1, 2 or 3. beforeNum starts at
        // -1, so the first draw is always accepted.
        int ranNum = Random.Range(1, 4);

        // 이전 값이 아닌 다른 변수 받아오기
        while (ranNum == beforeNum)
        {
            ranNum = Random.Range(1, 4);
        }

        beforeNum = ranNum;

        switch (ranNum)
        {
            case 1:
                selectTr = spawnTr1;
                break;

            case 2:
                selectTr = spawnTr2;
                break;

            case 3:
                selectTr = spawnTr3;
                break;
        }

        // 패턴마다 큰 석탄은 한번, 확률로 소환
        if (count == 0)
        {
            bool isRan = Random.Range(0f, 1.0f) > 0.5f ? true : false;

            if (isRan)
            {
                count++;
                selectTr.isBig = true;
                return selectTr;
            }
            else
            {
                // 패턴이 끝나기 전 마지막 소환이면 큰 석탄 소환
                if (coolTIme - timer < spawnCycleTime)
                {
                    count++;
                    selectTr.isBig = true;
                    return selectTr;
                }
                selectTr.isBig = false;
            }
        }

        else
            selectTr.isBig = false;

        return selectTr;
    }

    IEnumerator ShootCoal()
    {        
        // Setting isSpawn also makes Update start counting timer.
        isSpawn = true;

        while (isSpawn)
        {
            // 스폰하였을 때, 스폰한 지점 변경
            SelectSpawnTr().SelectShoot();

            yield return new WaitForSeconds(spawnCycleTime);
        }

        EndPattern();
    }

    private void Update()
    {
        if (!isSpawn)
            return;

        timer += Time.deltaTime;

        // The loop exits after its current wait, so a pattern fires roughly coolTIme /
        // spawnCycleTime shots: about 7 with the defaults.
        if (timer >= coolTIme)
        {
            isSpawn = false;
            timer = 0;
        }
    }

    private void EndPattern()
    {
        count = 0;
        beforeNum = -1;

        // The time goes 2, 2.66, 3.32 and so on, adding about two shots per pattern.
        coolTIme += 0.66f;      // 늘어나는 시간, 쿨타임 변경
        stage3_Boss.Stage3_AnimEndPoint();
    }
}
