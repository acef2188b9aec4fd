using UnityEngine;

/// <summary>
/// A shot that flies, sticks to the first surface it hits and then crawls along kinematic surfaces
/// until liveTime runs out.
/// </summary>
public class Shoot5_Fire : Bullet
{
    private Rigidbody2D rigid;
    private bool isGround;

    //벽면에서 기어다닐 속도
    public float crawlSpeed = 1f;

    void Awake()
    {
        Aw();

        rigid = GetComponent<Rigidbody2D>();

        //발사체에 힘을 가한다.
        rigid.AddForce(thisTransform.right * speed);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > liveTime)
            Destroy(gameObject);
    }

    void FixedUpdate()
    {
        //만약 바닥에 닿이지 않았다면 처리를 종료한다.
        if (!isGround || hit)
            return;

        //우측으로 이동하게끔 한다.
        //아래방향으로도 힘을 조금 준다. 그래야 수직벽에서도 잘 달라붙기 때문이다.
        thisTransform.Translate(Vector2.right * Time.fixedDeltaTime * crawlSpeed + Vector2.down * 0.2f * Time.fixedDeltaTime);

        //아래 방향으로 광선을 발사하여 달라붙을 곳을 찾는다.
        RaycastHit2D[] rays = Physics2D.RaycastAll(thisTransform.position, -thisTransform.up, 0.15f);


        bool sign = false;
        foreach (RaycastHit2D ray in rays)
        {
            Rigidbody2D r = ray.collider.GetComponent<Rigidbody2D>();
            //rigidbody가 존재하고 kinematic이 활성화되어 있어야 한다.
            if (r != null && r.isKinematic)
            {
                // Keeping the shot 0.1 above the hit point holds it just off the surface, so the
                // 0.15 downward ray still reaches it next step.
                thisTransform.position = ray.point + (Vector2)thisTransform.up * 0.1f;
                sign = true;
            }
        }

        //만약 어느 벽에도 닿지 않았다면, 시계방향으로 40도씩 회전을 진행하여 닿을수 있는 곳을 찾는다.
        if (!sign)
        {
            // Without a surface below, the shot turns 40 degrees per physics step, so nine steps
            // make a full turn, e.g. around an outer corner.
            thisTransform.Rotate(0, 0, -40);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Zero velocity and gravity leave the shot held in place by the crawl logic alone.
        rigid.velocity = Vector2.zero;
        rigid.gravityScale = 0;
        isGround = true;

        Collider2D target = collision.collider;
        ColorController con = target.GetComponent<ColorController>();
        EnemyObject enemy = target.GetComponent<EnemyObject>();
        PlayerStatus userStatus = target.GetComponent<PlayerStatus>();

        // Both walls and the ground return early here, so they only make the shot stick; they
        // never burst it.
        if ((enemy == null && con == null && target.isTrigger && userStatus == null)
            || (target.tag == "Wall" || target.tag == "Block" || target.tag == "Bottom" || target.tag == "Floor"))
            return;

        //적이면 데미지를 입힌다.
        if (enemy != null)
        {
            enemy.Take_Damage(damage);
        }

        //만약 플레이어라면 데미지를 입힌다.
        if (userStatus != null)
        {
            userStatus.Hit(damage, true);
        }

        if (con != null && !con.isChange)
        {
            con.InkHit(damage, true);
        }

        //발사체 애니메이션 재생
        anime.Play("bullet_burst");

        hit = true;
        // With the collider off, no further collision or stay callbacks run for this shot.
        collider.enabled = false; //충돌체 없애기
    }

    void OnCollisionStay2D(Collision2D other)
    {
        // The contact normals are averaged so that a corner touching two faces gives one
        // direction.
        Vector2 surfaceNormal = Vector2.zero;

        foreach (ContactPoint2D cpoint in other.contacts)
        {
            surfaceNormal += cpoint.normal;
        }

        surfaceNormal.Normalize();

        // The signed angle turns the shot's up onto the normal, clockwise or counter-clockwise.
        thisTransform.Rotate(0, 0, Vector2.SignedAngle(thisTransform.up, surfaceNormal));
    }
}
