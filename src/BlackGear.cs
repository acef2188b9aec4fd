using UnityEngine;

// 톱니 바퀴를 멈춰있을 도는 형태, 움직이는 모양으로 조정할 수 있는 스크립트
public class BlackGear : BlackColor
{
    public bool isStay;             // 멈춰있는지
    public float maxSpeed;          // 최대 속도
    [HideInInspector]
    public float rotateSpeedUp;      // 회전 속도 제한을 변화 시키는 거 
    [Range(-1f, 1f)]
    public float moveSpeed;         // 움직이는 스피드
    public float moveRange;         // 움직이는 범위

    Vector2 centerPos;
    Vector2 newPos;

    // Use this for initialization
    void Awake()
    {
        // Inspector maxSpeed is scaled by 100, so 3 allows 300 degrees per second. Awake must run
        // only once.
        maxSpeed *= 100;
        centerPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (isStay)
        {
            // Spin speed rises by 2 each frame, so the ramp-up depends on frame rate.
            rotateSpeedUp += 2f;
            rotateSpeedUp = Mathf.Clamp(rotateSpeedUp, 0, maxSpeed);
            transform.Rotate(new Vector3(0, 0, rotateSpeedUp * Time.deltaTime));
        }
        else
        {
            MoveSaw();
        }
    }

    void MoveSaw()
    {
        rotateSpeedUp += 2f;
        rotateSpeedUp = Mathf.Clamp(rotateSpeedUp, -maxSpeed, maxSpeed);
        transform.Rotate(new Vector3(0, 0, rotateSpeedUp * Time.deltaTime));
        // 새로운 위치
        newPos = transform.position;
        // moveSpeed is applied per frame, not per second. Direction flips whenever the saw is
        // beyond moveRange from its start.
        newPos.x += moveSpeed;
        // 포지션을 새로이 지정해 준다
        transform.position = newPos;

        if (Vector2.Distance(centerPos, newPos) > moveRange)
        {
            moveSpeed *= -1f;
        }
    }
}
