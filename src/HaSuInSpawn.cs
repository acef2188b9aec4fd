/*
 * Runs the boss's HaSuIn summon pattern on a cooldown. Update sets canPlay once spawnCoolTime has
 * passed, and PlayPattern then starts one of two coroutines at random. Each coroutine ends by
 * calling the boss's EndPattern and clearing canPlay and onPlay, which restarts the cooldown.
 * StopPattern halts the running coroutine and pools every active object tagged HaSuIn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HaSuInSpawn : MonoBehaviour
{
    public Stage4_Boss stage4_Boss;
    public GameObject gunObj;
    public Transform spawnTr;
    Transform playerTr;
    public Transform[] hasuinSpawnTr;
    public Transform[] randomSpawnTr;

    public bool canPlay;
    bool onPlay;
    public float spawnCoolTime = 9f;
    float timer;
    public int count = 6;

    /// <summary> 서서히 증가하며, max값이 되면 max 횟수만큼 생성됨 </summary>
    public int useCount = -1;

    public int randomCount = 5;

    Coroutine curCor;

    List<GameObject> hasuinList = new List<GameObject>();
    List<GameObject> hasuinBulletList = new List<GameObject>();
    public List<int> numbers;

    // Start is called before the first frame update
    void Start()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
    }

    private void Update()
    {
        if (canPlay)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= spawnCoolTime)
        {
            canPlay = true;
            timer = 0f;
        }
    }

    public void PlayPattern()
    {
        // onPlay blocks a second start while a coroutine is still running, and it is only cleared
        // at the end of each coroutine.
        if (onPlay)
        {
            return;
        }
        onPlay = true;
        // useCount starts at -1, so the first call raises it to 0. Start_BulletHaSuIn spawns 4 +
        // useCount tops, with the extra count capped at 4.
        useCount++;
        // The float Random.Range includes both ends. Values above 0.5 choose the bullet pattern
        // and all others the random-spread pattern.
        int rnd = Random.Range(0f, 1f) > 0.5f ? 1 : 2;
        switch (rnd)
        {
            case 1:
                curCor =StartCoroutine(Start_BulletHaSuIn());
                break;
            case 2:
                curCor = StartCoroutine(Start_RandomHaSuIn());
                break;
        }
    }

    public void StopPattern()
    {
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }
        // Targets are collected by tag rather than from hasuinList, so any active object tagged
        // HaSuIn is stopped and pooled.
        GameObject[] list = GameObject.FindGameObjectsWithTag("HaSuIn");
        for (int i = 0; i < list.Length; i++)
        {
            list[i].GetComponent<HasuinCtrl>().StopPattern();
            ObjectPool.Instance.PushToPool("HaSuIn", list[i]);
        }
    }

    void SetAngle()
    {
        stage4_Boss.arm.transform.eulerAngles = new Vector3(0f, 0f, -90f);
    }

    IEnumerator Start_BulletHaSuIn()
    {
        gunObj.SetActive(true);

        stage4_Boss.PlayerDirectionCheck();
        SetAngle();
        for (int i = 0; i < count; i++)
        {
            GameObject haSuInBullet = ObjectPool.Instance.PopFromPool("HaSuInBullet");
            haSuInBullet.transform.position = spawnTr.position;
            haSuInBullet.transform.eulerAngles = stage4_Boss.arm.transform.eulerAngles;
            haSuInBullet.SetActive(true);
            hasuinBulletList.Add(haSuInBullet);
            yield return new WaitForSeconds(0.1f);
        }

        // posX > 0 means the player is left of the arm, so the arm tilts to 48° unflipped.
        // Otherwise it tilts to -48° and is turned 180° about Y to face right.
        float posX = stage4_Boss.arm.transform.position.x - playerTr.position.x;
        float newDir = posX > 0f ? 0f : 180f;
        float angle = newDir == 0f ? 48f : -48f;

        stage4_Boss.arm.transform.eulerAngles = new Vector3(0f, 0f, angle);
        stage4_Boss.arm.transform.Rotate(0f, newDir, 0f);

        yield return new WaitForSeconds(1.2f);

        // Caps the extra count so the loop below spawns at most 8 tops. Calls 1 through 5 spawn 4,
        // 5, 6, 7 and 8, and every later call stays at 8.
        if (useCount >= 4)
        {
            useCount = 4;
        }
        
        for (int i = 0; i < 4 + useCount; i++)
        {
            GameObject hasuinTop = ObjectPool.Instance.PopFromPool("HaSuIn");

            // rnd picks one of the two spawn points and is also passed on as the type, so each
            // top's type matches the side it appears on.
            int rnd = Random.Range(0f, 1f) > 0.5f ? 0 : 1;
            hasuinTop.transform.position = hasuinSpawnTr[rnd].position;
            hasuinTop.SetActive(true);
            hasuinTop.GetComponent<HasuinCtrl>().HaSuIn_Setting(rnd);
            hasuinList.Add(hasuinTop);
            
            yield return new WaitForSeconds(1f);
        }
        
        gunObj.SetActive(false);
        stage4_Boss.EndPattern();
        canPlay = false;
        onPlay = false;
    }

    IEnumerator Start_RandomHaSuIn()
    {
        stage4_Boss.PlayerDirectionCheck();
        numbers = new List<int>();

        GameObject[] hasuin = new GameObject[randomCount];

        // numbers holds every spawn index once, and each pick removes its index, so the
        // randomCount objects land on distinct points. randomCount must not exceed
        // randomSpawnTr.Length, or the list empties and numbers[rnd] throws.
        for (int i = 0; i < randomSpawnTr.Length; i++)
        {
            numbers.Add(i);
        }

        for (int i = 0; i < randomCount; i++)
        {
            hasuin[i] = ObjectPool.Instance.PopFromPool("HaSuIn");
            int rnd = Random.Range(0, numbers.Count);
            hasuin[i].transform.position = randomSpawnTr[numbers[rnd]].position;
            // Rotate adds a random 0–180° to whatever Z angle the pooled object already has.
            hasuin[i].transform.Rotate(0f, 0f, Random.Range(0f, 180f));
            hasuin[i].SetActive(true);
            hasuin[i].GetComponent<HasuinCtrl>().HaSuIn_Setting(2);
            numbers.Remove(numbers[rnd]);
        }
        yield return new WaitForSeconds(3f);
        for (int i = 0; i < randomCount; i++)
        {
            ObjectPool.Instance.PushToPool("HaSuIn", hasuin[i]);
        }
        stage4_Boss.EndPattern();
        canPlay = false;
        onPlay = false;
    }
}
