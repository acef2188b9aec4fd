using System.Collections.Generic;
using UnityEngine;

public class BlackBoard : BlackColor
{
    public float moveSpeed;     // 악당 속도
    public float findRange;         // 악당 찾는 범위
    public float fastSpeed;          // 찾을 때 스피드
    private float currentSpeed;       // 바로 전 속도
    private List<Transform> movePoints;

    private Vector3 target;     // 목표 지정
    private Transform player;   // 플레이어 포지션

    private int index;          // 인덱스
    private Animator thisAni;   // 자신의 에니메이터 
    private SpriteRenderer thisRender;
    private ColorController thisColor;

    [HideInInspector]
    public bool isBlack;
    private bool isWhite;
    // Use this for initialization
    void Start()
    {
        // 플레이어와 움직일 포인트 들을 모두 가져와서 넣어준다.
        player = GameObject.FindGameObjectWithTag("Player").transform; 
        movePoints = new List<Transform>();
        SetPoints();

        target = movePoints[0].position;
        thisAni = GetComponent<Animator>();
        thisRender = GetComponent<SpriteRenderer>();
        thisColor = GetComponent<ColorController>();

        thisAni.Play("Move");
        CheckFlipX();

     }

    private void LateUpdate()
    {
        // Stops moving once the color controller marks it dead.
        if (thisColor.isDie)
            return;

        // 원하는 타겟을 향해 목표로 한다
        transform.position = Vector2.MoveTowards(transform.position, target, currentSpeed * Time.deltaTime);
        // 플레이어를 찾으면서 공격 상태[ 무빙 ~ 어택 ]를 확인해준다.
        CheckPlayer();
    }

    void PatrolMonster()
    {
        float magnitude = Mathf.Abs(Vector2.Distance(transform.position, target));
        if (magnitude <= 0.1f)
        {
            index++;

            if (index >= movePoints.Count)
                index = 0;

            target = movePoints[index].position;
            // Patrol targets keep the board's own height, so the board moves only along x.
            target.y = transform.position.y;
            CheckFlipX();
        }

    }

    // 플레이어를 찾아낸다.
    void CheckPlayer()
    {
        // 플레이어의 위치가 target되고
        Vector3 newTarget = player.position;
        // 땅과 같은 선상에 없으면 (노블랙) 노블랙의 위치보다 쁠라쓰 마이너스 1까지의 높이 까지만 간다
        float height =Mathf.Abs(newTarget.y - transform.position.y);
        // A player one or more units above or below is ignored: the board patrols at patrol speed.
        if (height >= 1)
        {
            currentSpeed = moveSpeed;
            PatrolMonster();
            return;
        }
        // 플레이어와 현재 위치를 비교한다
        float magnitude = Mathf.Abs(newTarget.x - transform.position.x);
        // Within findRange horizontally, the board chases the player's x at fastSpeed. Otherwise
        // it heads back to the current patrol point.
        if (magnitude <= findRange)
        {
            target = player.position;
            target.y = transform.position.y;
            currentSpeed = fastSpeed;
        }
        else
        {
            target = movePoints[index].position;
            currentSpeed = moveSpeed;
        }
        CheckFlipX();
        PatrolMonster();
    }

    // 패턴 포인트 중첩 생성하는 거
    void SetPoints()
    {
        // Skips the parent's first child. Every later child becomes a patrol point, in order.
        Transform parent = transform.parent;
        int pointCnt = parent.childCount;
        for (int i = 1; i < pointCnt; ++i)
        {
            movePoints.Add(parent.GetChild(i));
        }
    }

    void CheckFlipX()
    {
        if(target.x > transform.position.x)
        {
            thisRender.flipX = false;
        }
        else
        {
            thisRender.flipX = true;
        }
    }
    /// <summary>
    /// Requires a BoarControll on this object. OnEnable can run before Start, so the first flip is
    /// skipped.
    /// </summary>
    private void OnEnable()
    {
        // 오브젝트 풀링할 때. 보드가 흰색으로 바뀌는 버그가 있어서 흑색으로 바꿈.
        BoarControll myBaord= GetComponent<BoarControll>();
        myBaord.ChangeBlack();

        if (thisRender != null)
        {
            CheckFlipX();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A wall at or above the board's height drops it back to patrol speed.
        if (collision.tag == "Wall")
        {
            // 벽이 보드의 현재 위치보다 높이 있을 때
            if (collision.transform.position.y >= transform.position.y)
            {
                currentSpeed = moveSpeed;
                return;
            }

        }
    }
}
