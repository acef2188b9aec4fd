/*
 * Moves one thrown spider along a cubic Bezier curve set by SpiderSpawn and turns it into a ground
 * spider when it lands. Each frame, time rises by speed per second and is fed to the four-point
 * curve. Passing a ChangeSpider trigger may swap the spider for a SmallSpider. Reaching Bottom
 * swaps it for a SmallSpider2, or for an InkSpider when isInkSpider is set, and returns it to the
 * ThrowSpider pool.
 */
using UnityEngine;

/******************************************************
* 
* 베지어곡선 이용하여 던지는 거미 정보 입력
* time : 시작점에서 끝점까지 이동하는 변수
* 도착점까지 오면 WallSpider 혹은 SmallSpider로 변신
* 3페이즈에서 랜덤으로 IsInkSpider = true 생성되면
* 안변신하고 inkSpider로 생성 그리고 destroy
*
*******************************************************/
public class ThrowSpiderCtrl : MonoBehaviour
{
    [Header("Fly")]
    public Vector3 startPos;
    public Vector3 middlePos1;
    public Vector3 middlePos2;
    public Vector3 endPos;
    /// <summary>
    /// Curve parameter: 0 at startPos and 1 at endPos. It is not clamped, so past 1 the spider
    /// follows the curve's extension beyond endPos until a trigger removes it.
    /// </summary>
    public float time;
    public float speed;
    public int damage = 20;

    /// <summary>
    /// Cleared in OnDisable so a pooled spider does not carry the ink mark into its next throw.
    /// </summary>
    public bool isInkSpider;

    private void OnEnable()
    {
        time = 0;
    }

    private void OnDisable()
    {
        isInkSpider = false;
    }
    // Update is called once per frame
    void Update()
    {
        // With speed 0.5 the trip from startPos to endPos takes two seconds.
        time += Time.deltaTime * speed;
        transform.position = BezierCurve(time, startPos, middlePos1, middlePos2, endPos);
    }

    /// <summary>
    /// Linear interpolation between two points; t 0.5 gives the midpoint.
    /// </summary>
    private Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1)
    {
        return p0 + t * (p1 - p0);
    }

    /// <summary>
    /// Quadratic form with weights (1-t)², 2(1-t)t and t².
    /// </summary>
    private Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float a = 1 - t;
        float b = t * t; 
        float c = a * a;
        Vector3 p = c * p0;
        p += (2f * a * t) * p1;
        p += b * p2;

        return p;
    }

    /// <summary>
    /// Cubic weights (1-t)³, 3(1-t)²t, 3(1-t)t² and t³ sum to 1; at t 0.5 they are 0.125, 0.375,
    /// 0.375 and 0.125, so the midpoint leans toward the control points.
    /// </summary>
    private Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float a = 1 - t;
        float b = t * t;
        float c = a * a;

        float aa = c * a;
        float bb = b * t;

        Vector3 p = aa * p0;
        p += (3 * c * t) * p1;
        p += (3 * a * b) * p2;
        p += bb * p3;
        
        return p;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("ChangeSpider") && !isInkSpider)
        {
            // About even odds; when false, the spider keeps flying and can still land on Bottom.
            bool rand = Random.Range(0f, 1f) > 0.5f ? true : false;
            if(rand)
            {
                GameObject spider = Singleton<ObjectPool>.Instance.PopFromPool("SmallSpider");
                spider.transform.position = transform.position;
                spider.gameObject.SetActive(true);
                spider.GetComponent<Animator>().Play("Awake");

                
                // The return ends the handler, so the now-pooled spider does not also run the
                // Bottom branch.
                Singleton<ObjectPool>.Instance.PushToPool("ThrowSpider", gameObject);
                return;
            }
            
        }

        if(other.CompareTag("Bottom"))
        {
            GameObject spider;
            if(!isInkSpider)
            {
                spider = Singleton<ObjectPool>.Instance.PopFromPool("SmallSpider2");
            }
            else
            {
                spider = Singleton<ObjectPool>.Instance.PopFromPool("InkSpider");
            }

            // Ground spiders are placed at a fixed y of -4 under the current x.
            spider.transform.position = new Vector2(transform.position.x, -4.0f);
            // Spiders right of x 0 are turned 180 degrees about y, so one landing at x 3 faces the
            // opposite way from one landing at x -3.
            float angle = spider.transform.position.x > 0 ? 180 : 0;
            spider.transform.eulerAngles = new Vector3(0, angle, 0);
            spider.gameObject.SetActive(true);
            spider.GetComponent<Animator>().Play("Move");


            Singleton<ObjectPool>.Instance.PushToPool("ThrowSpider", gameObject);
        }
    }

}
