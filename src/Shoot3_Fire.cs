/*
 * Plays a charged laser attack in stages: a charge ball grows at the muzzle, a red aim line
 * flashes, and then a laser appears, sweeps slowly toward the player and thins out. While isShoot
 * is set, Update aims the arm, snapping to the player normally and easing toward them when
 * isSlowMove is set. isCheckPlayerPos decides whether the boss keeps turning to face the player.
 * Each stage's objects go into lists so StopPattern can pool whatever is still out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shoot3_Fire : MonoBehaviour
{
    public Stage4_Boss stage4_Boss;
    public Phase1_Shoot phase1_Shoot;
    public Transform spawnTr;
    public Transform armTr;
    Transform playerTr;

    public float readyGrowSpeed = 0.5f;
    public float laserDelay = 1f;
    public float shootTerm = 0.2f;

    bool isShoot;
    bool isSlowMove;
    bool isCheckPlayerPos = true;
    Coroutine curCor;

    List<GameObject> redLinelist = new List<GameObject>();
    List<GameObject> laserlist = new List<GameObject>();
    List<GameObject> laserReadylist = new List<GameObject>();

    private void OnEnable()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
        isShoot = false;
        isSlowMove = false;
        curCor = null;
    }

    public void PlayPattern()
    {
        curCor = StartCoroutine(Shoot3());
    }

    /// <summary>
    /// Pools whatever charge, line and laser objects are still out, then stops the coroutine.
    /// </summary>
    public void StopPattern()
    {
        isShoot = false;
        isCheckPlayerPos = true;
        // Each list is walked backwards so RemoveAt does not shift entries that have not been
        // visited yet.
        for (int i = redLinelist.Count - 1; i >= 0; i--)
        {
            ObjectPool.Instance.PushToPool("RedLine", redLinelist[i]);
            redLinelist.RemoveAt(i);
        }
        for (int i = laserReadylist.Count - 1; i >= 0; i--)
        {
            ObjectPool.Instance.PushToPool("LaserReady", laserReadylist[i]);
            laserReadylist.RemoveAt(i);
        }
        for (int i = laserlist.Count - 1; i >= 0; i--)
        {
            ObjectPool.Instance.PushToPool("Laser", laserlist[i]);
            laserlist.RemoveAt(i);
        }

        if (curCor != null)
        {
            StopCoroutine(curCor);
        }
    }

    private void Update()
    {
        if (!isShoot)
        {
            return;
        }

        if (isCheckPlayerPos)
        {
            stage4_Boss.PlayerDirectionCheck(); 
        }

        Vector3 vec = armTr.position - playerTr.position;
        vec.Normalize();
        float angle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
        float dir = armTr.position.x - playerTr.position.x > 0f ? 0f : 180f;

        if (isSlowMove)
        {
            // Lerp with t = 0.8·deltaTime closes a fixed share of the gap each frame, about 55%
            // per second at 60 fps, so the laser trails the player. This branch skips the 180° X
            // flip.
            armTr.rotation = Quaternion.Lerp(armTr.rotation, Quaternion.Euler(0f, 0f, angle), 0.8f * Time.deltaTime);
            return;
        }
        armTr.rotation = Quaternion.Euler(0f, 0f, angle);
        armTr.Rotate(dir, 0f, 0f);
    }

    IEnumerator Shoot3()
    {
        isShoot = true;
        GameObject laserReady = ObjectPool.Instance.PopFromPool("LaserReady");
        // The ball starts at 0.1 and grows by readyGrowSpeed (0.5) per second for about 1 s,
        // ending near 0.6. It stays parented to spawnTr while charging and is left in place once
        // unparented.
        laserReady.transform.localScale = Vector3.one * 0.1f;
        laserReady.transform.position = spawnTr.position;
        laserReady.transform.parent = spawnTr;
        laserReady.SetActive(true);
        laserReadylist.Add(laserReady);

        float elapsedTimer = 0f;
        while (elapsedTimer <= 1f)
        {
            laserReady.transform.localScale += Vector3.one * readyGrowSpeed * Time.deltaTime;
            yield return null;
            elapsedTimer += Time.deltaTime;
        }
        laserReady.transform.parent = null;

        // Clearing isShoot freezes the arm while the red line shows.
        isShoot = false;
        GameObject redLine = ObjectPool.Instance.PopFromPool("RedLine");
        redLine.transform.localScale = new Vector3(0f, 0.02f, 1f);
        redLine.transform.position = spawnTr.position;
        redLine.transform.eulerAngles = armTr.eulerAngles;
        redLine.SetActive(true);
        redLinelist.Add(redLine);

        elapsedTimer = 0f;
        while(elapsedTimer <= 0.2f)
        {
            // Scale X starts at 0 and drops by 25 per second for about 0.2 s, ending near -5, so
            // the line stretches along the arm's negative local X.
            redLine.transform.localScale -= new Vector3(readyGrowSpeed * 50f * Time.deltaTime, 0f, 0f);
            yield return null;
            elapsedTimer += Time.deltaTime;
        }
        yield return new WaitForSeconds(1f);
        ObjectPool.Instance.PushToPool("LaserReady", laserReady);
        ObjectPool.Instance.PushToPool("RedLine", redLine);
        laserReadylist.Remove(laserReady);
        redLinelist.Remove(redLine);
        // From here on the boss stops turning, and the arm eases after the player through the slow
        // branch in Update.
        isCheckPlayerPos = false;
        isShoot = true;
        isSlowMove = true;
        GameObject laser = ObjectPool.Instance.PopFromPool("Laser");
        laser.GetComponent<Collider2D>().enabled = true;
        laser.transform.localScale = new Vector3(0f, 1f, 1f);
        laser.transform.position = spawnTr.position;
        laser.transform.parent = spawnTr;
        // The laser copies the red line's angle, which is the arm's angle at the moment aiming
        // froze.
        laser.transform.eulerAngles = redLine.transform.eulerAngles;
        laserlist.Add(laser);
        laser.SetActive(true);

        elapsedTimer = 0f;
        while (elapsedTimer <= 0.1f)
        {
            // Scale X grows by 7.5 per second for about 0.1 s, reaching roughly 0.75. Because it
            // is parented to spawnTr, the laser sweeps with the arm.
            laser.transform.localScale += new Vector3(readyGrowSpeed * 15f * Time.deltaTime, 0f, 0f);
            yield return null;
            elapsedTimer += Time.deltaTime;
        }
        while (laser.transform.localScale.y >= 0f)
        {
            // Y shrinks from 1 at 3 per second, taking about 0.33 s in all. The collider turns off
            // once Y reaches 0.2, so the thin remnant no longer hits.
            if (laser.transform.localScale.y <= 0.2f)
            {
                laser.GetComponent<Collider2D>().enabled = false;
            }
            laser.transform.localScale -= new Vector3(0f, readyGrowSpeed * 6f * Time.deltaTime, 0f);
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);
        stage4_Boss.Phase1_EndShoot();
        phase1_Shoot.canPlay = false;
        phase1_Shoot.onPlay = false;
        stage4_Boss.onPattern = false;
        laser.transform.parent = null;
        ObjectPool.Instance.PushToPool("Laser", laser);
        laserlist.Remove(laser);
        isShoot = false;
        isSlowMove = false;
        isCheckPlayerPos = true;
    }
}
