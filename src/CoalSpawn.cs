/*
 * Drops small coals from spawnTr on a repeating cycle: Spawn launches one coal, waits coolTime,
 * and calls AutoSpawn, which starts Spawn again. count and dis step through a cycle of countMax
 * spawns, shifting each landing point further right, and both reset when count reaches countMax.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoalSpawn : MonoBehaviour
{
    public Transform spawnTr;
    public float speed = 1f;

    private int count;
    private float dis;
    public int countMax = 4;           // 한번에 스폰할 맥스 값
    public float height = 4f;          // 높이
    public float coolTime = 2f;        // 쿨타임

    private void Start()
    {
        count = 0;
        AutoSpawn();
    }

    private void AutoSpawn()
    {
        // 현재 count값이 4일때 다시 0으로 돌림
        if(count == countMax)
        {
            count = 0;
            dis = 0f;
        }

        StartCoroutine(Spawn());
    }

    /// <summary>
    /// With the default countMax of 4, dis is 3, 6, 12 and 15 for counts 1 to 4. That puts end x at
    /// spawn x -6, -3, +3 and +6, and the larger step at count 3 leaves a gap in the middle.
    /// </summary>
    IEnumerator Spawn()
    {
        // 현재 count++
        count++;

        // 4개씩 밑으로 내려오는 패턴
        // 석탄 작은거 2개씩 나누어서 내려오는 패턴
        if (count == 3)
            dis += 6;

        else
            dis += 3;

        GameObject smallCoal = Singleton<ObjectPool>.Instance.PopFromPool("Coal");
        smallCoal.transform.position = spawnTr.position;
        smallCoal.transform.localScale = smallCoal.GetComponent<CoalCtrl>().originScale * 0.5f;
        smallCoal.GetComponent<CoalCtrl>().isSmall = true;
        smallCoal.GetComponent<CoalCtrl>().speed = speed * 0.8f;

        smallCoal.GetComponent<CoalCtrl>().startPos = spawnTr.position;
        smallCoal.GetComponent<CoalCtrl>().endPos = new Vector2(spawnTr.position.x - 9 + dis, -15f);
        // The apex sits halfway between spawn and landing x, height units above the spawn point.
        smallCoal.GetComponent<CoalCtrl>().middlePos = new Vector2((spawnTr.position.x + smallCoal.GetComponent<CoalCtrl>().endPos.x) / 2f, spawnTr.position.y + height);

        smallCoal.SetActive(true);
        yield return new WaitForSeconds(coolTime);
        AutoSpawn();
    }
}
