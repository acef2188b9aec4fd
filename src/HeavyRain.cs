using System.Collections;
using UnityEngine;

/// <summary>
/// The first boss's heavy rain: count houses from the "House" pool fall around the player, one
/// every shootCycleTime. Each is a BossBullet, which falls, hits and goes back to the pool.
/// </summary>
public class HeavyRain : MonoBehaviour
{
    public float shootCycleTime = 1.5f;
    public int count = 5;
    public float height = 10f;
    public float range = 5f;                    // 플레이어 기준 좌우 범위

    Coroutine curCor;
    GameObject player;

    private void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    public void PlayPattern()
    {
        curCor = StartCoroutine(Rain());
    }

    public void StopPattern()
    {
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }
    }

    IEnumerator Rain()
    {
        for (int i = 0; i < count; i++)
        {
            GameObject house = ObjectPool.Instance.PopFromPool("House");
            house.transform.position = new Vector2(player.transform.position.x + Random.Range(-range, range), height);
            // BossBullet moves along -right, so a quarter turn makes it fall.
            house.transform.rotation = Quaternion.Euler(0, 0, 90);
            house.SetActive(true);
            yield return new WaitForSeconds(shootCycleTime);
        }
    }
}
