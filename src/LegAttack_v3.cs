/*
 * Throws legs in bursts of two. SpawnLeg pops a "LegAttack_v3" at one of four spots, sets its
 * speed, waits patternTerm and runs again until two are out, then sets isSpawn 1 s later. Update
 * then waits coolTime seconds, unless the boss is dead, and starts the next burst. StopPattern
 * stops the running spawn, resets the cycle and returns every "Leg_v3"-tagged object to the pool.
 */
using UnityEngine;
using System.Collections;

public class LegAttack_v3 : MonoBehaviour 
{
    public Stage3_Boss stage3_Boss;
    public Transform SpawnTr1;
    public Transform SpawnTr2;
    public float height = 2f;
    public float speed = 5f;
    public float coolTime = 1f;
    private float h;
    public float patternTerm = 1f;
    private float timer;
    public bool isSpawn;
    private Transform selectTr;
    private float selectDeg;
    private int count;
    private Coroutine curCor;
    public AudioSource audioSource;
    public AudioClip bird3Sound;

    private int beforeNum = -1;

    private void Update()
    {
        if (!isSpawn || stage3_Boss.isDie)
            return;

        timer += Time.deltaTime;

        if(timer >= coolTime)
        {
            timer = 0f;
            // Clearing isSpawn holds Update idle while the burst runs; SpawnLeg sets it again when
            // the burst ends.
            isSpawn = false;
            PlayPattern();
        }
    }

    public void PlayPattern()
    {
        curCor = StartCoroutine(SpawnLeg());
    }

    public void StopPattern()
    {
        if(curCor != null)
            StopCoroutine(curCor);

        isSpawn = false;
        count = 0;

        GameObject[] legs = GameObject.FindGameObjectsWithTag("Leg_v3");

        for(int i = 0; i < legs.Length; ++i)
        {
            ObjectPool.Instance.PushToPool("LegAttack_v3", legs[i]);          
        }
    }

    public void RePlayPattern()
    {
        // count is not reset here; StopPattern is what zeroes it.
        timer = 0f;
        isSpawn = false;
        PlayPattern();
    }

    private IEnumerator SpawnLeg()
    {
        count += 1;

        SelectPos();

        audioSource.PlayOneShot(bird3Sound);
        GameObject leg = ObjectPool.Instance.PopFromPool("LegAttack_v3");
        leg.transform.position = selectTr.position + new Vector3(0f, h);
        leg.transform.eulerAngles = new Vector3(0f, 0f, selectDeg);
        leg.GetComponent<LegAttack_v3Ctrl>().speed = speed;
        leg.SetActive(true);
        yield return new WaitForSeconds(patternTerm);
        // count is 1 after the first throw, which starts another; the second throw makes it 2 and
        // ends the burst.
        if (count != 2)
        {
            PlayPattern();
        }
        else
        {
            yield return new WaitForSeconds(1f);
            count = 0;
            isSpawn = true;
        }
    }

    private void SelectPos()
    {
        // Integer Random.Range excludes 5, so spot is 1 to 4, and the loop never picks the same
        // spot twice in a row. Spots 1 and 2 use SpawnTr1 at 90°, spots 3 and 4 use SpawnTr2 at
        // -90°, and spots 2 and 4 are raised by height.
        int spot = Random.Range(1, 5);

        while (true)
        {
            if (beforeNum != spot)
                break;

            spot = Random.Range(1, 5);
        }

        beforeNum = spot;

        switch (spot)
        {
            case 1:
                selectTr = SpawnTr1;
                selectDeg = 90f;
                h = 0f;
                break;
            case 2:
                selectTr = SpawnTr1;
                selectDeg = 90f;
                h = height;
                break;
            case 3:
                selectTr = SpawnTr2;
                selectDeg = -90f;
                h = 0f;
                break;
            case 4:
                selectTr = SpawnTr2;
                selectDeg = -90f;
                h = height;
                break;
        }
    }
}
