/*
 * Controls one pooled HaSuIn object, set up by HaSuIn_Setting with a type number. Types 0 and 1
 * move along the object's local up axis and fire a pooled laser from one spawn point on a
 * repeating timer. Type 2 stays still, shows two red warning lines for 1.5 seconds, and then fires
 * lasers from both spawn points at once. Lasers from the repeating timer are kept in a list so
 * StopPattern can return them to the pool. Touching a House-tagged collider returns a type 0 or 1
 * object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HasuinCtrl : MonoBehaviour
{
    public bool isMove;
    public float speed;
    public float showTime;
    public float laserTerm;
    public float timer;
    public float dir;
    public bool isDie;
    public Transform[] laserSpawnTr;
    Transform spawnTr;
    public float angle;
    public bool isTwo;
    List<GameObject> hasuinLaser = new List<GameObject>();

    private void Update()
    {
        // Type 2 sets isMove false, so only types 0 and 1 move. Both use dir 1, so their z
        // rotation of -90 or 90 degrees decides which world direction local up points.
        if(isDie || !isMove) return;
        transform.Translate(0, dir * speed *Time.deltaTime, 0);        
    }

    public void StopPattern() 
    {
        // Walks backward so that RemoveAt does not shift entries not yet visited. Only lasers
        // added by SpawnLaser are in this list.
        for (int i = hasuinLaser.Count - 1; i >= 0; i--)
        {
            ObjectPool.Instance.PushToPool("HasuinLaser", hasuinLaser[i]);
            hasuinLaser.RemoveAt(i);
        }
    }

    public void HaSuIn_Setting(int typeNumber) 
    {
        switch (typeNumber) 
        {
            // 타입에 따른 설정
            case 0:
                speed = 1.8f;
                showTime = 0.75f;
                laserTerm = 3.5f;
                // The first shot comes after a random delay. OneLaserAttack then replaces timer
                // with laserTerm, so later shots come 3.5 seconds apart.
                timer = Random.Range(0f, 1f);
                dir = 1;
                spawnTr = laserSpawnTr[1];
                isDie = false;
                isMove = true;
                isTwo = false;
                transform.eulerAngles = new Vector3(0, 0, -90);
                StartCoroutine(OneLaserAttack());
                break;

            case 1:
                speed = 1.2f;
                showTime = 1.5f;
                laserTerm = 6f;
                timer = Random.Range(0.1f, 1.5f);
                dir = 1;
                spawnTr = laserSpawnTr[0];
                isDie = false;
                isMove = true;
                isTwo = false;
                transform.eulerAngles = new Vector3(0, 0, 90);
                StartCoroutine(OneLaserAttack());
                break;

            case 2:
                // Type 2 keeps the speed, dir, spawnTr and rotation it already had. Setting isTwo
                // makes it ignore House collisions.
                isDie= false;
                showTime = 1f;
                isMove = false;
                isTwo = true;
                StartCoroutine(TwoLaserAttack());
                break;
        }
    }

    IEnumerator OneLaserAttack() 
    {
        float elapsedTimer = 0f;
        while (!isDie) 
        {
            elapsedTimer += Time.deltaTime;
            // Example for type 1 with a drawn timer of 0.8: the first laser fires at 0.8 s, then
            // one every 6 s, because timer becomes laserTerm after the first shot.
            if (elapsedTimer >= timer) 
            {
                timer = laserTerm;
                elapsedTimer = 0;
                SpawnLaser();
            }
            yield return null;
        }
    }

    IEnumerator TwoLaserAttack() 
    {
        
        yield return new WaitForSeconds(1f);
        SpawnRedLine();
    }

    void SpawnLaser() 
    {
        GameObject laser = ObjectPool.Instance.PopFromPool("HasuinLaser");
        laser.transform.position = spawnTr.position;
        // The laser is parented to spawnTr so it follows the moving object. Its x scale starts at
        // zero before Show_Laser receives showTime.
        laser.transform.parent = spawnTr;
        laser.transform.eulerAngles = spawnTr.eulerAngles;
        laser.transform.localScale = new Vector3(0, 0.26f, 1);
        laser.SetActive(true);
        laser.GetComponent<LaserCtrl>().Show_Laser(showTime);
        hasuinLaser.Add(laser);
    }

    void SpawnRedLine() => StartCoroutine(RedLine());

    IEnumerator RedLine() 
    {
        GameObject redLine1 = ObjectPool.Instance.PopFromPool("RedLine");
        redLine1.transform.position = laserSpawnTr[0].position;
        redLine1.transform.parent = laserSpawnTr[0];
        redLine1.transform.localScale = new Vector3(10, 0.02f, 1);
        redLine1.transform.eulerAngles = laserSpawnTr[0].eulerAngles;
        redLine1.SetActive(true);

        GameObject redLine2 = ObjectPool.Instance.PopFromPool("RedLine");
        redLine2.transform.position = laserSpawnTr[1].position;
        redLine2.transform.parent = laserSpawnTr[1];
        redLine2.transform.localScale = new Vector3(10, 0.02f, 1);
        redLine2.transform.eulerAngles = laserSpawnTr[1].eulerAngles;
        redLine2.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        // The warning lines are detached from the spawn points before they go back to the pool.
        redLine1.transform.parent = null;
        redLine2.transform.parent = null;
        ObjectPool.Instance.PushToPool("RedLine", redLine1);
        ObjectPool.Instance.PushToPool("RedLine", redLine2);
        TwoSpawnLaser();

    }

    void TwoSpawnLaser() 
    {
        // These two lasers come from the HasuinLaser2 pool and are not added to the tracked list,
        // so StopPattern does not return them.
        GameObject hasuinLaser = ObjectPool.Instance.PopFromPool("HasuinLaser2");
        hasuinLaser.transform.position = laserSpawnTr[0].position;
        hasuinLaser.transform.parent = laserSpawnTr[0];
        hasuinLaser.transform.localScale = new Vector3(0, 0.26f, 1);
        hasuinLaser.transform.eulerAngles = laserSpawnTr[0].eulerAngles;
        hasuinLaser.SetActive(true);
        hasuinLaser.GetComponent<LaserCtrl>().Show_Laser(showTime);

        GameObject hasuinLaser2 = ObjectPool.Instance.PopFromPool("HasuinLaser2");
        hasuinLaser2.transform.position = laserSpawnTr[1].position;
        hasuinLaser2.transform.parent = laserSpawnTr[1];
        hasuinLaser2.transform.localScale = new Vector3(0, 0.26f, 1);
        hasuinLaser2.transform.eulerAngles = laserSpawnTr[1].eulerAngles;
        hasuinLaser2.SetActive(true);
        hasuinLaser2.GetComponent<LaserCtrl>().Show_Laser(showTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Type 2 objects, with isTwo set, stay in the scene when they touch a House collider.
        if (other.tag.Equals("House") && !isTwo)
        {
            Destroy();
        }

    }

    private void Destroy() 
    {
        ObjectPool.Instance.PushToPool("HaSuIn", gameObject);
    }
}
