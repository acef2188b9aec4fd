/*
 * Drives one summoned top. Once HaSuIn_Setting configures it, it drifts along its local Y axis and
 * periodically fires a laser from one of its spawn points. OneLaserAttack fires the first laser
 * after a random delay and then one every laserTerm seconds. SpawnLaser records each laser so
 * StopPattern can pool them, and touching a House-tagged collider pools the top together with its
 * latest laser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HasuinTopCtrl : MonoBehaviour
{
    public Transform[] laserSpawnTr;
    public bool isMove;
    public float speed;
    public float showTime;
    public float laserTerm;
    public float timer;
    public float dir;
    public bool isDie;
    public float angle;
    public bool isTwo;
    Transform spawnTr;
 
    GameObject laser1;
    GameObject laser2;
    GameObject laser3;
    List<GameObject> hasuinLaser = new List<GameObject>();

    private void Update()
    {
        if (isDie || !isMove)
        {
            return;
        }
        transform.Translate(0f, dir * speed * Time.deltaTime, 0f);
    }

    public void StopPattern()
    {
        // Iterating backwards keeps RemoveAt from shifting entries that have not been visited yet.
        for (int i = hasuinLaser.Count - 1; i >= 0; i--)
        {
            ObjectPool.Instance.PushToPool("HasuinLaser", hasuinLaser[i]);
            hasuinLaser.RemoveAt(i);
        }
    }

    public void HaSuIn_Setting(int typeNumber)
    {
        // Type 0 moves faster and fires short, frequent lasers (shown 0.75 s every 3.5 s, facing
        // -90°). Type 1 moves slower and fires longer, rarer ones (1.5 s every 6 s, facing 90°).
        // Any other number leaves the object unconfigured.
        switch (typeNumber)
        {
            case 0:
                speed = 1.8f;
                showTime = 0.75f;
                laserTerm = 3.5f;
                timer = Random.Range(0f, 1f);
                dir = 1f;
                spawnTr = laserSpawnTr[1];
                isDie = false;
                isMove = true;
                isTwo = false;
                transform.eulerAngles = new Vector3(0f, 0f, -90f);
                StartCoroutine(OneLaserAttack());
                break;
            case 1:
                speed = 1.2f;
                showTime = 1.5f;
                laserTerm = 6f;
                timer = Random.Range(0.1f, 1.5f);
                dir = 1f;
                spawnTr = laserSpawnTr[0];
                isDie = false;
                isMove = true;
                isTwo = false;
                transform.eulerAngles = new Vector3(0f, 0f, 90f);
                StartCoroutine(OneLaserAttack());
                break;
        }
    }

    IEnumerator OneLaserAttack()
    {
        float elapsedTimer = 0f;
        while (!isDie)
        {
            elapsedTimer += Time.deltaTime;
            if (elapsedTimer >= timer)
            {
                // timer first holds the random start delay and is replaced by laserTerm after the
                // first shot. For type 0, a laser therefore fires at 0–1 s and then every 3.5 s.
                timer = laserTerm;
                elapsedTimer = 0f;
                SpawnLaser();
            }
            yield return null;
        }
    }

    void SpawnLaser()
    {
        laser1 = ObjectPool.Instance.PopFromPool("HasuinLaser");
        laser1.transform.position = spawnTr.position;
        // Parenting to spawnTr makes the laser follow the moving top. Destroy unparents it before
        // pooling.
        laser1.transform.parent = spawnTr;
        laser1.transform.eulerAngles = spawnTr.eulerAngles;
        laser1.transform.localScale = new Vector3(0f, 0.26f, 1f);
        laser1.SetActive(true);
        laser1.GetComponent<LaserCtrl>().Show_Laser(showTime);
        hasuinLaser.Add(laser1);
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("House") && !isTwo)
        {
            Destroy();
        }
    }

    void Destroy()
    {
        // laser1 holds only the most recently spawned laser, so only that one is unparented and
        // pooled here.
        laser1.transform.parent = null;
        ObjectPool.Instance.PushToPool("HasuinLaser", laser1);
        ObjectPool.Instance.PushToPool("HaSuIn", gameObject);
    }
}
