/*
 * Runs the stage-two boss's spider-drop pattern as a coroutine that restarts itself. Each round
 * spawns a row of three spiders with ropes and then calls PlayPattern again, until count reaches
 * the boss's phaseCount. When the rounds run out it waits patternEndTerm, then resets its state
 * and plays the end animation. In phase 3, the first finish instead sets isPhase3, shortens the
 * term and plays SpiderDrop2; the next finish clears isPhase3 and restores the term.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderDrop : MonoBehaviour
{
    public Stage2_Boss stage2_Boss;

    public float patternTerm;
    public float patternEndTerm;
    public float ropeSpeed;
    public float spiderSpeed;
    public float spiderDropSpeed;
    public float dropTime;
    public int count;
    public float waitTime = 0.5f;

    public Transform spawnTr;
    public float distance;

    /// <summary>
    /// Holds the last row offset, 0 or 1, or -1 before the first round of a run.
    /// </summary>
    int beforeNum;
    bool isPhase3;
    /// <summary>
    /// Keeps the inspector value of patternTerm so it can be restored after phase 3 sets it to 1
    /// second.
    /// </summary>
    float originTerm;

    Coroutine curCor;
    public AudioSource audioSource;
    public AudioClip spiderDropSound;

    private void Start()
    {
        beforeNum = -1;
        originTerm = patternTerm;
    }

    public void PlayPattern()
    {
        curCor = StartCoroutine(SpawnRopeAndSpider());
    }

    public void StopPattern()
    {
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }
        GameObject[] spawnSpiders = GameObject.FindGameObjectsWithTag("DropSpider");
        for(int i=0;i<spawnSpiders.Length;i++)
        {
            ObjectPool.Instance.PushToPool("DropSpider", spawnSpiders[i]);
        }
    }

    IEnumerator SpawnRopeAndSpider()
    {
        if (count < stage2_Boss.phaseCount)
        {
            count++;

            yield return new WaitForSeconds(waitTime);
            // Only the first round of a run waits waitTime; later rounds started by the recursion
            // wait zero.
            waitTime = 0;

            SettingDrop();

            yield return new WaitForSeconds(patternTerm);
            audioSource.PlayOneShot(spiderDropSound);
            // Restarting through PlayPattern puts the new coroutine in curCor, so StopPattern
            // stops the round that is running.
            PlayPattern();
        }
        else
        {
            yield return new WaitForSeconds(patternEndTerm);

            if (stage2_Boss.phaseCount != 3)
            {
                stage2_Boss.boss_Anim.Play("SpiderDrop_End");
                beforeNum = -1;
                waitTime = 0.5f;
                count = 0;
            }
            else
            {
                if (isPhase3)
                {
                    isPhase3 = false;
                    count = 0;
                    beforeNum = -1;
                    waitTime = 0.5f;
                    patternTerm = originTerm;
                }

                else
                {
                    count = 0;
                    isPhase3 = true;

                    waitTime = 1f;

                    patternTerm = 1f;
                    stage2_Boss.boss_Anim.Play("SpiderDrop2");
                }
            }

        }
    }

    void SettingDrop()
    {
        // Once a previous offset exists, this random pick is replaced, so offsets alternate 0, 1,
        // 0, ... from the second round on.
        int resultNum = (Random.Range(0f, 1f) > 0.5f) ? 1 : 0;
        if (beforeNum == 0) { resultNum = 1; }
        else if (beforeNum == 1) { resultNum = 0; }
        // The first round of the inverted phase repeats the offset carried over from the previous
        // run instead of alternating.
        if (isPhase3 && count==1)
        {
            resultNum = beforeNum;
        }
        beforeNum = resultNum;

        for (int i = 0; i < 3; i++)
        {

            GameObject spider = ObjectPool.Instance.PopFromPool("DropSpider");
            // Inverted rounds mirror the spawn height to the other side of y = 0.
            float posY = (!isPhase3) ? spawnTr.position.y + 2.0f : -(spawnTr.position.y + 2.0f);
            // x = spawnX + (i + r)*distance - r*distance/2; with distance 2, offset 0 gives spawnX
            // + 0, 2, 4 and offset 1 gives spawnX + 1, 3, 5, moving the row by half a spacing.
            spider.transform.position = new Vector2(spawnTr.position.x + (i + resultNum) * distance - distance / 2 * resultNum, posY);
            spider.transform.rotation = Quaternion.identity;
            // Activation runs SpiderDropCtrl.OnEnable, which resets canHit to true, so the values
            // below have to be set after it.
            spider.SetActive(true);
            spider.GetComponent<SpiderDropCtrl>().speed = spiderSpeed;
            spider.GetComponent<SpiderDropCtrl>().dropSpeed = spiderDropSpeed;
            // Unhittable spiders ignore damage and take the mirrored, upward path.
            spider.GetComponent<SpiderDropCtrl>().canHit = !isPhase3;
            spider.GetComponent<SpiderDropCtrl>().dropTime = dropTime;
            spider.GetComponent<SpiderDropCtrl>().PlayPattern();
            // The inverted phase-3 round spawns spiders without ropes.
            if (stage2_Boss.phaseCount == 3 && isPhase3)
            {
                continue;
            }
            GameObject rope = ObjectPool.Instance.PopFromPool("Rope");

            rope.transform.position = new Vector2(spawnTr.position.x + (i + resultNum) * distance - distance / 2 * resultNum, spawnTr.position.y + 2.0f);
            rope.SetActive(true);
            rope.GetComponent<RopeCtrl>().speed = ropeSpeed;
            rope.GetComponent<RopeCtrl>().dropTime = dropTime;
            rope.GetComponent<RopeCtrl>().PlayPattern();
        }
    }
}
