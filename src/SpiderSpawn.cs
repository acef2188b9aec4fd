/*
 * Throws spiders for the stage-2 boss. Every spawnCycleTime seconds, Update calls Spawn, which
 * pops four pooled ThrowSpiders, two aimed from the right spawn point and two from the left. Each
 * gets its own cubic Bezier control points and speed for ThrowSpiderCtrl to follow, and in boss
 * phase 3 one of the four is marked as an ink spider. StopPattern halts the timer and returns
 * thrown, wall, floor and ink spiders to their pools by tag. Spawning pauses while stopPlay is set
 * or the boss is dead.
 */
using UnityEngine;

/******************************************************
* 거미 던지기 스크립트
* 
* 함께 생성된 거 = 독거미
* 나머지 = 일반
* 
* 
* *****************************************************/
public class SpiderSpawn : MonoBehaviour
{
    public Stage2_Boss stage2_Boss;

    /// <summary>
    /// Seconds between throws; the inspector value governs only the first throw, since Spawn
    /// overwrites it with 20 or 18.
    /// </summary>
    public float spawnCycleTime;

    public bool stopPlay;

    /// <summary>
    /// Accumulated seconds since the last throw, zeroed on each throw.
    /// </summary>
    public float timer;

    public AudioSource audioSource;
    public AudioClip spiderSpawnSound;

    [Header("Right")]
    public Transform rightSpawnPos;

    /// <summary>
    /// The Range attributes only clamp the inspector sliders to -10 through 20, not values assigned
    /// from code.
    /// </summary>
    [Header("Route 1")]
    [Range(-10, 20)]
    public float R_middleHeight_1;
    [Range(-10, 20)]
    public float R_endPosX_1;
    public float R_speed_1;

    /// <summary>
    /// Route 2 uses the same kinds of fields but places its control points at 0.6 and 0.4 of the x
    /// gap instead of 0.85 and 0.15.
    /// </summary>
    [Header("Route 2")]
    [Range(-10, 20)]
    public float R_middleHeight_2;
    [Range(-10, 20)]
    public float R_endPosX_2;
    public float R_speed_2;

    [Header("Left")]
    [Space(20)]
    public Transform leftSpawnPos;

    [Header("Route 1")]
    [Range(-10, 20)]
    public float L_middleHeight_1;
    [Range(-10, 20)]
    public float L_endPosX_1;
    public float L_speed_1;

    [Header("Route 2")]
    [Range(-10, 20)]
    public float L_middleHeight_2;
    [Range(-10, 20)]
    public float L_endPosX_2;
    public float L_speed_2;



    // Update is called once per frame
    void Update()
    {
        if (stopPlay) return;
        // While the boss is dead the timer does not advance.
        if (stage2_Boss.isDie) return;

        timer += Time.deltaTime;
        // The timer is zeroed rather than reduced by spawnCycleTime, so the overshoot of the frame
        // that crosses the limit is dropped.
        if(timer >= spawnCycleTime)
        {
            timer = 0.0f;
            PlayPattern();
        }
    }

    // 공격 패턴 시작
    public void PlayPattern()
    {
        
       
        Spawn();
    }

    // 공격 패턴 끝
    public void StopPattern()
    {
        // stopPlay only stops Update's timer; PlayPattern can still throw directly while it is
        // set.
        stopPlay = true;

        //ThrowSpider 해제
        GameObject[] throwSpiders = GameObject.FindGameObjectsWithTag("ThrowSpider");
        foreach(GameObject t in throwSpiders)
        {
            Singleton<ObjectPool>.Instance.PushToPool("ThrowSpider", t);
        }

        //wallSpider, smallSpider 해제
        GameObject[] wallSpiders =
                GameObject.FindGameObjectsWithTag("WallSpider");

        foreach (GameObject s in wallSpiders)
        {
            // Objects tagged WallSpider go back under the SmallSpider pool key, the key
            // ThrowSpiderCtrl pops them from.
            Singleton<ObjectPool>.Instance.PushToPool("SmallSpider", s);
        }

        // floorSpider, smallSpider2 해제

        GameObject[] floorSpiders
            = GameObject.FindGameObjectsWithTag("FloorSpider");

        foreach(GameObject s in floorSpiders)
        {
            // Objects tagged FloorSpider likewise return under SmallSpider2.
            Singleton<ObjectPool>.Instance.PushToPool("SmallSpider2", s);
        }

        GameObject[] inkSpiders =
            GameObject.FindGameObjectsWithTag("InkSpider");

        foreach(GameObject s in inkSpiders)
        {
            Singleton<ObjectPool>.Instance.PushToPool("InkSpider", s);
        }
    }
    /***************************
     * 
     * Spawn()
     * 던지는 거미들이 날아감
     * 베지어곡선
     * 
     ***************************/
    // 가운데 = 2개
    // 주변 = 2개
    // 4개 중 하나는 독거미
    void Spawn()
    {
        audioSource.PlayOneShot(spiderSpawnSound);

        // Indices 0 and 1 come from the right side and 2 and 3 from the left; the phase-3 ink pick
        // below chooses among these four.
        GameObject[] throwSpiders = new GameObject[4];

        #region 오른쪽
        // 오른쪽에서 날아가는 거미 오브젝트 불러오기
        throwSpiders[0] = Singleton<ObjectPool>.Instance.PopFromPool("ThrowSpider");
        throwSpiders[0].transform.position = rightSpawnPos.position;

        //정보 입력
        throwSpiders[0].GetComponent<ThrowSpiderCtrl>().startPos = rightSpawnPos.position;
        // Control x values come from the gap between spawn x and endPosX: with spawn x 10 and
        // R_endPosX_1 6 the gap is 4, so middlePos1.x is 3.4 and middlePos2.x is 0.6, both at
        // height R_middleHeight_1.
        throwSpiders[0].GetComponent<ThrowSpiderCtrl>().middlePos1 = 
            new Vector3((rightSpawnPos.position.x - R_endPosX_1)* 0.85f, R_middleHeight_1, transform.position.z);
        throwSpiders[0].GetComponent<ThrowSpiderCtrl>().middlePos2 =
            new Vector3((rightSpawnPos.position.x - R_endPosX_1) * 0.15f, R_middleHeight_1, transform.position.z);
        // The landing x is the negated endPosX and the landing y is two units below the right
        // spawn point; with R_endPosX_1 6 the spider heads for x -6.
        throwSpiders[0].GetComponent<ThrowSpiderCtrl>().endPos = new Vector3(-R_endPosX_1, rightSpawnPos.position.y - 2, transform.position.z);
        throwSpiders[0].GetComponent<ThrowSpiderCtrl>().speed = R_speed_1;
        // All fields are set before activation because ThrowSpiderCtrl follows the curve from its
        // first Update after OnEnable resets time.
        throwSpiders[0].SetActive(true);

        // 오른쪽에서 날아가는 거미 오브젝트 불러오기
        throwSpiders[1] = Singleton<ObjectPool>.Instance.PopFromPool("ThrowSpider");
        throwSpiders[1].transform.position = rightSpawnPos.position;

        //정보 입력
        throwSpiders[1].GetComponent<ThrowSpiderCtrl>().startPos = rightSpawnPos.position;
        // Splitting the gap at 0.6 and 0.4 pulls both control points toward the middle; with a gap
        // of 4 they sit at x 2.4 and 1.6.
        throwSpiders[1].GetComponent<ThrowSpiderCtrl>().middlePos1 = 
            new Vector3((rightSpawnPos.position.x - R_endPosX_2) * 0.6f, R_middleHeight_2, transform.position.z);
        throwSpiders[1].GetComponent<ThrowSpiderCtrl>().middlePos2 = 
            new Vector3((rightSpawnPos.position.x - R_endPosX_2) * 0.4f, R_middleHeight_2, transform.position.z);
        throwSpiders[1].GetComponent<ThrowSpiderCtrl>().endPos = new Vector3(-R_endPosX_2, rightSpawnPos.position.y - 2, transform.position.z);
        throwSpiders[1].GetComponent<ThrowSpiderCtrl>().speed = R_speed_2;
        throwSpiders[1].SetActive(true);
        #endregion
        #region 왼쪽

        // 왼쪽에서 날아가는 거미 오브젝트 불러오기
        throwSpiders[2] = Singleton<ObjectPool>.Instance.PopFromPool("ThrowSpider");
        throwSpiders[2].transform.position = rightSpawnPos.position;

        //정보 입력
        throwSpiders[2].GetComponent<ThrowSpiderCtrl>().startPos = leftSpawnPos.position;
        // The left routes use the same formulas with leftSpawnPos.x and the L_ fields: with spawn
        // x -10 and L_endPosX_1 -6 the gap is -4, giving control x values -3.4 and -0.6 and a
        // landing x of 6.
        throwSpiders[2].GetComponent<ThrowSpiderCtrl>().middlePos1 =
            new Vector3((leftSpawnPos.position.x - L_endPosX_1) * 0.85f, L_middleHeight_1, transform.position.z);
        throwSpiders[2].GetComponent<ThrowSpiderCtrl>().middlePos2 =
            new Vector3((leftSpawnPos.position.x - L_endPosX_1) * 0.15f, L_middleHeight_1, transform.position.z);
        throwSpiders[2].GetComponent<ThrowSpiderCtrl>().endPos = new Vector3(-L_endPosX_1, rightSpawnPos.position.y - 2, transform.position.z);
        throwSpiders[2].GetComponent<ThrowSpiderCtrl>().speed = L_speed_1;
        throwSpiders[2].SetActive(true);


        throwSpiders[3] = Singleton<ObjectPool>.Instance.PopFromPool("ThrowSpider");
        throwSpiders[3].transform.position = rightSpawnPos.position;

        //정보 입력
        throwSpiders[3].GetComponent<ThrowSpiderCtrl>().startPos = leftSpawnPos.position;
        throwSpiders[3].GetComponent<ThrowSpiderCtrl>().middlePos1 =
            new Vector3((leftSpawnPos.position.x - L_endPosX_2) * 0.6f, L_middleHeight_2, transform.position.z);
        throwSpiders[3].GetComponent<ThrowSpiderCtrl>().middlePos2 =
            new Vector3((leftSpawnPos.position.x - L_endPosX_2) * 0.4f, L_middleHeight_2, transform.position.z);
        throwSpiders[3].GetComponent<ThrowSpiderCtrl>().endPos = new Vector3(-L_endPosX_2, rightSpawnPos.position.y - 2, transform.position.z);
        throwSpiders[3].GetComponent<ThrowSpiderCtrl>().speed = L_speed_2;
        throwSpiders[3].SetActive(true);

        #endregion
        // In phase 3 exactly one of the four becomes an ink spider. Integer Random.Range excludes
        // 4, so the index is 0 to 3. The flag is set after activation and cleared by
        // ThrowSpiderCtrl.OnDisable.
        if(stage2_Boss.phaseCount == 3)
        {
            int rand = Random.Range(0, 4);
            throwSpiders[rand].GetComponent<ThrowSpiderCtrl>().isInkSpider = true;
        }

        // The next wait is set here after every throw: 20 seconds normally, 18 in phase 3.
        spawnCycleTime = 20;
        if(stage2_Boss.phaseCount == 3)
        {
            spawnCycleTime = 18;
        }
        
       
    }

}
