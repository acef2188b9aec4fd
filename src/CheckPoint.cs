using UnityEngine;


// 체크포인트를 주있는 스크립트
public class CheckPoint : MonoBehaviour
{
    private CheckPointManager pointMgr;
    private SpriteRenderer thisRender;
    private Color newColor;
    private bool toBoss; // 보스로 가는 체크포인트 = true
    private bool isOn;
	// Use this for initialization
	void Start ()
    {
        // 체크포인트 매니저에 접근해준다
        pointMgr = CheckPointManager.Instance;
        thisRender = GetComponent<SpriteRenderer>();
        newColor = thisRender.color;
        // Unreached checkpoints show at 40% opacity. CheckOn raises this to full.
        newColor.a = 0.4f;
        thisRender.color = newColor;
    }
	
	// Update is called once per frame
	void Update () {

	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Saves data on every trigger entry, before the tag is checked.
        StaticData.Instance.SetData();
        if(toBoss && isOn)
        {
            return;
        }
        // 만약 해당 콜라이더에 플레이어가 닿으면
        if (collision.tag == "Player")
        {
            // 체크포인트를 다시 잡고
            CheckOn();
            pointMgr.OnNextPoint(this);

            // Each checkpoint reached clears the player's resItem list.
            collision.GetComponent<PlayerStatus>().resItem.Clear();
        }
    }

    void CheckOn()
    {

        newColor.a = 1;
        thisRender.color = newColor;
    }
}
