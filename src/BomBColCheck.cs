/*
 * Counts hits on this collider from objects tagged Swing and returns each one to the Bullet4 pool.
 * Every fifth hit spawns a row of five Bullet4 bombs. Both entry points do nothing once the boss
 * reports it is dead.
 */
using UnityEngine;

public class BomBColCheck : MonoBehaviour
{
    public Stage4_Boss stage4_Boss;
    public int count;
    public Transform spawnTr;
    public float dis = 1.5f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (stage4_Boss.isDie)
        {
            return;
        }

        if (other.tag.Equals("Swing"))
        {
            count++;
            ObjectPool.Instance.PushToPool("Bullet4", other.gameObject);
            if (count == 5)
            {
                count = 0;
                SpawnBomb();
            }
        }
    }

    void SpawnBomb()
    {
        if (stage4_Boss.isDie)
        {
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            GameObject bomb = ObjectPool.Instance.PopFromPool("Bullet4");
            // With dis at 1.5, the five bombs sit at x offsets 0, 1.5, 3, 4.5 and 6 from spawnTr,
            // all at its height.
            bomb.transform.position = new Vector2(spawnTr.position.x + dis * i, spawnTr.position.y);
            bomb.transform.eulerAngles = new Vector3(0f, 0f, 90f);
            bomb.GetComponent<BoomBullet>().isMove = true;
            bomb.GetComponent<BoomBullet>().isDamage = true;
            bomb.SetActive(true);
        }
    }
}
