/*
 * Boss web-shooting pattern. Shoot pops pooled ShootSpider objects into a left column, a right
 * column and a bottom row and slides them out, then after shootWaitTime fires shootCount of them,
 * picked at random without repeats, shootTerm apart. Two seconds later it sends every spider back
 * and plays the boss's "ShootWeb_End" animation. shootCount rises by one per run up to 18, and
 * StopPattern aborts a run and pools every tagged spider and web.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootWeb : MonoBehaviour
{
    public Stage2_Boss stage2_Boss;

    [Header("Left")]
    public Transform spawnTr_L;
    public float height_L;

    [Header("Right")]
    public Transform spawnTr_R;
    public float height_R;

    [Header("Bottom")]
    public Transform spawnTr_B;
    public float distance_B;
    public List<GameObject> numbers = new List<GameObject>();

    /// <summary>
    /// count sizes the spider array and the final EndPattern loop, so it must equal count_L +
    /// count_R + count_B (4 + 4 + 10 = 18 by default).
    /// </summary>
    public int count = 18;
    public int shootCount = 5;
    public float shootTerm = 0.2f;

    public int count_L = 4;
    public int count_R = 4;
    public int count_B = 10;

    public float shootWaitTime = 1.0f;
    Coroutine curCor;


    private void Update()
    {
        // On a test boss, the H key starts the pattern directly.
        if (stage2_Boss.isTest && Input.GetKeyDown(KeyCode.H))
        {
            PlayPattern();
        }
    }
    public void PlayPattern()
    {
        // Keeps the latest run so StopPattern can stop it.
        curCor = StartCoroutine(Shoot());
    }
    public void StopPattern()
    {
        if (curCor != null)
            StopCoroutine(curCor);
        // Stopping mid-run skips EndPattern and the end animation, so spiders and webs still out
        // are found by tag and returned to their pools directly.
        GameObject[] destroyTarget = GameObject.FindGameObjectsWithTag("ShootSpider");
        for (int i = 0; i < destroyTarget.Length; i++)
        {
            Singleton<ObjectPool>.Instance.PushToPool("ShootSpider", destroyTarget[i]);
        }
        GameObject[] destroyTargetWeb = GameObject.FindGameObjectsWithTag("SmallSpiderWeb");
        for (int i = 0; i < destroyTargetWeb.Length; i++)
        {
            Singleton<ObjectPool>.Instance.PushToPool("SmallSpiderWeb", destroyTargetWeb[i]);
        }
    }
    IEnumerator Shoot()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject[] wallSpider = new GameObject[count];
        // A fresh list each run holds the spiders not yet fired.
        numbers = new List<GameObject>();
        int number = 0;
        for (int i = 0; i < count_L; i++)
        {
            wallSpider[number] = Singleton<ObjectPool>.Instance.PopFromPool("ShootSpider");
            Vector3 vec = new Vector3(0, height_L * i, 0);
            // Left spiders stack downward from spawnTr_L in steps of height_L and take its
            // rotation.
            wallSpider[number].transform.position = spawnTr_L.position - vec;
            wallSpider[number].transform.rotation = spawnTr_L.rotation;
            wallSpider[number].SetActive(true);

            // ShootPattern only slides the spider out, so setting min, max and typeNumber after it
            // still applies to the later shot.
            wallSpider[number].GetComponent<ShootSpiderCtrl>().ShootPattern();
            wallSpider[number].GetComponent<ShootSpiderCtrl>().min = 1;
            wallSpider[number].GetComponent<ShootSpiderCtrl>().max = 4;
            // The top two left spiders get type 0 (negated angles) and the rest type 1; the right
            // column below uses the reverse.
            if (i < 2)
            {
                wallSpider[number].GetComponent<ShootSpiderCtrl>().typeNumber = 0;
            }
            else
            {
                wallSpider[number].GetComponent<ShootSpiderCtrl>().typeNumber = 1;
            }
            numbers.Add(wallSpider[number]);
            number++;
        }
        for (int i = 0; i < count_R; i++)
        {
            wallSpider[number] = Singleton<ObjectPool>.Instance.PopFromPool("ShootSpider");
            Vector3 vec = new Vector3(0, height_R * i, 0);
            wallSpider[number].transform.position = spawnTr_R.position - vec;
            wallSpider[number].transform.rotation = spawnTr_R.rotation;
            wallSpider[number].SetActive(true);

            wallSpider[number].GetComponent<ShootSpiderCtrl>().ShootPattern();
            wallSpider[number].GetComponent<ShootSpiderCtrl>().min = 1;
            wallSpider[number].GetComponent<ShootSpiderCtrl>().max = 4;
            if (i < 2)
            {
                wallSpider[number].GetComponent<ShootSpiderCtrl>().typeNumber = 1;
            }
            else
            {
                wallSpider[number].GetComponent<ShootSpiderCtrl>().typeNumber = 0;
            }
            numbers.Add(wallSpider[number]);
            number++;
        }
        for (int i = 0; i < count_B; i++)
        {
            wallSpider[number] = Singleton<ObjectPool>.Instance.PopFromPool("ShootSpider");
            Vector3 vec = new Vector3(distance_B * i ,0, 0);
            // Bottom spiders run leftward from spawnTr_B in steps of distance_B, with min 3, max 5
            // and type 2, giving 45, 0 or 22.5 degrees of either sign.
            wallSpider[number].transform.position = spawnTr_B.position - vec;
            wallSpider[number].transform.rotation = spawnTr_B.rotation;
            wallSpider[number].SetActive(true);
            wallSpider[number].GetComponent<ShootSpiderCtrl>().ShootPattern();
            wallSpider[number].GetComponent<ShootSpiderCtrl>().min = 3;
            wallSpider[number].GetComponent<ShootSpiderCtrl>().max = 5;
            wallSpider[number].GetComponent<ShootSpiderCtrl>().typeNumber = 2;
            numbers.Add(wallSpider[number]);
            number++;
        }
        yield return new WaitForSeconds(shootWaitTime);

        for (int i = 0; i < shootCount; i++)
        {
            // Each pick is removed from numbers so no spider fires twice in a run; shootCount must
            // stay at or below the spawned total, which the cap of 18 keeps with the default
            // counts.
            int rnd = Random.Range(0, numbers.Count);
            numbers[rnd].GetComponent<ShootSpiderCtrl>().SelectAngleAndShoot();
            numbers.Remove(numbers[rnd]);
            yield return new WaitForSeconds(shootTerm);
        }
        // With the default of 5, runs fire 5, 6, 7 webs and so on, stopping at 18.
        if(shootCount < 18)
        shootCount += 1;
        yield return new WaitForSeconds(2.0f);

        // Every spider, fired or not, is pulled back and pooled by its own EndPattern.
        for (int i = 0; i < count; i++)
        {
            wallSpider[i].GetComponent<ShootSpiderCtrl>().EndPattern();
        }

        stage2_Boss.boss_Anim.Play("ShootWeb_End");
    }
}
