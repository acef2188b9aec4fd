/*
 * An ink wall that starts hidden, moves right until it reaches the minimap's end x, kills the
 * player on contact and turns colored objects it covers black.
 */
using UnityEngine;

public class BlackInkMove : MonoBehaviour
{
    [Range(0f, 1f)]
    public float moveSpeed;                             // 악당 속도
    public float distancePoint;                         // 거리
    float endPos;
    float time;
    // Use this for initialization
    void Start()
    {
        // Starts inactive, so it stays hidden until something such as GenerBlackInk activates it.
        gameObject.SetActive(false);
        endPos = MiniMap.Instance.end.position.x; 
    }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.transform.position.x >= endPos)
        {
            return;
        }
        // Speed is moveSpeed × 40 units per second, so 0.5 gives 20; BlackInkPoint triggers change
        // moveSpeed on the way.
        this.gameObject.transform.Translate(moveSpeed * Time.deltaTime * 40f, 0,0);
    }

    // 시작 포지션 재설정.
    public void RestartInk(Vector3 point)
    {
        Vector3 newpoint = point;
        Vector3 thisPos = this.transform.position;
        // The ink is placed distancePoint to the left of the given point and keeps its own height.
        newpoint.x -= distancePoint;
        newpoint.y = thisPos.y;

        this.transform.position = newpoint;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerStatus.instance.Die();
        }
        else if(other.tag == "MainCamera")
        {
            GoBossStage goBoss = GoBossStage.Instance;
            if(goBoss != null)
                goBoss.sawInk = true;
        }
        else
        {
            // 물체의 색 컴퍼넌트를 가져온다
            ColorController colorObj = other.GetComponent<ColorController>();

            if(colorObj != null)
            {
                colorObj.isBlack = true;
                // One timer is shared by every touched object, so each 0.2 s of fixed steps
                // recolors whichever object is touching at that moment.
                time += Time.fixedDeltaTime;
                if(time >= 0.2f)
                {
                    time = 0;
                    colorObj.ChangeColor("BlackColor");
                }
            }
        }
        
    }
}
