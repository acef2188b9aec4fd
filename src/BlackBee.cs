using System.Collections.Generic;
using UnityEngine;

public class BlackBee : BlackColor
{
    public float moveSpeed;     // 악당 속도
    public float findRange;     // 악당 찾는 범위
    public float ballSpeed;
    public float attackTime;
    private List<Transform> movePoints;

    private bool isFindPlayer;  // 플레이어를 찾았나.
    private Vector3 target;     // 목표 지정
    private Transform player;   // 플레이어 포지션

    private int index;          // 인덱스
    private Animator thisAni;   // 자신의 에니메이터 
    private float timeCheck;     // 공격 시간 체크 
    private SpriteRenderer thisRender;
    private bool isAttack;      // 공격할 수 있는지
    // Use this for initialization
    void Start()
    {
        // Requires an object tagged Player in the scene at start.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        movePoints = new List<Transform>();
        SetPoints();

        // The parent needs at least one child after the first, or this index throws.
        target = movePoints[0].position;
        thisAni = GetComponent<Animator>();
        thisRender = GetComponent<SpriteRenderer>();
        // 처음 시작할땐 흰 색으로 한다
        thisRender.color = Color.white;
        // 애니메이션을 실행시킨다
        thisAni.Play("Move");
    }

    /// <summary>
    /// While no player is near, the bee patrols toward target. Once one is found, it fires every
    /// attackTime seconds and rechecks range only at each shot.
    /// </summary>
    private void LateUpdate()
    {
        if (isFindPlayer == false)
        {
            // 원하는 타겟을 향해 목표로 한다
            transform.position = Vector2.MoveTowards(transform.position, target, moveSpeed * Time.deltaTime);
            // 플레이어를 찾으면서 공격 상태[ 무빙 ~ 어택 ]를 확인해준다.
            CheckPlayer();
            
        }
        else
        {
            
            timeCheck += Time.deltaTime;
            if (timeCheck >= attackTime)
            {
                // 공격 애니메이션 실행
                thisAni.Play("Attack");
                // 탄환을 생성하고
                GameObject bullet = Singleton<ObjectPool>.Instance.PopFromPool("BeeAttack", null);
                bullet.transform.position = transform.position;
                // 탄환이 활성화가 될때는 활성화되지 않기 때문에
                // 활성화를 미리 실행시킨다
                BeeAttack attak = bullet.GetComponent<BeeAttack>();
                attak.speed = 8;
                attak.Shoot(player.position);
                bullet.SetActive(true);

                CheckPlayer();
                timeCheck = 0;
            }
            // The attack plays through the first half of the wait before the bee moves again.
            else if (timeCheck >= attackTime / 2)
            {
                // 무빙 애니메이션 실행
                thisAni.Play("Move");
            }
        }

    }

    void PatrolMonster()
    {
        // Arriving within 0.2 units advances to the next point, wrapping back to 0 after the last.
        float magnitude = Mathf.Abs(Vector2.Distance(transform.position, target));

        if (magnitude <= 0.2f)
        {
            index++;

            if (index >= movePoints.Count)
                index = 0;

            target = movePoints[index].position;
            // Here isAttack only decides whether to flip toward the new point.
            if (!isAttack)
            {
                CheckFlipX(target);
            }
            isAttack = true;
        }
        else
        {
            isAttack = false;
        }

    }

    // 플레이어를 찾아낸다.
    void CheckPlayer()
    {
        // 플레이어의 위치가 target되고
        Vector3 newTarget = player.position;
        // 플레이어와 현재 위치를 비교한다
        float magnitude = Vector2.Distance(transform.position, newTarget);
        // 비교한 거리가 찾는 범위보다 가까우치면
        if (magnitude <= findRange)
        {
            isAttack = true;
            isFindPlayer = true;
            CheckFlipX(newTarget);
        }
        else
        {
            isAttack = false;
            isFindPlayer = false;
        }

        // Patrol runs after the range check and may overwrite isAttack based on arrival alone.
        PatrolMonster();
    }

    // 패턴 포인트 중첩 생성하는 거
    void SetPoints()
    {
        Transform parent = transform.parent;
        int pointCnt = parent.childCount;
        // Skips the parent's first child. Every later child becomes a patrol point, in order.
        for (int i = 1; i < pointCnt; ++i)
        {
            movePoints.Add(parent.GetChild(i));
        }
    }

    void CheckFlipX(Vector3 target)
    {
        // A target up to 0.1 units to the left still sets flipX true.
        if (target.x +0.1f >= transform.position.x)
        {
            thisRender.flipX = true;
        }
        else
        {
            thisRender.flipX = false;
        }
    }

    /// <summary>
    /// Resets color, trigger and animation on each enable. The renderer and animator stay null
    /// until Start, so the first enable skips them.
    /// </summary>
    private void OnEnable()
    {
        

        if (thisRender != null)
        {
            thisRender.color = Color.white;
        }
        BoxCollider2D myCol = GetComponent<BoxCollider2D>();
        if (myCol != null)
        {
            myCol.isTrigger = true;
        }

        if(thisAni != null)
        {
            thisAni.Play("Move");
        }

    }
}
