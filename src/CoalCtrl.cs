/*
 * Moves a pooled coal along a quadratic Bezier curve from startPos through middlePos to endPos,
 * advancing the curve parameter by speed each frame. Spawners pop it from the "Coal" pool, set
 * isSmall, speed, scale and the three points, then activate it, and OnEnable resets its timer,
 * collider and hp. When hp runs out, a full-size coal bursts into four small coals on fanned arcs,
 * while a small one only turns its collider off. A full-size coal destroys any Floor object it
 * touches, every coal damages the player on contact, and it goes back to the pool once it falls
 * below y = -13.
 */
using UnityEngine;

public class CoalCtrl : EnemyObject
{

    public float speed;
    public int damage;

    public Vector3 startPos;
    public Vector3 middlePos;
    public Vector3 endPos;
    /// <summary>
    /// Curve parameter t. It is not clamped, so past 1 the curve extrapolates beyond endPos and the
    /// coal keeps moving until the y &lt; -13 check recycles it.
    /// </summary>
    private float time;

    /// <summary>
    /// Hides Component.transform with a reference cached in Awake.
    /// </summary>
    private new Transform transform;

    public bool isSmall;
    public bool isBig;

    /// <summary>
    /// Captured once in Awake. Spawners use it to restore or halve the scale, because a pooled
    /// object keeps whatever scale it was last given.
    /// </summary>
    public Vector3 originScale;

    public AudioSource audioSource;
    public AudioClip breakSound;

    private GameObject player;
    private Collider2D col;

    protected override void Awake()
    {
        player = GameObject.FindWithTag("Player");
        col = GetComponent<Collider2D>();
        transform = base.transform;
        originScale = transform.localScale;
    }

    /// <summary>
    /// A pooled coal is reused, so hp goes back to maxHp, and the collider that Die or a Floor hit
    /// turned off is re-enabled.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        GetComponentInChildren<HouseRotate>().enabled = true;     // 석탄을 돌게함
        time = 0f;
        col.enabled = true;
        isDie = false;
        curHp = maxHp;
    }

    public override void Take_Damage(int damage)
    {
        if (isDie)
            return;

        curHp -= damage;

        if (curHp <= 0)
        {
            isDie = true;
            Die();
        }
    }

    public override void Die()
    {
        if(!isSmall)
            SpawnSmallCoal();

        else
        {
            // isSmall = false로 만들어버리는 방법도 있는데 색을 원래값으로 못돌리니까 콜라이더 꺼버리기로함
            col.enabled = false;
            GetComponent<SpriteRenderer>().color = Color.white;     // 빨갛게 되었던 색을 원래대로 되돌림
        }
    }

    private void SpawnSmallCoal()
    {
        // Fans four children out. With i = 0..3, dir is +1, -1, +1, -1 and height is 5, 5, 8, 8.
        // From (0, 2), i = 2 ends at (8, -15) with the middle at (5.33, 10): two thirds of the way
        // across and height above the parent.
        for (int i = 0; i < 4; i++)
        {
            GameObject smallCoal = Singleton<ObjectPool>.Instance.PopFromPool("Coal");
            float dir = (i % 2 == 0) ? 1 : -1;
            float height = (i >= 2) ? 8f : 5f;

            smallCoal.transform.position = this.transform.position;
            smallCoal.transform.localScale = originScale * 0.5f;
            smallCoal.GetComponent<CoalCtrl>().isSmall = true;
            // Children move at 1.6 times the parent's speed.
            smallCoal.GetComponent<CoalCtrl>().speed = speed * 0.8f * 2;
            smallCoal.GetComponent<CoalCtrl>().startPos = this.transform.position;
            smallCoal.GetComponent<CoalCtrl>().endPos = new Vector2(this.transform.position.x + (dir * height), -15f);
            smallCoal.GetComponent<CoalCtrl>().middlePos = new Vector2(this.transform.position.x + (smallCoal.GetComponent<CoalCtrl>().endPos.x - this.transform.position.x) / 3f * 2, this.transform.position.y + height);

            smallCoal.SetActive(true);
        }

        // The parent returns itself to the pool once its children are out.
        Destroy();
    }

    protected override void Update()
    {
        if (base.transform.position.y < -13f)
            Destroy();

        time += Time.deltaTime * speed;
        base.transform.position = BezierCurve(time, startPos, middlePos, endPos);
    }

    // 첫 번째 오버로드
    Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1)
    {
        // Linear interpolation: t = 0 gives p0, t = 1 gives p1, t = 0.5 gives the midpoint.
        return (1 - t) * p0 + t * p1;
    }

    // 벡터 3개를 입력받아서
    // 중간연결점 방식으로 받아옴, => 이차베지어곡선 방정식 사용
    // 위에서 간략하게 정리한 약식을 사용
    Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        // De Casteljau construction. Interpolating the two lerps again gives (1-t)²p0 + 2t(1-t)p1
        // + t²p2, so t = 0.5 yields 0.25 p0 + 0.5 p1 + 0.25 p2.
        Vector3 A = BezierCurve(t, p0, p1);
        Vector3 B = BezierCurve(t, p1, p2);
        return BezierCurve(t, A, B);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // 작은 석탄은 바닥을 부수지 않음
        if (other.CompareTag("Floor") && !isSmall)
        {
            col.enabled = false;
            // If the player is parented under this floor, it is unparented first, so destroying
            // the floor does not destroy the player with it.
            if (other.GetComponentInChildren<PlayerMove>() != null)
                player.transform.parent = null;

            audioSource.PlayOneShot(breakSound);
            Destroy(other.gameObject);
        }

        if(other.CompareTag("Player"))
            other.GetComponent<PlayerStatus>().Hit(damage, true);
    }

    private void Destroy()
    {
        // The pooled coal is returned with isSmall cleared.
        isSmall = false;
        Singleton<ObjectPool>.Instance.PushToPool("Coal", this.gameObject);
    }
}
