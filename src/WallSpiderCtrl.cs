/*
 * Runs a small spider that crawls in straight lines and clings to walls. Update cycles between
 * moving along dirVec for waitTime seconds, idling for one second and picking a new direction
 * through SelectDir. Touching a Wall or Bottom trigger while moving stops the spider and stores
 * that WallInfo, so the next choice heads away from the surface. On death it turns off its
 * collider, falls and returns to the SmallSpider pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/******************************************************
 * 
 * 벽쪽에 붙은 스파이더
 * isTime : 타이머가 WaitTime 시간이 될때까지 작동한다
 * 대기하면서 벽쪽에 부착한다(Move를 한번 실행)
 * Idle 대기를 하며 방향을 변경시킨다.
 * 
 * *****************************************************/
public class WallSpiderCtrl : EnemyObject
{
    /// <summary>
    /// Set when the spider touches a Wall or Bottom trigger and cleared right after the next
    /// SelectDir, so surface information steers only one direction choice.
    /// </summary>
    private bool isFloor;
    public float speed = 1;
    public int damage = 20;
    #region isMove
    private Vector3 dirVec;
    private bool isMove = true;
    public bool isTime = true;
    /// <summary>
    /// Sign applied to dirVec: 1 moves along it, -1 against it.
    /// </summary>
    private float dir = 1;

    private float timer;
    private float waitTime;
    #endregion

    WallInfo wallInfo;
    Animator anim;



    public override void OnEnable()
    {
        anim = GetComponent<Animator>();

        base.OnEnable();

        GetComponent<Collider2D>().enabled = true;
        waitTime = Random.Range(1.0f, 2.0f);
        timer = 0;
        isMove = true;
        isTime = true;
        dir = 1;
        timer = 0;
        // waitTime ends at 0 here, so timer reaches it on the first frame: the spider idles at
        // once and picks its first direction one second later.
        waitTime = 0;
    }
    protected override void Update()
    {
        // isTime gates the whole movement cycle; a dead spider neither moves nor changes
        // direction.
        if (!isTime || isDie) return;
     
        timer += Time.deltaTime;
        // Example with waitTime 1.5: the spider moves until timer 1.5, idles until 2.5, then timer
        // resets and SelectDir draws a new waitTime between 1 and 2.
        if(timer >= waitTime)
        {
            isMove = false;
            anim.Play("Idle");
            if(timer >= waitTime + 1)
            {
                anim.Play("Move");
                timer = 0;
                SelectDir();
                isFloor = false;
            }
            
        }
        // Touching a surface also clears isMove, so the spider halts until the idle step ends.
        if (!isMove) return;
        transform.position += dirVec * dir * speed * Time.deltaTime;

       
    }

    #region OnHit
    public override void Take_Damage(int damage)
    {
        if (isDie) return;
        base.Take_Damage(damage);
        curHp -= damage;

        if (curHp <= 0)
        {
            anim.Play("Death");
            isDie = true;
            // isDie is set first, which keeps Take_Damage and Update from acting while the fall
            // coroutine runs.
            StartCoroutine(StartDie());
        }
    }

    IEnumerator StartDie()
    {
        base.Die();

        SpriteRenderer[] renders = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].color = new Color(255f, 255f, 255f);
        }
        (GetComponent<Collider2D>()).enabled = false;

        // The body falls at 5 times speed until |y| exceeds 15, then goes back to the pool.
        while (15 >= Mathf.Abs(transform.position.y))
        {
            transform.position += Vector3.down * speed * Time.deltaTime * 5;
            yield return null;
        }
        // Returned under SmallSpider, the key ThrowSpiderCtrl pops wall spiders from and
        // SpiderSpawn.StopPattern pushes them to.
        Singleton<ObjectPool>.Instance.PushToPool("SmallSpider", gameObject);

    }
    #endregion
    // SelectDir()
    // 스파이더 movement
    // 스파이더 타입 체크
    // 랜덤 이동 방향 초기화
    public void SelectDir()
    {
       
        // 타입이 벽면일때
        if (isFloor)
        {
            // After touching a surface the spider heads away from it: top sends it down, right
            // sends it left, left sends it right and bottom sends it up. If WallInfo marks none of
            // these, dir and dirVec keep their last values.
            if(wallInfo.top)
            {
                dir = -1;
                dirVec = Vector3.up;
            }
            else if(wallInfo.right)
            {
                dir = -1;
                dirVec = Vector3.right;
            }
            else if (wallInfo.left)
            {
                dir = 1;
                dirVec = Vector3.right;
            }
            else if (wallInfo.bottom)
            {
                dir = 1;
                dirVec = Vector3.up;
            }
        }
        // 바닥일때
        else
        {
            // Without a surface, each of the four directions has about even odds.
            dir = Random.Range(0.0f, 1.0f) > 0.5f ? 1.0f : -1.0f;
            dirVec = Random.Range(0.0f, 1.0f) > 0.5f ? Vector3.up : Vector3.right;
        }


        if(dirVec == Vector3.up)
        {
            // Sprite z rotation follows direction: up gives 0, down 180, right -90 and left 90
            // degrees.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 90 - (dir * 90));
        }
        else
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0 - (dir * 90));
        }
        isMove = true;
        // New move time between 1 and 2 seconds for the next cycle.
        waitTime = Random.Range(1.0f, 2.0f);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
       if(other.CompareTag("Wall") || other.CompareTag("Bottom"))
        {
            // Only the first contact during a move counts; later Stay frames are ignored until
            // movement resumes.
            if(isMove == true)
            {
                isMove = false;
                isFloor = true;
                wallInfo = other.GetComponent<WallInfo>();
            }
        }
    }
}
