/*
 * A coal launch point driven by TrainShake. SelectShoot pops a coal and aims it along one of two
 * routes set in the inspector, chosen with roughly even odds. isBig, set by the caller before each
 * shot, decides between a full-size slowed coal and a half-size small one.
 */
using UnityEngine;

// 보스방 철도용 스포너
public class SelectSpawnCoal : MonoBehaviour
{
    [Header("Route 1")]
    [Range(0f, 10f)]
    public float middleY_1;    // 높이
    [Range(-10, 5f)]
    public float endPos_x_1;
    public float speed_1;

    [Header("Route 2")]
    [Range(0f, 10f)]
    public float middleY_2;    // 높이
    [Range(-10, 5f)]
    public float endPos_x_2;
    public float speed_2;

    public bool isBig;      // TrainShake 스크립트에서 체크해줌

    private GameObject player;

    private void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    public void SelectShoot()
    {
        // A value above 0.5 picks route 1, otherwise route 2.
        int ranNum = Random.Range(0f, 1f) > 0.5f ? 1 : 2;

        GameObject coal = Singleton<ObjectPool>.Instance.PopFromPool("Coal");
        coal.transform.position = this.transform.position;

        if (isBig)
        {
            coal.transform.localScale = coal.GetComponent<CoalCtrl>().originScale;
            coal.GetComponent<CoalCtrl>().endPos = new Vector2(player.transform.position.x, -15f);
            // A non-small coal splits into four small coals when destroyed.
            coal.GetComponent<CoalCtrl>().isSmall = false;
            coal.GetComponent<CoalCtrl>().isBig = true;
        }

        else
        {
            coal.transform.localScale = coal.GetComponent<CoalCtrl>().originScale * 0.5f;
            coal.GetComponent<CoalCtrl>().isSmall = true;
            coal.GetComponent<CoalCtrl>().isBig = false;
        }

        switch (ranNum)
        {
            case 1:
                coal.GetComponent<CoalCtrl>().speed = speed_1;
                coal.GetComponent<CoalCtrl>().startPos = this.transform.position;       // 현재 소환위치
                coal.GetComponent<CoalCtrl>().endPos = new Vector2(endPos_x_1, -15f);
                // The apex x is halfway between the spawn point and endPos_x_1, raised middleY_1
                // above the spawn. From (2, 3) with endPos_x_1 = -6 and middleY_1 = 4, the middle
                // is (-2, 7) and the end is (-6, -15).
                coal.GetComponent<CoalCtrl>().middlePos = new Vector2((this.transform.position.x + endPos_x_1) / 2f, this.transform.position.y + middleY_1);
                break;

            case 2:
                coal.GetComponent<CoalCtrl>().speed = speed_2;
                coal.GetComponent<CoalCtrl>().startPos = this.transform.position;       // 현재 소환위치
                coal.GetComponent<CoalCtrl>().endPos = new Vector2(endPos_x_2, -15f);
                coal.GetComponent<CoalCtrl>().middlePos = new Vector2((this.transform.position.x + endPos_x_2) / 2f, this.transform.position.y + middleY_2);
                break;
        }

        if (isBig)
            coal.GetComponent<CoalCtrl>().speed *= 0.3f;     // 큰 석탄일 때 속도 감소

        coal.SetActive(true);
    }
}
