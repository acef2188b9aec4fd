/*
 * A pooled coal enemy that hops along quadratic Bezier arcs and shrinks as it loses hp.
 * PlayPattern turns on Update's movement and starts Poison, which passes -poisonDamage to
 * Take_Damage every poisonTerm seconds. Take_Damage adds its argument to hp, so positive damage
 * heals up to maxHp and also plays the hit effect. Every Floor or Wall trigger restarts the arc
 * from the current position, and a Wall also flips the horizontal direction. Hp scales colCheckObj
 * and the shared camSam radius; at zero hp, Die clears camSam and returns the object to the
 * "BurnCoal" pool.
 */
using UnityEngine;
using System.Collections;

public class BurnCoal : EnemyObject
{
    public Transform colCheckObj;
    public float speed = 0.3f;
    private float timer;
    private Vector3 startPos;
    private Vector3 middlePos;
    private Vector3 endPos;
    private float elapsedTimer;

    public int poisonDamage = 1;
    public float poisonTerm = 0.5f;
    public Sample camSam;
    public bool isMove;

    public float height = 12f;
    /// <summary>
    /// Horizontal span of each arc in world units, and its sign picks the side: +2 goes right, -2
    /// goes left. OnEnable does not reset it, so a reused coal keeps the direction it last had.
    /// </summary>
    private float dir = 2f;
    private bool isPhaseEnd;

    public AudioSource audioSource;
    public AudioClip effectSound;

    public override void OnEnable()
    {
        base.OnEnable();

        isDie = false;
        curHp = maxHp;

        timer = 0f;
        isPhaseEnd = false;

        colCheckObj.localScale = Vector3.one;

        startPos = transform.position;
        // The arc ends dir units to the side at y = -15. For example, a start of (0,0) gives an
        // end of (2,-15) and a control point of (1,8).
        endPos = new Vector3(startPos.x + dir, -15f);
        // The control point sits halfway across and 8 above the start, so the coal rises before it
        // falls. Later floor bounces use height instead of 8.
        middlePos = new Vector3((startPos.x + endPos.x) / 2f, transform.position.y + 8f);
    }

    protected override void Update()
    {
        if (!isMove)
            return;

        // timer is the Bezier parameter t. At speed 0.3, t goes from 0 to 1 in about 3.3 s. It is
        // not clamped, so past 1 the curve keeps extending beyond endPos until a trigger resets
        // it.
        timer += Time.deltaTime * speed;

        transform.position = BezierCurve(timer, startPos, middlePos, endPos);
    }

    public void PlayPattern()
    {
        isMove = true;
        StartCoroutine(Poison());
    }

    private Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1)
    {
        return (1 - t) * p0 + t * p1;
    }

    /// <summary>
    /// Evaluates the quadratic curve by lerping twice. For t=0.5, p0=(0,0), p1=(1,8), p2=(2,-15):
    /// a=(0.5,4), b=(1.5,-3.5), and the result is (1,0.25).
    /// </summary>
    private Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        Vector3 a, b;
        a = BezierCurve(t, p0, p1);
        b = BezierCurve(t, p1, p2);

        return BezierCurve(t, a, b);
    }

    public override void Take_Damage(int damage)
    {
        if (isDie)
            return;

        if(damage > 0)
            StartCoroutine(Coal_Effect());

        // A negative value, such as a poison tick, lowers hp; a positive one raises it, capped
        // just below.
        curHp += damage;

        if(curHp >= maxHp)
            curHp = maxHp;

        // Scale tracks the hp fraction. For example, 5 of 10 hp gives a scale of 0.5 and a camSam
        // radius of 0.5 / 3.2 ≈ 0.156.
        colCheckObj.localScale = new Vector2((float)curHp / maxHp, (float)curHp / maxHp);
        camSam.radius = colCheckObj.localScale.x / 3.2f;

        if (curHp <= 0)
        {
            isDie = true;
            Die();
        }
    }

    public override void Die()
    {
        camSam.radius = 0f;
        camSam.target = null;
        ObjectPool.Instance.PushToPool("BurnCoal", this.gameObject);
    }

    /// <summary>
    /// Each pass deals one poison tick, then waits poisonTerm before the next.
    /// </summary>
    private IEnumerator Poison()
    {
        while (!isDie)
        {
            Take_Damage(-poisonDamage);
            yield return new WaitForSeconds(poisonTerm);
        }
        Die();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isPhaseEnd)
            return;

        if (other.CompareTag("Floor"))
        {
            StartCoroutine(Coal_Effect());
            // Restarts t and rebuilds the arc from the contact point. A floor bounce rises by the
            // full height; a wall bounce rises by half of it.
            timer = 0f;

            startPos = transform.position;
            endPos = new Vector3(startPos.x + dir, -15f);
            middlePos = new Vector3((startPos.x + endPos.x) / 2f, transform.position.y + height);
        }

        if (other.CompareTag("Wall"))
        {
            StartCoroutine(Coal_Effect());
            timer = 0f;
            // Flipping the sign sends the next arc away from the wall.
            dir *= -1;

            startPos = transform.position;
            endPos = new Vector3(startPos.x + dir, -15f);
            middlePos = new Vector3((startPos.x + endPos.x) / 2f, transform.position.y + height * 0.5f);
        }
    }

    private IEnumerator Coal_Effect()
    {
        audioSource.PlayOneShot(effectSound);

        GameObject effect = ObjectPool.Instance.PopFromPool("Coal_Effect");
        effect.transform.position = transform.position;
        effect.SetActive(true);
        yield return null;
    }
}
